using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A plain singleton: S is made on first use and dropped when the engine resets.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T m_Instance;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                    EngineLoop.onReset -= Clear;
                    EngineLoop.onReset += Clear;
                }
                return m_Instance;
            }
        }

        private static void Clear()
        {
            m_Instance = null;
        }
    }
}
