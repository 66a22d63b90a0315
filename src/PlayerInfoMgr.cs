using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's purses. A change that would take a purse below 0 is refused (false, nothing
    /// changes); any other change is saved and announced: OnCoinsAdd with whether the coin text
    /// should pop (a gain), OnGemAdd with the change.
    /// </summary>
    public static class PlayerInfoMgr
    {
        public static BigInteger playerCoins
        {
            get
            {
                return GameData.data.GetCoins();
            }
        }

        public static BigInteger playerGems
        {
            get
            {
                return GameData.data.GetGems();
            }
        }

        public static bool AddCoins(BigInteger value)
        {
            BigInteger coins = playerCoins + value;
            if (coins < 0)
            {
                return false;
            }
            GameData.data.SetCoins(coins);
            GameData.Save();
            EventSystem.S.Send(EventID.OnCoinsAdd, value > 0);
            return true;
        }

        public static bool AddGems(BigInteger value)
        {
            BigInteger gems = playerGems + value;
            if (gems < 0)
            {
                return false;
            }
            GameData.data.SetGems(gems);
            GameData.Save();
            EventSystem.S.Send(EventID.OnGemAdd, value);
            return true;
        }
    }
}
