using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Buys shop products through the store; only a paid answer grants the product's gems and
    /// free spins and sends SDKEventID.OnPurchaseSuccess.
    /// </summary>
    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        private const string FREE_SPIN_KEY = "freespin368653";

        public void DoPurchase(TDPurchase data)
        {
            PurchaseModule.S.DoPurchase(data, (productId, paid) =>
            {
                if (paid)
                {
                    Grant(data);
                }
            });
        }

        private void Grant(TDPurchase data)
        {
            if (data.itemNum > 0)
            {
                PlayerInfoMgr.AddGems(data.itemNum);
            }
            if (data.freeSpin > 0)
            {
                PlayerPrefs.SetInt(FREE_SPIN_KEY, PlayerPrefs.GetInt(FREE_SPIN_KEY, 0) + data.freeSpin);
            }
            EventSystem.S.Send(SDKEventID.OnPurchaseSuccess, data.id);
        }
    }
}
