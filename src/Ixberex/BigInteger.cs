using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace Ixberex
{
    /// <summary>
    /// An integer of any size (coins, prices), over System.Numerics.BigInteger.
    /// </summary>
    public class BigInteger : IComparable<BigInteger>
    {
        private readonly Numerics.BigInteger m_Value;

        public BigInteger()
        {
            m_Value = Numerics.BigInteger.Zero;
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        /// <summary>
        /// Decimal digits with an optional sign; an exponent ("1e12") or a fraction (dropped) is
        /// also read; an empty string is 0.
        /// </summary>
        public BigInteger(string value)
        {
            m_Value = Parse(value);
        }

        private BigInteger(Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger((long)value);
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static BigInteger operator -(BigInteger a)
        {
            return new BigInteger(-a.m_Value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value * b.m_Value);
        }

        /// <summary>
        /// Truncates toward zero; dividing by zero throws DivideByZeroException.
        /// </summary>
        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value / b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.m_Value >= b.m_Value;
        }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return !(a == b);
        }

        public int CompareTo(BigInteger other)
        {
            return ReferenceEquals(other, null) ? 1 : m_Value.CompareTo(other.m_Value);
        }

        public override bool Equals(object obj)
        {
            BigInteger other = obj as BigInteger;
            return !ReferenceEquals(other, null) && m_Value == other.m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }

        private static Numerics.BigInteger Parse(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
            {
                return Numerics.BigInteger.Zero;
            }
            value = value.Trim();
            Numerics.BigInteger result;
            if (Numerics.BigInteger.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return new Numerics.BigInteger(decimal.Truncate(number));
            }
            return new Numerics.BigInteger(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
        }
    }
}
