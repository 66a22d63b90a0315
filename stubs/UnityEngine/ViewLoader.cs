// Stand-in for the Unity engine: builds a prefab asset (GameObject tree) from a JSON view file in Resources/.
// A view names its components and only what cannot be derived; every serialized reference field left out
// gets a child named after the field carrying the field's type (see the project's contracts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        private sealed class Context
        {
            public string file;
            // "/path" references, set once the whole tree is built.
            public readonly List<Action<GameObject>> paths = new List<Action<GameObject>>();
        }

        internal static GameObject Build(string json, string defaultName, string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                Context ctx = new Context { file = file };
                GameObject root = BuildObject(doc.RootElement, null, defaultName, null, ctx, new List<Type>());
                foreach (Action<GameObject> setPath in ctx.paths)
                {
                    setPath(root);
                }
                return root;
            }
        }

        private static GameObject BuildObject(JsonElement spec, Transform parent, string defaultName, Type defaultType, Context ctx, List<Type> owners)
        {
            JsonElement element;
            string name = spec.TryGetProperty("name", out element) ? element.GetString() : defaultName;
            GameObject go = NewChild(name, parent);
            if (spec.TryGetProperty("active", out element) && !element.GetBoolean())
            {
                go.m_ActiveSelf = false;
            }
            List<Type> types = new List<Type>();
            if (spec.TryGetProperty("type", out element))
            {
                if (element.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement t in element.EnumerateArray())
                    {
                        types.Add(ResolveType(t.GetString(), ctx));
                    }
                }
                else
                {
                    types.Add(ResolveType(element.GetString(), ctx));
                }
            }
            else if (defaultType != null)
            {
                types.Add(defaultType);
            }
            List<Component> comps = AddTypes(go, types);
            List<Type> inner = new List<Type>(owners);
            inner.AddRange(comps.Select(c => c.GetType()));
            if (spec.TryGetProperty("children", out element))
            {
                foreach (JsonElement child in element.EnumerateArray())
                {
                    BuildObject(child, go.transform, "GameObject", null, ctx, inner);
                }
            }
            JsonElement fields;
            Fill(go, comps, spec.TryGetProperty("fields", out fields) ? fields : (JsonElement?)null, ctx, inner);
            AddDefaultText(go, comps);
            return go;
        }

        private static GameObject NewChild(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true, false);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            return go;
        }

        private static bool IsControl(Component c)
        {
            return c is UnityEngine.UI.Button || c is UnityEngine.UI.Toggle || c is UnityEngine.UI.InputField;
        }

        // Adds the components of the given types; default controls also get their Image.
        private static List<Component> AddTypes(GameObject go, List<Type> types)
        {
            List<Component> comps = new List<Component>();
            foreach (Type t in types)
            {
                Component c = go.AddComponentRaw(t);
                comps.Add(c);
                if (IsControl(c))
                {
                    comps.Add(go.AddComponentRaw(typeof(UnityEngine.UI.Image)));
                }
            }
            return comps;
        }

        // A default control's child "Text" carrying a Text.
        private static void AddDefaultText(GameObject go, List<Component> comps)
        {
            if (!comps.Any(IsControl))
            {
                return;
            }
            NewChild("Text", go.transform).AddComponentRaw(typeof(UnityEngine.UI.Text));
        }

        // Sets the fields the view gives, then makes children for the reference fields it leaves out.
        private static void Fill(GameObject go, List<Component> comps, JsonElement? fields, Context ctx, List<Type> owners)
        {
            HashSet<FieldInfo> given = new HashSet<FieldInfo>();
            if (fields.HasValue)
            {
                foreach (JsonProperty prop in fields.Value.EnumerateObject())
                {
                    Component c = comps.FirstOrDefault(x => Field(x.GetType(), prop.Name) != null);
                    if (c == null)
                    {
                        throw Error(ctx, "no component of '" + go.name + "' has a field '" + prop.Name + "'");
                    }
                    FieldInfo f = Field(c.GetType(), prop.Name);
                    Assign(c, f, prop.Value, go, ctx, owners);
                    given.Add(f);
                }
            }
            foreach (Component c in comps)
            {
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (given.Contains(f) || f.DeclaringType.Assembly == typeof(Object).Assembly)
                    {
                        continue;
                    }
                    Type element;
                    if (IsRef(f.FieldType))
                    {
                        f.SetValue(c, FieldChild(go, f.Name, f.FieldType, ctx, owners));
                    }
                    else if (IsRefCollection(f.FieldType, out element) && f.GetValue(c) == null)
                    {
                        // In this stub, only arrays of references that are left null become empty.
                        // A plain array field that the view leaves out stays null, whereas Unity's
                        // serializer gives such a field an empty array.
                        f.SetValue(c, Array.CreateInstance(element, 0));
                    }
                }
            }
        }

        // The child named after a field, carrying the field's type and filled in turn (or null where it would recurse).
        private static object FieldChild(GameObject go, string name, Type type, Context ctx, List<Type> owners)
        {
            bool component = typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type);
            if ((component && type.IsAbstract) || owners.Any(o => type.IsAssignableFrom(o)))
            {
                return null;
            }
            GameObject child = NewChild(name, go.transform);
            if (!component)
            {
                return RefOn(child, type);
            }
            List<Component> comps = AddTypes(child, new List<Type> { type });
            List<Type> inner = new List<Type>(owners) { type };
            Fill(child, comps, null, ctx, inner);
            AddDefaultText(child, comps);
            return comps[0];
        }

        // The GameObject, its transform or its component of the given type.
        private static object RefOn(GameObject go, Type type)
        {
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                return go.transform;
            }
            return go.GetComponent(type);
        }

        private static void Assign(Component c, FieldInfo f, JsonElement value, GameObject go, Context ctx, List<Type> owners)
        {
            Type type = f.FieldType;
            Type element;
            if (IsRef(type))
            {
                f.SetValue(c, Reference(value, type, go, f.Name, ctx, owners, v => f.SetValue(c, v)));
            }
            else if (IsRefCollection(type, out element))
            {
                bool counted = value.ValueKind == JsonValueKind.Number;
                int count = counted ? value.GetInt32() : value.GetArrayLength();
                Array collection = Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++)
                {
                    int index = i;
                    JsonElement item = counted ? default(JsonElement) : value[i];
                    if (counted || (item.ValueKind == JsonValueKind.String && !item.GetString().Contains('/')))
                    {
                        string childName = counted ? f.Name + i : item.GetString();
                        collection.SetValue(FieldChild(go, childName, element, ctx, owners), i);
                    }
                    else
                    {
                        collection.SetValue(Reference(item, element, go, f.Name + i, ctx, owners, v => collection.SetValue(v, index)), i);
                    }
                }
                f.SetValue(c, collection);
            }
            else
            {
                f.SetValue(c, Convert(value, type, ctx));
            }
        }

        // A reference given as a spec object, a "/path" inside this view or the name of another view.
        private static object Reference(JsonElement value, Type type, GameObject go, string name, Context ctx, List<Type> owners, Action<object> setLater)
        {
            if (value.ValueKind == JsonValueKind.Object)
            {
                bool component = typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type);
                GameObject child = BuildObject(value, go.transform, name, component && !type.IsAbstract ? type : null, ctx, owners);
                return RefOn(child, type);
            }
            string s = value.GetString();
            if (s.StartsWith("/", StringComparison.Ordinal))
            {
                ctx.paths.Add(root => setLater(RefOn(root.transform.Find(s.Substring(1)).gameObject, type)));
                return null;
            }
            GameObject view = Resources.LoadView(s);
            if (view == null)
            {
                throw Error(ctx, "no view 'Resources/" + s + ".json' for '" + name + "'");
            }
            return RefOn(view, type);
        }

        private static bool IsRef(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        // An array of GameObjects or components.
        private static bool IsRefCollection(Type type, out Type element)
        {
            element = type.IsArray ? type.GetElementType() : null;
            return element != null && IsRef(element);
        }

        // Plain values: numbers, strings, hex colours, vectors, named assets, arrays and lists of them.
        private static object Convert(JsonElement v, Type type, Context ctx)
        {
            if (type == typeof(string))
            {
                return v.GetString();
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Color))
            {
                int rgb = int.Parse(v.GetString().TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
            }
            if (type == typeof(Vector3))
            {
                float[] f = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                return new Vector3(f[0], f[1], f[2]);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(v.GetString(), type);
            }
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), v.GetArrayLength());
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Convert(v[i], type.GetElementType(), ctx), i);
                }
                return array;
            }
            throw Error(ctx, "cannot read " + v.GetRawText() + " as " + type.Name);
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        private static FieldInfo Field(Type type, string name)
        {
            return SerializedFields(type).FirstOrDefault(x => x.Name == name);
        }

        // Public instance fields and [SerializeField] ones, base classes first; a hidden field gives way.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    // A field that hides a base field of the same name replaces it here, so only
                    // the derived field is filled. Unity instead reports a field name serialized
                    // more than once in a class and its parents as an error.
                    list.RemoveAll(x => x.Name == f.Name);
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        // ---- component types by name ----

        private static ILookup<string, Type> s_Types;
        private static int s_AssemblyCount;

        // A component type by its name or full name.
        private static Type ResolveType(string name, Context ctx)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Types == null || s_AssemblyCount != assemblies.Length)
            {
                s_AssemblyCount = assemblies.Length;
                s_Types = assemblies.SelectMany(TypesOf).Where(t => typeof(Component).IsAssignableFrom(t))
                    .SelectMany(t => new[] { t.Name, t.FullName }.Distinct().Select(key => new KeyValuePair<string, Type>(key, t)))
                    .ToLookup(p => p.Key, p => p.Value);
            }
            Type[] found = s_Types[name].ToArray();
            if (found.Length != 1)
            {
                throw Error(ctx, (found.Length == 0 ? "unknown" : "ambiguous") + " component type '" + name + "'");
            }
            return found[0];
        }

        private static IEnumerable<Type> TypesOf(Assembly a)
        {
            if (a.IsDynamic)
            {
                return Type.EmptyTypes;
            }
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static Exception Error(Context ctx, string message)
        {
            return new InvalidDataException(ctx.file + ": " + message);
        }
    }
}
