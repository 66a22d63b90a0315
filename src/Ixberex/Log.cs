/*
 * Short-named wrappers sending info, warning and error messages to Unity's console log.
 */
using UnityEngine;

namespace Ixberex
{
    public static class Log
    {
        public static void i(object msg)
        {
            Debug.Log(msg);
        }

        public static void w(object msg)
        {
            Debug.LogWarning(msg);
        }

        public static void e(object msg)
        {
            Debug.LogError(msg);
        }
    }
}
