// Stand-in for the Unity engine: UnityEngine.Object (naming, "destroyed equals null", Instantiate, Destroy).

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)World.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Passes true for worldPositionStays, whereas Unity's two-argument Instantiate is the
            // same as passing false for instantiateInWorldSpace, which keeps the original's local
            // position under the new parent.
            return (T)World.Instantiate(original, parent, true);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)World.Instantiate(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj)
        {
            World.Destroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            World.Destroy(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.m_Destroyed;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }
    }
}
