/*
 * Random numbers drawn from Unity's shared generator.
 */
namespace Ixberex
{
    public static class RandomHelper
    {
        /// <summary>
        /// From min to max - 1.
        /// </summary>
        public static int Range(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static float Range(float min, float max)
        {
            // This float overload can return max itself, unlike the int one.
            return UnityEngine.Random.Range(min, max);
        }
    }
}
