// Stand-in for the Unity engine: the player loop, stepped frame by frame by the host and the tests.
using System;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static event Action<float> onTick;

        public static event Action onReset;

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime;
            try
            {
                World.StartAndUpdate();
                World.StepCoroutines();
                Raise(onTick, Time.deltaTime);
                World.EndDestroyed();
            }
            finally
            {
                Input.Clear();
            }
        }

        public static void Quit()
        {
            World.Quit();
        }

        public static void Reset()
        {
            World.Clear();
            Time.Reset();
            Input.Reset();
            Application.ResetState();
            Resources.ClearCache();
            PlayerPrefs.Invalidate();
            if (onReset != null)
            {
                foreach (Action handler in onReset.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private static void Raise(Action<float> handlers, float deltaTime)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action<float> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
