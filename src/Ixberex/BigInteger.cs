/*
 * Wraps System.Numerics.BigInteger in an immutable class: each operator builds a new instance from
 * the wrapped values, and int and long convert implicitly, so mixed expressions such as p1 * level
 * compile. Parsing and ToString both use the invariant culture, so text written by ToString reads
 * back to the same value.
 */
using System.Globalization;
using Numerics = System.Numerics;

namespace Ixberex
{
    /// <summary>
    /// An integer of any size (coins, prices), over System.Numerics.BigInteger.
    /// </summary>
    public class BigInteger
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
        /// Decimal digits with an optional sign.
        /// </summary>
        public BigInteger(string value)
        {
            // Throws on null or non-integer text, so callers that may hold empty text must
            // substitute "0" first.
            m_Value = Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
        }

        private BigInteger(Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        /// <summary>
        /// A null operand throws NullReferenceException here and in every other arithmetic or
        /// ordering operator.
        /// </summary>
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

        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            // Truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3; a zero divisor throws
            // DivideByZeroException.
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
            // Null is checked first so == never dereferences it: null == null is true, and null
            // against a value is false.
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

        public override bool Equals(object obj)
        {
            BigInteger other = obj as BigInteger;
            // Other types fail the cast, so Equals((object)5) is false even where x == 5 is true
            // through the implicit conversion.
            return !ReferenceEquals(other, null) && m_Value == other.m_Value;
        }

        public override int GetHashCode()
        {
            // Equal wrapped values give equal hashes, matching Equals.
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
