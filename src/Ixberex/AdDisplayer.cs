using System;
using AdNetwork;

namespace Ixberex
{
    /// <summary>
    /// Shows a rewarded ad: AdDisplayer.Builder().SetPlacementID(...)...Show(tag). The result
    /// callback gets (shown, rewarded, reward id). Unless forced, an ad is refused within
    /// MIN_INTERVAL seconds of the last one.
    /// </summary>
    public class AdDisplayer
    {
        public const float MIN_INTERVAL = 30f;

        private Action<bool, bool, string> m_OnResult;
        private string m_PlacementID;
        private string m_RewardID;
        private bool m_ForceShow;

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

        public AdDisplayer SetForceShow(bool forceShow)
        {
            m_ForceShow = forceShow;
            return this;
        }

        public void Show(string tag)
        {
            if (!m_ForceShow && AdsMgr.S.timeSinceLastShow < MIN_INTERVAL)
            {
                Log.i(string.Format("AdDisplayer {0}: too soon after the last ad", tag));
                Report(false, false);
                return;
            }
            if (!AdService.IsRewardedReady(m_PlacementID))
            {
                Log.w(string.Format("AdDisplayer {0}: ad {1} not ready", tag, m_PlacementID));
                Report(false, false);
                return;
            }
            Log.i(string.Format("AdDisplayer {0}: show ad {1}", tag, m_PlacementID));
            AdService.ShowRewarded(m_PlacementID, (shown, watched) =>
            {
                if (shown)
                {
                    AdsMgr.S.OnAdShown();
                }
                Report(shown, shown && watched);
            });
        }

        private void Report(bool shown, bool rewarded)
        {
            if (m_OnResult != null)
            {
                m_OnResult(shown, rewarded, m_RewardID);
            }
        }
    }
}
