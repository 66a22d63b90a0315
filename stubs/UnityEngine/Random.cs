// Stand-in for the Unity engine: UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        // Maximum exclusive (returns min when max <= min).
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)s_Random.NextDouble();
        }
    }
}
