/*
 * Special gem offer that rotates daily like the legend box. A new day picks a random id from
 * RandomHelper.Range(8, 11) and stores it in player prefs; other days reload the stored id, with 9
 * as the fallback. The chosen purchase entry's gem count and price are shown, and the entry is
 * bought through the purchase manager.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class SpecialOfferItem : BaseBonusItem
    {
        [SerializeField] private Button m_BuyBtn = null;
        [SerializeField] private Text m_PriceText = null;
        [SerializeField] private Text m_GemText = null;

        private TDPurchase m_Data;

        public override void OnInit()
        {
            m_BuyBtn.onClick.AddListener(OnClickBuy);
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
            int id = RandomHelper.Range(8, 11);
            m_Data = TDPurchaseTable.GetData(string.Format("p{0}", id));
            // Persisted so that LoadBox returns the same offer on later calls that are not a new
            // day.
            PlayerPrefs.SetInt("specialoffer368653", id);
        }

        void LoadBox()
        {
            int id = PlayerPrefs.GetInt("specialoffer368653", 9);
            m_Data = TDPurchaseTable.GetData(string.Format("p{0}", id));
        }

        void UpdateUI()
        {
            // With no entry chosen yet, the texts are left unchanged.
            if (m_Data == null) return;
            m_GemText.text = string.Format("+{0}", m_Data.itemNum);
            m_PriceText.text = TSingleton<PurchaseModule>.S.GetPriceText(m_Data);
        }

        void OnClickBuy()
        {
            if (m_Data == null) return;
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Data);
        }
    }
}
