using System;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The daily sign-in: the week's state and the granting of a sign reward.
    /// </summary>
    public class SignSystem : TSingleton<SignSystem>
    {
        public const int GEM_REWARD_ID = 1;
        public const int COIN_REWARD_ID = 6;

        public WeekSignState weekSignState
        {
            get { return DataClassHandler<WeekSignState>.data; }
        }

        /// <summary>
        /// Ids 1 (gems) and 6 (coins) are paid at once; any other id is an equipment box (reward
        /// id n is box n - 1) whose pieces are drawn and shown in EquipBoxPanel.
        /// </summary>
        public void GrantReward(SignReward reward)
        {
            switch (reward.rewardId)
            {
                case GEM_REWARD_ID:
                    PlayerInfoMgr.AddGems(reward.rewardNum);
                    break;
                case COIN_REWARD_ID:
                    PlayerInfoMgr.AddCoins(reward.rewardNum);
                    break;
                default:
                    UIMgr.S.OpenPanel(UIID.EquipBoxPanel, GameData.data.equipData.GenRewardPiece(reward.rewardId - 1));
                    break;
            }
        }
    }

    /// <summary>
    /// Saved sign-in state: the week's day that can be signed next and the date last signed.
    /// </summary>
    [Serializable]
    public class WeekSignState
    {
        private const int WEEK_DAYS = 7;

        public int signAbleIndex;
        public string lastSignDate = string.Empty;

        public bool isSignAble
        {
            get { return lastSignDate != Today(); }
        }

        /// <summary>
        /// Signs today: the next day of the week becomes signable, wrapping after the seventh.
        /// </summary>
        public void Sign()
        {
            if (!isSignAble)
            {
                return;
            }
            lastSignDate = Today();
            signAbleIndex = (signAbleIndex + 1) % WEEK_DAYS;
            DataClassHandler<WeekSignState>.Save();
        }

        private static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }
    }
}
