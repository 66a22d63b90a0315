using System;

namespace SydaTia.Game.Ext
{
    /// <summary>
    /// The game's clock: epoch milliseconds (UTC), in which every saved time is kept.
    /// </summary>
    public static class GameTime
    {
        public static long NowMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
