using System.Collections.Generic;
using AdNetwork;
using UnityEngine;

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

        public string name
        {
            get { return m_Name; }
        }

        public bool isAdReady
        {
            get { return AdService.IsRewardedReady(m_Name); }
        }
    }

    public class AdsMgr : TSingleton<AdsMgr>
    {
        private readonly Dictionary<string, AdInterface> m_Interfaces = new Dictionary<string, AdInterface>();
        private float m_LastShowTime = float.MinValue;

        public AdInterface GetAdInterface(string adName)
        {
            AdInterface ad;
            if (!m_Interfaces.TryGetValue(adName, out ad))
            {
                ad = new AdInterface(adName);
                m_Interfaces.Add(adName, ad);
            }
            return ad;
        }

        /// <summary>
        /// Seconds since the last ad was shown.
        /// </summary>
        internal float timeSinceLastShow
        {
            get { return Time.time - m_LastShowTime; }
        }

        internal void OnAdShown()
        {
            m_LastShowTime = Time.time;
        }
    }
}
