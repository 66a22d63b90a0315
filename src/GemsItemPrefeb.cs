/*
 * One gem purchase card. SetData stores a purchase entry and its position, then fills in the
 * price, localized title and item count; a click hands the entry to the purchase manager. This
 * card hooks its button in Unity's Start and unhooks it in OnDestroy, instead of relying on Init
 * and Destroy calls from a parent.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class GemsItemPrefeb : MonoBehaviour
    {
        [SerializeField] private Text m_TitleText = null;
        [SerializeField] private Text m_PriceText = null;
        [SerializeField] private Text m_NumText = null;
        [SerializeField] private Image m_Icon = null;
        [SerializeField] private Button m_BuyButton = null;
        private TDPurchase m_Data;
        private int m_Index;

        private void Start()
        {
            m_BuyButton.onClick.AddListener(OnClickBuy);
        }

        private void OnDestroy()
        {
            m_BuyButton.onClick.RemoveAllListeners();
        }

        void OnClickBuy()
        {
            if (m_Data == null) return;
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Data);
        }

        public void SetData(TDPurchase data, int index)
        {
            m_Data = data;
            m_Index = index;
            UpdateUI();
        }

        void UpdateUI()
        {
            // A missing table entry leaves the texts unchanged, and OnClickBuy ignores clicks for
            // the same case.
            if (m_Data == null) return;
            m_PriceText.text = TSingleton<PurchaseModule>.S.GetPriceText(m_Data);
            // The title key uses the 1-based position, so position 0 reads Gems_1.
            m_TitleText.text = TDLanguageTable.Get(string.Format("Gems_{0}", m_Index + 1));
            m_NumText.text = m_Data.itemNum.ToString();

            // The button is only switched on for the recommended state; any other state leaves its
            // active flag as it was.
            if (m_Data.GetPurchaseState() == PurchaseState.RECOMMAND)
            {
                m_BuyButton.gameObject.SetActive(true);
            }
        }
    }
}
