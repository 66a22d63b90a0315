// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in Application.persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;
        private static string s_LoadedFrom;

        private static string filePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // The values of the current persistentDataPath, re-read when it changes.
        private static Store store
        {
            get
            {
                string path = filePath;
                if (s_Store == null || s_LoadedFrom != path)
                {
                    s_LoadedFrom = path;
                    s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null;
                    if (s_Store == null)
                    {
                        s_Store = new Store();
                    }
                }
                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return store.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store s = store;
            s.strings.Remove(key);
            s.ints[key] = value;
            // Each set writes the file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits normally.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return store.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store s = store;
            s.ints.Remove(key);
            s.strings[key] = value;
            Save();
        }

        private static void Save()
        {
            Store s = store;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void Invalidate()
        {
            s_Store = null;
        }
    }
}
