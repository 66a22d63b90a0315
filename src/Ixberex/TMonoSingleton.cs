using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A behaviour singleton: S is a GameObject named after T carrying T, made on first use and
    /// kept until it is destroyed or the engine resets.
    /// </summary>
    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T m_Instance;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    m_Instance = go.AddComponent<T>();
                    EngineLoop.onReset -= Clear;
                    EngineLoop.onReset += Clear;
                    m_Instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }

        private static void Clear()
        {
            m_Instance = null;
        }
    }
}
