/*
 * Parses separated strings from table fields into int lists, string lists, vectors and enum
 * values, and adds small GameObject and Transform helpers. The list parsers share SplitParts,
 * which drops empty parts and trims spaces; the vector parsers share String2Floats, which keeps
 * every part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// String parsing for table fields and small extensions on string, GameObject and Transform.
    /// </summary>
    public static class Helper
    {
        public static List<int> String2ListInt(string str, string separator)
        {
            List<int> result = new List<int>();
            foreach (string part in SplitParts(str, separator))
            {
                // Example: "1, 2,,3" split on "," gives parts "1", "2", "3" with the empty part
                // dropped, so the list is 1, 2, 3; a part that is not an integer makes int.Parse
                // throw.
                result.Add(int.Parse(part, CultureInfo.InvariantCulture));
            }
            return result;
        }

        public static List<string> String2ListString(string str, string separator)
        {
            return new List<string>(SplitParts(str, separator));
        }

        public static Vector2 String2Vector2(string str, char separator)
        {
            float[] values = String2Floats(str, separator);
            // Only the first two values are used; fewer than two parts throws an index error.
            return new Vector2(values[0], values[1]);
        }

        public static Vector3 String2Vector3(this string str, char separator)
        {
            float[] values = String2Floats(str, separator);
            return new Vector3(values[0], values[1], values[2]);
        }

        public static T GetStringEnum<T>(this string str) where T : struct
        {
            // Matching ignores case and surrounding spaces, so " normal " parses to a member named
            // NORMAL.
            return (T)Enum.Parse(typeof(T), str.Trim(), true);
        }

        public static T AddMissingComponent<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            if (component == null)
            {
                component = go.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// The direct children, in order.
        /// </summary>
        public static List<Transform> GetChildTrsList(this Transform trs)
        {
            List<Transform> children = new List<Transform>(trs.childCount);
            for (int i = 0; i < trs.childCount; i++)
            {
                children.Add(trs.GetChild(i));
            }
            return children;
        }

        private static string[] SplitParts(string str, string separator)
        {
            // A null or empty string yields no parts, so the list parsers return empty lists.
            if (string.IsNullOrEmpty(str))
            {
                return new string[0];
            }
            string[] parts = str.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i].Trim();
            }
            return parts;
        }

        private static float[] String2Floats(string str, char separator)
        {
            // Empty parts are kept here, so "1,,2" makes float.Parse throw on the empty middle
            // part.
            string[] parts = str.Split(separator);
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return values;
        }
    }
}
