/*
 * Formats a count of seconds as a zero-padded hours, minutes and seconds clock string.
 */
namespace Ixberex
{
    public static class DateFormatHelper
    {
        /// <summary>
        /// Seconds as "HH:MM:SS" (hours may pass 99).
        /// </summary>
        public static string FormatRemainTime(long seconds)
        {
            // Example: 3725 seconds gives 1 hour, 125 % 3600 / 60 = 2 minutes and 5 seconds, so
            // "01:02:05".
            long hours = seconds / 3600;
            long minutes = seconds % 3600 / 60;
            long secs = seconds % 60;
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, secs);
        }
    }
}
