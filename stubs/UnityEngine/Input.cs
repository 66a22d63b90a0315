// Stand-in for the Unity engine: UnityEngine.Input, fed by the host (positions are already in world units).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static bool s_MouseDown;
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        // A press of the left button at pos, seen during the next EngineLoop.Step only.
        public static void FeedMouseDown(Vector3 pos)
        {
            mousePosition = pos;
            s_MouseDown = true;
        }

        // A key press, seen during the next EngineLoop.Step only.
        public static void FeedKeyDown(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        internal static void Clear()
        {
            s_MouseDown = false;
            s_KeysDown.Clear();
        }

        internal static void Reset()
        {
            Clear();
            mousePosition = Vector3.zero;
        }
    }
}
