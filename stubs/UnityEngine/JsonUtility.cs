// Stand-in for the Unity engine: UnityEngine.JsonUtility over System.Text.Json
// (public fields and [SerializeField] fields, base classes first; properties and [NonSerialized] skipped).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Compact = MakeOptions(false);
        private static readonly JsonSerializerOptions s_Pretty = MakeOptions(true);

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Compact);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            return JsonSerializer.Deserialize(json, type, s_Compact);
        }

        private static JsonSerializerOptions MakeOptions(bool pretty)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(SerializedFieldsOnly);
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                IncludeFields = true,
                WriteIndented = pretty,
                IndentSize = 4,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            };
        }

        private static void SerializedFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            List<Type> chain = new List<Type>();
            for (Type t = info.Type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    fields.RemoveAll(x => x.Name == f.Name);
                    fields.Add(f);
                }
            }
            foreach (FieldInfo f in fields)
            {
                FieldInfo field = f;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                p.Get = obj => field.GetValue(obj);
                p.Set = (obj, value) => field.SetValue(obj, value);
                info.Properties.Add(p);
            }
        }

        private static FieldInfo[] Fields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                {
                    list.Add(f);
                }
            }
            return list.ToArray();
        }
    }
}
