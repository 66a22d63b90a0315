using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The saved data of type T: loaded from Application.persistentDataPath/&lt;T&gt;.json on first
    /// access (a new T when there is no file), saved by Save() and when the application quits.
    /// </summary>
    public static class DataClassHandler<T> where T : class, new()
    {
        private static T m_Data;

        public static T data
        {
            get
            {
                if (m_Data == null)
                {
                    string path = filePath;
                    m_Data = File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : new T();
                    EngineLoop.onReset -= Clear;
                    EngineLoop.onReset += Clear;
                    DataClassQuitSaver.S.Add(Save);
                }
                return m_Data;
            }
        }

        private static string filePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        public static void Save()
        {
            string path = filePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonUtility.ToJson(m_Data));
        }

        private static void Clear()
        {
            m_Data = null;
        }
    }

    /// <summary>
    /// Saves every loaded DataClassHandler when the application quits.
    /// </summary>
    internal class DataClassQuitSaver : TMonoSingleton<DataClassQuitSaver>
    {
        private readonly List<Action> m_Savers = new List<Action>();

        public void Add(Action saver)
        {
            m_Savers.Add(saver);
        }

        private void OnApplicationQuit()
        {
            for (int i = 0; i < m_Savers.Count; i++)
            {
                m_Savers[i]();
            }
        }
    }
}
