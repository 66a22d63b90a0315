// Stand-in for the Unity engine: Object.Instantiate, cloning a GameObject tree with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class World
    {
        // The game only clones GameObjects.
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            // A Component passed as the original makes this cast throw, whereas Unity clones that
            // component's whole GameObject and returns the copy of the component.
            GameObject source = (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            Transform ct = clone.m_Transform;
            Transform st = source.m_Transform;
            if (parent == null || worldPositionStays)
            {
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
            }
            if (parent != null)
            {
                ct.AttachTo(parent, worldPositionStays);
            }
            bool inScene = parent == null || parent.m_GameObject.m_InScene;
            if (inScene)
            {
                SetInScene(clone);
                if (parent == null)
                {
                    roots.Add(clone);
                }
                if (clone.activeInHierarchy)
                {
                    Activate(clone);
                }
            }
            return clone;
        }

        private static void SetInScene(GameObject go)
        {
            go.m_InScene = true;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetInScene(child.m_GameObject);
            }
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObjects(source, parent, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map, 0);
            }
            return clone;
        }

        private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform st = source.m_Transform;
            GameObject clone = new GameObject(source.name, st is RectTransform, false);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            Transform ct = clone.m_Transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (st is RectTransform sr)
            {
                ((RectTransform)ct).sizeDelta = sr.sizeDelta;
            }
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            map[source] = clone;
            map[st] = ct;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = clone.AddComponentRaw(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).m_Enabled = b.m_Enabled;
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_Children)
            {
                CloneObjects(child.m_GameObject, ct, map, pairs);
            }
            return clone;
        }

        private static readonly object Skip = new object();

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(source.GetType()))
            {
                object value = CloneValue(f.GetValue(source), f.FieldType, map, depth);
                if (value != Skip)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

        // Serialized fields; for the stand-ins' own types (UI controls etc.) every instance field.
        private static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_CopiedFields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_CopiedFields[type] = fields;
            return fields;
        }

        private static object CloneValue(object value, Type type, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the clone, while Unity's serializer gives a fresh
            // instance for a null field of a serializable class and an empty array or list for a
            // null one.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || value is string)
            {
                return value;
            }
            if (value is Delegate || depth > 10)
            {
                return Skip;
            }
            if (value is Array array)
            {
                Type element = vt.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(element))
                {
                    return Skip;
                }
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = CloneValue(array.GetValue(i), element, map, depth + 1);
                    copy.SetValue(item == Skip ? null : item, i);
                }
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = vt.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(element))
                {
                    return Skip;
                }
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    object c = CloneValue(item, element, map, depth + 1);
                    copy.Add(c == Skip ? null : c);
                }
                return copy;
            }
            if ((vt.IsDefined(typeof(SerializableAttribute), false) && !vt.FullName.StartsWith("System.", StringComparison.Ordinal)) || vt.Assembly == typeof(Object).Assembly)
            {
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true)
                    : RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
