// Stand-in for the ad network's rewarded ads: an ad is always ready and is watched to the end, unless
// a test said otherwise.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class AdService
    {
        private static bool s_Ready = true;
        private static bool s_WatchToEnd = true;

        static AdService()
        {
            EngineLoop.onReset += () =>
            {
                s_Ready = true;
                s_WatchToEnd = true;
            };
        }

        public static bool IsRewardedReady(string placement)
        {
            return s_Ready;
        }

        /// <summary>
        /// Calls onResult(shown, watchedToEnd) before returning: (false, false) when no ad is ready.
        /// </summary>
        public static void ShowRewarded(string placement, Action<bool, bool> onResult)
        {
            onResult(s_Ready, s_Ready && s_WatchToEnd);
        }

        /// <summary>
        /// For tests only: whether an ad is ready and whether it is watched to the end once shown.
        /// EngineLoop.Reset sets both back to true.
        /// </summary>
        public static void SetForTest(bool ready, bool watchToEnd)
        {
            s_Ready = ready;
            s_WatchToEnd = watchToEnd;
        }
    }
}
