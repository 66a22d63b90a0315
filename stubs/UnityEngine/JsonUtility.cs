// Stand-in for the Unity engine: UnityEngine.JsonUtility over System.Text.Json
// (the serialized fields, as views read them; properties, object references and delegates skipped).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = MakeOptions();

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        private static JsonSerializerOptions MakeOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(SerializedFieldsOnly);
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                IncludeFields = true,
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
            foreach (FieldInfo f in ViewLoader.SerializedFields(info.Type))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                FieldInfo field = f;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                p.Get = obj => field.GetValue(obj);
                p.Set = (obj, value) => field.SetValue(obj, value);
                info.Properties.Add(p);
            }
        }
    }
}
