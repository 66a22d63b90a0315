// Stand-in for the Unity engine: builds a prefab asset (GameObject tree) from a JSON view file in Resources/.
// A view names its components and only what cannot be derived; every serialized reference field left out
// gets a child named after the field carrying the field's type (see the project's contracts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        private const int MaxDepth = 12;

        private sealed class Context
        {
            public string file;
            public GameObject root;
            public Action<GameObject> onRoot;
            public readonly List<Deferred> paths = new List<Deferred>();
        }

        private sealed class Deferred
        {
            public string path;
            public Type type;
            public Action<object> set;
        }

        internal static GameObject Build(string json, string defaultName, string file, Action<GameObject> onRoot)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                Context ctx = new Context { file = file, onRoot = onRoot };
                GameObject root = BuildObject(doc.RootElement, null, defaultName, null, ctx, 0, new List<Type>());
                foreach (Deferred d in ctx.paths)
                {
                    Transform target = d.path == "/" ? root.transform : root.transform.Find(d.path.Substring(1));
                    object value = target == null ? null : RefOn(target.gameObject, d.type, false);
                    if (value == null)
                    {
                        Debug.LogWarning(ctx.file + ": no " + d.type.Name + " at '" + d.path + "'");
                    }
                    d.set(value);
                }
                return root;
            }
        }

        private static GameObject BuildObject(JsonElement spec, Transform parent, string defaultName, Type defaultType, Context ctx, int depth, List<Type> owners)
        {
            if (spec.ValueKind != JsonValueKind.Object)
            {
                throw Error(ctx, "an object spec was expected, not " + spec.ValueKind);
            }
            JsonElement element;
            string name = spec.TryGetProperty("name", out element) && element.ValueKind == JsonValueKind.String ? element.GetString() : defaultName;
            GameObject go = NewChild(name, parent, ctx);
            if (spec.TryGetProperty("active", out element) && element.ValueKind == JsonValueKind.False)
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
                    BuildObject(child, go.transform, "GameObject", null, ctx, depth + 1, inner);
                }
            }
            JsonElement fields;
            bool hasFields = spec.TryGetProperty("fields", out fields) && fields.ValueKind == JsonValueKind.Object;
            Fill(go, comps, hasFields ? (JsonElement?)fields : null, ctx, depth, inner);
            AddDefaultText(go, comps);
            return go;
        }

        private static GameObject NewChild(string name, Transform parent, Context ctx)
        {
            GameObject go = new GameObject(name, true, false);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (ctx != null && ctx.root == null)
            {
                ctx.root = go;
                ctx.onRoot(go);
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
                if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
                {
                    continue;
                }
                Component c = go.AddComponentRaw(t);
                comps.Add(c);
                if (IsControl(c) && go.GetComponent(typeof(UnityEngine.UI.Image)) == null)
                {
                    comps.Add(go.AddComponentRaw(typeof(UnityEngine.UI.Image)));
                }
            }
            return comps;
        }

        // A default control's child "Text" carrying a Text, unless the view already gives one.
        private static void AddDefaultText(GameObject go, List<Component> comps)
        {
            if (!comps.Any(IsControl))
            {
                return;
            }
            Transform text = DirectChild(go, "Text");
            GameObject child = text != null ? text.gameObject : NewChild("Text", go.transform, null);
            if (child.GetComponent(typeof(UnityEngine.UI.Text)) == null)
            {
                child.AddComponentRaw(typeof(UnityEngine.UI.Text));
            }
        }

        private static Transform DirectChild(GameObject go, string name)
        {
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        // Sets the fields the view gives, then makes children for the reference fields it leaves out.
        private static void Fill(GameObject go, List<Component> comps, JsonElement? fields, Context ctx, int depth, List<Type> owners)
        {
            HashSet<FieldInfo> given = new HashSet<FieldInfo>();
            if (fields.HasValue)
            {
                foreach (JsonProperty prop in fields.Value.EnumerateObject())
                {
                    bool done = false;
                    foreach (Component c in comps)
                    {
                        FieldInfo f = SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == prop.Name);
                        if (f != null)
                        {
                            Assign(c, f, prop.Value, go, ctx, depth, owners);
                            given.Add(f);
                            done = true;
                            break;
                        }
                    }
                    if (!done)
                    {
                        foreach (Component c in comps)
                        {
                            PropertyInfo p = c.GetType().GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                            if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                            {
                                p.SetValue(c, Convert(prop.Value, p.PropertyType, ctx));
                                done = true;
                                break;
                            }
                        }
                    }
                    if (!done)
                    {
                        Debug.LogWarning(ctx.file + ": no component of '" + go.name + "' has a field '" + prop.Name + "'");
                    }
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
                        f.SetValue(c, FieldChild(go, f.Name, f.FieldType, ctx, depth + 1, owners));
                    }
                    else if (IsRefCollection(f.FieldType, out element) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, MakeCollection(f.FieldType, element, new List<object>()));
                    }
                }
            }
        }

        // The child named after a field, carrying the field's type and filled in turn (or null where it would recurse).
        private static object FieldChild(GameObject go, string name, Type type, Context ctx, int depth, List<Type> owners)
        {
            bool component = typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type);
            if (depth > MaxDepth || (component && !CanAdd(type)) || owners.Any(o => type.IsAssignableFrom(o)))
            {
                return null;
            }
            Transform existing = DirectChild(go, name);
            GameObject child = existing != null ? existing.gameObject : NewChild(name, go.transform, ctx);
            if (!component)
            {
                return RefOn(child, type, false);
            }
            Component found = child.GetComponent(type);
            if (found != null)
            {
                return found;
            }
            List<Component> comps = AddTypes(child, new List<Type> { type });
            List<Type> inner = new List<Type>(owners) { type };
            Fill(child, comps, null, ctx, depth, inner);
            AddDefaultText(child, comps);
            return comps[0];
        }

        private static bool CanAdd(Type type)
        {
            return !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        // The GameObject, its transform or its component of the given type.
        private static object RefOn(GameObject go, Type type, bool add)
        {
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                return go.transform;
            }
            Component c = go.GetComponent(type);
            if (c == null && add && CanAdd(type))
            {
                c = go.AddComponentRaw(type);
            }
            return c;
        }

        private static void Assign(Component c, FieldInfo f, JsonElement value, GameObject go, Context ctx, int depth, List<Type> owners)
        {
            Type type = f.FieldType;
            Type element;
            if (value.ValueKind == JsonValueKind.Null)
            {
                if (!type.IsValueType)
                {
                    f.SetValue(c, null);
                }
                return;
            }
            if (IsRef(type))
            {
                f.SetValue(c, Reference(value, type, go, f.Name, ctx, depth + 1, owners, v => f.SetValue(c, v)));
            }
            else if (IsRefCollection(type, out element))
            {
                if (value.ValueKind != JsonValueKind.Number && value.ValueKind != JsonValueKind.Array)
                {
                    throw Error(ctx, "field '" + f.Name + "' wants a number or an array");
                }
                bool counted = value.ValueKind == JsonValueKind.Number;
                int count = counted ? value.GetInt32() : value.GetArrayLength();
                IList collection = (IList)MakeCollection(type, element, Enumerable.Repeat<object>(null, count).ToList());
                for (int i = 0; i < count; i++)
                {
                    int index = i;
                    JsonElement item = counted ? default(JsonElement) : value[i];
                    if (counted || (item.ValueKind == JsonValueKind.String && !item.GetString().Contains('/')))
                    {
                        string childName = counted ? f.Name + i : item.GetString();
                        collection[i] = FieldChild(go, childName, element, ctx, depth + 1, owners);
                    }
                    else
                    {
                        collection[i] = Reference(item, element, go, f.Name + i, ctx, depth + 1, owners, v => collection[index] = v);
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
        private static object Reference(JsonElement value, Type type, GameObject go, string name, Context ctx, int depth, List<Type> owners, Action<object> setLater)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.Object:
                {
                    bool component = typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type);
                    GameObject child = BuildObject(value, go.transform, name, component && CanAdd(type) ? type : null, ctx, depth, owners);
                    return RefOn(child, type, true);
                }
                case JsonValueKind.String:
                {
                    string s = value.GetString();
                    if (s.StartsWith("/", StringComparison.Ordinal))
                    {
                        ctx.paths.Add(new Deferred { path = s, type = type, set = setLater });
                        return null;
                    }
                    GameObject view = Resources.LoadView(s);
                    if (view == null)
                    {
                        throw Error(ctx, "no view 'Resources/" + s + ".json' for '" + name + "'");
                    }
                    object found = RefOn(view, type, false);
                    if (found == null)
                    {
                        throw Error(ctx, "the view '" + s + "' has no " + type.Name + " on its root");
                    }
                    return found;
                }
                default:
                    throw Error(ctx, "'" + name + "' wants a spec object, a \"/path\" or a view name");
            }
        }

        private static bool IsRef(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        private static bool IsRefCollection(Type type, out Type element)
        {
            element = ElementType(type);
            return element != null && IsRef(element);
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static object MakeCollection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        // Plain values: numbers, bools, strings, enums, colours, vectors, named assets, arrays and lists, nested classes.
        private static object Convert(JsonElement v, Type type, Context ctx)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (type == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                string text = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                return System.Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Color))
            {
                return v.ValueKind == JsonValueKind.String ? HexColor(v.GetString(), ctx) : ToColor(Floats(v));
            }
            if (type == typeof(Vector2))
            {
                float[] f = Floats(v);
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(v);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(v.GetString(), type);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = v.EnumerateArray().Select(item => Convert(item, element, ctx)).ToList();
                return MakeCollection(type, element, items);
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object obj = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(type)
                    : Activator.CreateInstance(type, true);
                foreach (JsonProperty prop in v.EnumerateObject())
                {
                    FieldInfo f = SerializedFields(type).FirstOrDefault(x => x.Name == prop.Name);
                    if (f == null)
                    {
                        throw Error(ctx, type.Name + " has no field '" + prop.Name + "'");
                    }
                    f.SetValue(obj, Convert(prop.Value, f.FieldType, ctx));
                }
                return obj;
            }
            throw Error(ctx, "cannot read " + v.GetRawText() + " as " + type.Name);
        }

        private static float[] Floats(JsonElement v)
        {
            return v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
        }

        private static Color ToColor(float[] f)
        {
            return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
        }

        private static Color HexColor(string hex, Context ctx)
        {
            string h = hex.TrimStart('#');
            if (h.Length != 6 && h.Length != 8)
            {
                throw Error(ctx, "bad colour '" + hex + "'");
            }
            float[] f = new float[h.Length / 2];
            for (int i = 0; i < f.Length; i++)
            {
                f[i] = int.Parse(h.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
            }
            return ToColor(f);
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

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
                    list.RemoveAll(x => x.Name == f.Name);
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        // ---- component types by name ----

        private static Dictionary<string, List<Type>> s_Types;
        private static int s_AssemblyCount;

        private static Type ResolveType(string name, Context ctx)
        {
            if (name == "GameObject")
            {
                return typeof(GameObject);
            }
            Type found = Lookup(name);
            if (found == null)
            {
                LoadReferencedAssemblies();
                found = Lookup(name);
            }
            if (found == null)
            {
                throw Error(ctx, "unknown component type '" + name + "'");
            }
            return found;
        }

        private static Type Lookup(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Types == null || s_AssemblyCount != assemblies.Length)
            {
                s_AssemblyCount = assemblies.Length;
                s_Types = new Dictionary<string, List<Type>>();
                foreach (Assembly a in assemblies)
                {
                    foreach (Type t in TypesOf(a))
                    {
                        if (typeof(Component).IsAssignableFrom(t))
                        {
                            Add(t.Name, t);
                            Add(t.FullName, t);
                        }
                    }
                }
            }
            List<Type> list;
            if (!s_Types.TryGetValue(name, out list))
            {
                return null;
            }
            if (list.Count > 1)
            {
                throw new InvalidDataException("ambiguous component type '" + name + "': " + string.Join(", ", list.Select(t => t.FullName)));
            }
            return list[0];
        }

        private static void Add(string key, Type t)
        {
            List<Type> list;
            if (!s_Types.TryGetValue(key, out list))
            {
                list = new List<Type>();
                s_Types[key] = list;
            }
            if (!list.Contains(t))
            {
                list.Add(t);
            }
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

        // Loads the assemblies that the loaded ones reference, so that game types can be named before first use.
        private static void LoadReferencedAssemblies()
        {
            HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                foreach (AssemblyName reference in queue.Dequeue().GetReferencedAssemblies())
                {
                    string n = reference.Name;
                    if (loaded.Contains(n) || n.StartsWith("System", StringComparison.Ordinal) || n.StartsWith("Microsoft", StringComparison.Ordinal) || n == "netstandard" || n == "mscorlib")
                    {
                        continue;
                    }
                    loaded.Add(n);
                    try
                    {
                        queue.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static Exception Error(Context ctx, string message)
        {
            return new InvalidDataException((ctx == null ? "view" : ctx.file) + ": " + message);
        }
    }
}
