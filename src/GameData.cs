using System;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's save: the map reached, the purses, the spin bonus, the daily gift time and
    /// the saved parts. Kept in public fields so the JSON save round-trips it; coins and gems
    /// are kept as text so they stay exact.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public int nowLevel = 1;
        public string coins = "0";
        public string gems = "0";
        public int spinBonusRate = 1;
        public string spinBonusEndTimeString = "0";
        public string lastDailyGiftTimeString = "0";
        public string lastSaveTimeString = "0";

        public FishData fishData = new FishData();
        public CrewData crewData = new CrewData();
        public EquipData equipData = new EquipData();
        public BoxData boxData = new BoxData();
        public TaskData taskData = new TaskData();
        public CoreData coreData = new CoreData();

        public static GameData data
        {
            get
            {
                return DataClassHandler<GameData>.data;
            }
        }

        public static void Save()
        {
            DataClassHandler<GameData>.Save();
        }

        public BigInteger GetCoins()
        {
            return new BigInteger(string.IsNullOrEmpty(coins) ? "0" : coins);
        }

        public BigInteger GetGems()
        {
            return new BigInteger(string.IsNullOrEmpty(gems) ? "0" : gems);
        }

        public void SetCoins(BigInteger value)
        {
            coins = value.ToString();
        }

        public void SetGems(BigInteger value)
        {
            gems = value.ToString();
        }

        public void SetSpinBonusRate(int rate)
        {
            spinBonusRate = rate;
            Save();
        }

        /// <summary>
        /// time: epoch milliseconds as text, as GameExtensions.GetTimeStamp gives.
        /// </summary>
        public void SetSpinBonusEndTime(string time)
        {
            spinBonusEndTimeString = time;
            Save();
        }

        public void SetLastGiftTime(string time)
        {
            lastDailyGiftTimeString = time;
            Save();
        }
    }
}
