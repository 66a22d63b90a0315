/*
 * Legend box offer whose purchase entry changes daily. On a new day, IsNewDay picks a random id
 * from RandomHelper.Range(5, 8), stores it in player prefs and loads entry p{id}. On other days it
 * reloads the stored id, falling back to 5. UpdateUI shows the chosen entry's price and icon, and
 * a click passes the entry to the purchase manager.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class LegendBoxItem : BaseBonusItem
    {
        [SerializeField] private Button m_BuyBtn = null;
        [SerializeField] private Text m_PriceText = null;
        [SerializeField] private Image m_IconImage = null;

        private TDPurchase m_Data;
        private ResLoader m_Loader;

        public override void OnInit()
        {
            m_BuyBtn.onClick.AddListener(OnClickBuy);
            m_Loader = ResLoader.Allocate("LegendBox");
            UpdateUI();
        }

        public override void IsNewDay(bool isnewDay)
        {
            if (isnewDay)
            {
                RandomNewBox();
            }
            else
            {
                LoadBox();
            }
        }

        public override void BeforeDestroy()
        {
            m_BuyBtn.onClick.RemoveAllListeners();
        }

        void RandomNewBox()
        {
            int id = RandomHelper.Range(5, 8);
            m_Data = TDPurchaseTable.GetData(string.Format("p{0}", id));

            // Saving the id keeps the same offer for the rest of the day across restarts, because
            // LoadBox reads it back.
            PlayerPrefs.SetInt("lengendbox454", id);
        }

        void LoadBox()
        {
            int id = PlayerPrefs.GetInt("lengendbox454", 5);
            m_Data = TDPurchaseTable.GetData(string.Format("p{0}", id));
        }

        void UpdateUI()
        {
            m_PriceText.text = TSingleton<PurchaseModule>.S.GetPriceText(m_Data);
            m_IconImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", m_Data.itemIcon);
        }

        void OnClickBuy()
        {
            // Clicks do nothing until IsNewDay has chosen an entry.
            if (m_Data == null) return;
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Data);

        }
    }
}
