using UnityEngine;

namespace Ixberex
{
    public class SocialMgr : TSingleton<SocialMgr>
    {
#if UNITY_ANDROID
        private const string MARKET_URL = "market://details?id=";
#else
        private const string MARKET_URL = "itms-apps://itunes.apple.com/app/";
#endif
        private const string APP_ID = "com.sydatia.fishing";

        public void OpenMarketRatePage()
        {
            Application.OpenURL(MARKET_URL + APP_ID);
        }
    }
}
