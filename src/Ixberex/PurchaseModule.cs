using System;
using System.Globalization;
using AppStore;

namespace Ixberex
{
    /// <summary>
    /// Store purchases of TDPurchase products through the store service.
    /// </summary>
    public class PurchaseModule : TSingleton<PurchaseModule>
    {
        /// <summary>
        /// The price as shown in the shop, such as "$0.99".
        /// </summary>
        public string GetPriceText(TDPurchase data)
        {
            return string.Format(CultureInfo.InvariantCulture, "${0:0.00}", data.price);
        }

        /// <summary>
        /// Buys the product; onResult gets the product id and whether it was paid.
        /// </summary>
        public void DoPurchase(TDPurchase data, Action<string, bool> onResult)
        {
            StoreService.Purchase(data.id, onResult);
        }
    }
}
