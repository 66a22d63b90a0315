using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// An int field of a table row or save, converting both ways with int.
    /// </summary>
    public struct EInt
    {
        [SerializeField]
        private int m_Value;

        public EInt(int value)
        {
            m_Value = value;
        }

        public static implicit operator int(EInt e)
        {
            return e.m_Value;
        }

        public static implicit operator EInt(int value)
        {
            return new EInt(value);
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    /// <summary>
    /// A float field of a table row or save, converting both ways with float.
    /// </summary>
    public struct EFloat
    {
        [SerializeField]
        private float m_Value;

        public EFloat(float value)
        {
            m_Value = value;
        }

        public static implicit operator float(EFloat e)
        {
            return e.m_Value;
        }

        public static implicit operator EFloat(float value)
        {
            return new EFloat(value);
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }
}
