// Stand-in for the Unity engine: the player loop, stepped frame by frame by the host and the tests.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly ReadOnlyCollection<GameObject> s_Roots = new ReadOnlyCollection<GameObject>(World.roots);

        public static event Action<float> onTick;

        public static event Action onReset;

        // The scene's root objects in creation order.
        public static IList<GameObject> roots { get { return s_Roots; } }

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            try
            {
                World.StartAndUpdate();
                World.StepCoroutines();
                Raise(onTick, Time.deltaTime);
                World.CountDownDelayedDestroys();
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
