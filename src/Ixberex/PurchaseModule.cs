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
            if (data == null)
            {
                return string.Empty;
            }
            return string.Format(CultureInfo.InvariantCulture, "${0:0.00}", data.price);
        }

        /// <summary>
        /// Buys the product; onResult gets the product id and whether it was paid.
        /// </summary>
        public void DoPurchase(TDPurchase data, Action<string, bool> onResult)
        {
            if (data == null)
            {
                Log.w("PurchaseModule: no product to buy");
                if (onResult != null)
                {
                    onResult(null, false);
                }
                return;
            }
            Log.i("PurchaseModule: buy " + data.id);
            StoreService.Purchase(data.id, (productId, paid) =>
            {
                Log.i(string.Format("PurchaseModule: {0} {1}", productId, paid ? "paid" : "not paid"));
                if (onResult != null)
                {
                    onResult(productId, paid);
                }
            });
        }
    }
}
