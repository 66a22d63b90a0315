using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved catches: every species caught, the new species whose star is not yet claimed,
    /// the exp of this voyage (totalFishExp) and the exp kept from earlier voyages (enableFishExp).
    /// </summary>
    [Serializable]
    public class FishData
    {
        public int enableFishExp;
        public int totalFishExp;
        public List<int> caughtFishIds = new List<int>();
        public List<int> unClaimFishIds = new List<int>();
        public List<int> claimedFishIds = new List<int>();

        /// <summary>
        /// Records a catch: its exp (rounded to a whole number) is added, and a species caught
        /// for the first time waits for its star to be claimed. Returns true for a new species.
        /// </summary>
        public bool AddCatch(TDFish fish)
        {
            totalFishExp += (int)Math.Round(fish.fishExp);
            bool isNew = !caughtFishIds.Contains(fish.id);
            if (isNew)
            {
                caughtFishIds.Add(fish.id);
                unClaimFishIds.Add(fish.id);
            }
            GameData.Save();
            return isNew;
        }

        public bool IsCaught(int id)
        {
            return caughtFishIds.Contains(id);
        }

        public List<int> GetUnClaimFishIds()
        {
            return unClaimFishIds;
        }

        public void ClaimFishId(int id)
        {
            if (!unClaimFishIds.Remove(id))
            {
                return;
            }
            claimedFishIds.Add(id);
            GameData.Save();
        }

        /// <summary>
        /// The stars of every species whose star has been claimed.
        /// </summary>
        public int CalcTotalStar()
        {
            int stars = 0;
            for (int i = 0; i < claimedFishIds.Count; i++)
            {
                stars += TDFishTable.GetData(claimedFishIds[i]).fishStar;
            }
            return stars;
        }
    }
}
