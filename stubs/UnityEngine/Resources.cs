// Stand-in for the Unity engine: UnityEngine.Resources over the Resources folder beside the binaries
// (views from .json, materials from .mat, TextAssets from .txt, blank placeholders for the missing art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static string s_RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // The folder that Load reads; tests may point it elsewhere.
        public static string rootPath
        {
            get { return s_RootPath; }
            set
            {
                s_RootPath = value;
                ClearCache();
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject view = LoadView(path);
                if (view == null)
                {
                    return null;
                }
                return type == typeof(GameObject) ? view : view.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                return LoadText(path, ".txt") ?? LoadText(path, ".json") ?? LoadText(path, ".bytes");
            }
            if (type == typeof(Object) || type == typeof(Material))
            {
                Material material = LoadMaterial(path);
                if (material != null || type == typeof(Object))
                {
                    return (Object)material ?? (Object)LoadView(path) ?? LoadText(path, ".txt");
                }
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type == typeof(Shader))
            {
                return Shader.Find(path);
            }
            string key = type.FullName + ":" + path;
            Object placeholder;
            if (!s_Cache.TryGetValue(key, out placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Cache[key] = placeholder;
            }
            return placeholder;
        }

        // A view file as a prefab asset: built once, kept out of the scene.
        internal static GameObject LoadView(string path)
        {
            string file = FindFile(path + ".json");
            if (file == null)
            {
                return null;
            }
            Object cached;
            if (s_Cache.TryGetValue(file, out cached) && cached != null)
            {
                return (GameObject)cached;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject view = ViewLoader.Build(File.ReadAllText(file), name, file, root => s_Cache[file] = root);
            s_Cache[file] = view;
            return view;
        }

        // A material view: a .mat file naming its shader, { "shader": "Custom/GreyUI" }.
        private static Material LoadMaterial(string path)
        {
            string file = FindFile(path + ".mat");
            if (file == null)
            {
                return null;
            }
            Object cached;
            if (!s_Cache.TryGetValue(file, out cached))
            {
                string shader = JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("shader").GetString();
                cached = new Material(Shader.Find(shader)) { name = path.Substring(path.LastIndexOf('/') + 1) };
                s_Cache[file] = cached;
            }
            return (Material)cached;
        }

        private static TextAsset LoadText(string path, string extension)
        {
            string file = FindFile(path + extension);
            if (file == null)
            {
                return null;
            }
            Object cached;
            if (!s_Cache.TryGetValue(file, out cached))
            {
                cached = new TextAsset(path.Substring(path.LastIndexOf('/') + 1), File.ReadAllBytes(file));
                s_Cache[file] = cached;
            }
            return (TextAsset)cached;
        }

        // The file under rootPath, matching names without regard to case as Unity does.
        private static string FindFile(string relative)
        {
            string exact = Path.Combine(s_RootPath, relative);
            if (File.Exists(exact))
            {
                return exact;
            }
            string current = s_RootPath;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(current))
                {
                    return null;
                }
                bool last = i == parts.Length - 1;
                IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                current = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }
    }
}
