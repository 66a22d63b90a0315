// Stand-in for the Unity engine: UnityEngine.Time, advanced only by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
