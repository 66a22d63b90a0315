using System.Globalization;
using System.Text;
using Ixberex;
using Numerics = System.Numerics;

namespace SydaTia.Game
{
    /// <summary>
    /// Big numbers as a few digits and a unit (K, M, B, T, then aa, ab ... az, ba ...), with the
    /// given separator between them. ShortLine keeps three significant digits (1.23K, 12.3K,
    /// 123K); LongLine keeps the whole number up to six digits and then four to six digits
    /// before the unit (999999, 1234K, 123456K).
    /// </summary>
    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            ShortLine,
            LongLine,
        }

        private static readonly string[] UNITS = { string.Empty, "K", "M", "B", "T" };

        public static string BigToShortString(this BigInteger value, ShortType type = ShortType.ShortLine, string separator = "")
        {
            if (value == null)
            {
                return "0";
            }
            Numerics.BigInteger number = Numerics.BigInteger.Parse(value.ToString(), CultureInfo.InvariantCulture);
            string sign = number.Sign < 0 ? "-" : string.Empty;
            string digits = Numerics.BigInteger.Abs(number).ToString(CultureInfo.InvariantCulture);

            int unitIndex;
            if (type == ShortType.LongLine)
            {
                unitIndex = digits.Length <= 6 ? 0 : (digits.Length - 4) / 3;
            }
            else
            {
                unitIndex = (digits.Length - 1) / 3;
            }
            if (unitIndex == 0)
            {
                return sign + digits;
            }

            int intLength = digits.Length - unitIndex * 3;
            string text = digits.Substring(0, intLength);
            if (type == ShortType.ShortLine && intLength < 3)
            {
                string fraction = digits.Substring(intLength, 3 - intLength).TrimEnd('0');
                if (fraction.Length > 0)
                {
                    text += "." + fraction;
                }
            }
            return sign + text + (separator ?? string.Empty) + GetUnit(unitIndex);
        }

        /// <summary>
        /// The unit of 1000^index.
        /// </summary>
        private static string GetUnit(int index)
        {
            if (index < UNITS.Length)
            {
                return UNITS[index];
            }
            int letters = index - UNITS.Length;
            StringBuilder unit = new StringBuilder();
            unit.Append((char)('a' + letters / 26 % 26));
            unit.Append((char)('a' + letters % 26));
            return unit.ToString();
        }
    }
}
