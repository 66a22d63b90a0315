/*
 * AdsMgr returns a fresh AdInterface on each call; it keeps only the unit name, and every read of
 * isAdReady asks AdService again, so readiness is never cached.
 */
using AdNetwork;

namespace Ixberex
{
    /// <summary>
    /// A rewarded ad unit of the ad network.
    /// </summary>
    public class AdInterface
    {
        private readonly string m_Name;

        public AdInterface(string name)
        {
            m_Name = name;
        }

        public bool isAdReady
        {
            get { return AdService.IsRewardedReady(m_Name); }
        }
    }

    public class AdsMgr : TSingleton<AdsMgr>
    {
        public AdInterface GetAdInterface(string adName)
        {
            return new AdInterface(adName);
        }
    }
}
