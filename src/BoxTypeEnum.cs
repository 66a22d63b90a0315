namespace SydaTia.Game
{
    /// <summary>
    /// The kinds of reward box that appear on their timers.
    /// </summary>
    public enum BoxTypeEnum
    {
        Coin = 0,
        Gem = 1,
        Equipment = 2,
    }
}
