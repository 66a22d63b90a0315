using System;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Small helpers the panels share: hex colours, sprites by atlas, and time stamps in epoch
    /// milliseconds kept as text.
    /// </summary>
    public static class GameExtensions
    {
        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA" (the "#" may be left out); white for text that is not a colour.
        /// </summary>
        public static Color HexToColor(this string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Color.white;
            }
            string digits = hex.Trim().TrimStart('#');
            uint value;
            if ((digits.Length != 6 && digits.Length != 8) ||
                !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return Color.white;
            }
            if (digits.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }
            return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f,
                ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
        }

        public static Sprite FindSprite(ResLoader loader, string atlasName, string spriteName)
        {
            if (loader == null)
            {
                return null;
            }
            return loader.FindSprite(atlasName, spriteName);
        }

        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Now, in epoch milliseconds as text.
        /// </summary>
        public static string GetTimeStamp()
        {
            return CurrentTimeMillis().ToString();
        }

        /// <summary>
        /// The stamp (epoch milliseconds as text) moved on by sec seconds.
        /// </summary>
        public static string GetTimeStampAfterSec(string stamp, int sec)
        {
            return (long.Parse(stamp) + sec * 1000L).ToString();
        }
    }
}
