/*
 * Opens the game's store rating page by handing a market link to the platform's URL opener.
 */
using UnityEngine;

namespace Ixberex
{
    public class SocialMgr : TSingleton<SocialMgr>
    {
        private const string MARKET_URL = "market://details?id=com.sydatia.fishing";

        public void OpenMarketRatePage()
        {
            Application.OpenURL(MARKET_URL);
        }
    }
}
