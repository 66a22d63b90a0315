// Stand-in for the Unity engine: UnityEngine.Application (settable save folder, OpenURL recorded).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");

        // Where saves and PlayerPrefs go; tests and runs may point it at their own folder.
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; }
        }

        // The last address given to OpenURL (nothing is opened).
        public static string lastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
        }

        internal static void ResetState()
        {
            lastOpenedURL = null;
        }
    }
}
