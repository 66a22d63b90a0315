// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy and TRS with world values through the parents).
using System.Collections.Generic;
using Num = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent { get { return m_Parent; } }

        public int childCount { get { return m_Children.Count; } }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException in this stub, while
        /// Unity throws a UnityException reporting the child as out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = m_GameObject.activeInHierarchy;
            if (!AttachTo(parent, worldPositionStays))
            {
                return;
            }
            World.ActivityChanged(m_GameObject, was);
        }

        // Re-parents without lifecycle calls; false when the parent is unchanged.
        internal bool AttachTo(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
            {
                return false;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                World.roots.Remove(m_GameObject);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            else if (m_GameObject.m_InScene)
            {
                World.roots.Add(m_GameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            return true;
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return m_Parent == null ? World.roots.IndexOf(m_GameObject) : m_Parent.m_Children.IndexOf(this);
        }

        /// <summary>
        /// A root object keeps its place in this stub, while Unity also moves a root transform to
        /// the end of its scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get
            {
                return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            }
            set
            {
                m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            }
            set
            {
                m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
            }
        }

        /// <summary>
        /// This stub multiplies the local scales along the parent chain component by component and
        /// ignores rotation. Unity's lossyScale also accounts for rotated parents, so the two agree
        /// only where no parent is rotated or the scales are uniform.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        private Vector3 TransformPoint(Vector3 point)
        {
            Num.Vector3 p = Num.Vector3.Transform(new Num.Vector3(point.x, point.y, point.z), localToWorld);
            return new Vector3(p.X, p.Y, p.Z);
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Num.Matrix4x4 inverse;
            if (!Num.Matrix4x4.Invert(localToWorld, out inverse))
            {
                return point - position;
            }
            Num.Vector3 p = Num.Vector3.Transform(new Num.Vector3(point.x, point.y, point.z), inverse);
            return new Vector3(p.X, p.Y, p.Z);
        }

        // Row-vector matrix: scale, then rotation, then translation, then the parent's.
        private Num.Matrix4x4 localToWorld
        {
            get
            {
                Num.Matrix4x4 local = Num.Matrix4x4.CreateScale(m_LocalScale.x, m_LocalScale.y, m_LocalScale.z)
                    * Num.Matrix4x4.CreateFromQuaternion(new Num.Quaternion(m_LocalRotation.x, m_LocalRotation.y, m_LocalRotation.z, m_LocalRotation.w))
                    * Num.Matrix4x4.CreateTranslation(m_LocalPosition.x, m_LocalPosition.y, m_LocalPosition.z);
                return m_Parent == null ? local : local * m_Parent.localToWorld;
            }
        }
    }
}
