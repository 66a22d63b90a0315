// Stand-in for the Unity engine: UnityEngine.Resources over the Resources folder beside the binaries
// (views from .json, materials from .mat, TextAssets from .txt, blank placeholders for the missing art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string s_RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // The game loads only its material views without a type.
        public static Object Load(string path)
        {
            return Cached(path + ".mat", file =>
            {
                string shader = JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("shader").GetString();
                return new Material(Shader.Find(shader)) { name = NameOf(path) };
            });
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                return LoadView(path);
            }
            if (type == typeof(TextAsset))
            {
                return Cached(path + ".txt", file => new TextAsset(NameOf(path), File.ReadAllBytes(file)));
            }
            string key = type.FullName + ":" + path;
            Object placeholder;
            if (!s_Cache.TryGetValue(key, out placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = NameOf(path);
                s_Cache[key] = placeholder;
            }
            return placeholder;
        }

        // A view file as a prefab asset: built once, kept out of the scene.
        internal static GameObject LoadView(string path)
        {
            return (GameObject)Cached(path + ".json", file => ViewLoader.Build(File.ReadAllText(file), NameOf(path), file));
        }

        // The asset read from the file once, or null when there is no file.
        private static Object Cached(string relative, Func<string, Object> read)
        {
            string file = FindFile(relative);
            if (file == null)
            {
                return null;
            }
            Object cached;
            if (!s_Cache.TryGetValue(file, out cached))
            {
                cached = read(file);
                s_Cache[file] = cached;
            }
            return cached;
        }

        private static string NameOf(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        // The file under the Resources folder, or null.
        private static string FindFile(string relative)
        {
            string file = Path.Combine(s_RootPath, relative);
            return File.Exists(file) ? file : null;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }
    }
}
