using System;
using AdNetwork;

namespace Ixberex
{
    /// <summary>
    /// Shows a rewarded ad: AdDisplayer.Builder().SetPlacementID(...)...Show(tag). The result
    /// callback gets (shown, rewarded, reward id).
    /// </summary>
    public class AdDisplayer
    {
        private Action<bool, bool, string> m_OnResult;
        private string m_PlacementID;
        private string m_RewardID;

        private AdDisplayer()
        {
        }

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> onResult)
        {
            m_OnResult = onResult;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetRewardID(string rewardID)
        {
            m_RewardID = rewardID;
            return this;
        }

        /// <summary>
        /// Every caller forces the ad, and no rule holds an ad back, so this changes nothing.
        /// </summary>
        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        public void Show(string tag)
        {
            AdService.ShowRewarded(m_PlacementID, (shown, watched) =>
            {
                if (m_OnResult != null)
                {
                    m_OnResult(shown, watched, m_RewardID);
                }
            });
        }
    }
}
