/*
 * One equipment box card: it shows the price of the table row passed to SetData. On click it
 * charges that many gems, opens the equip box panel with reward pieces generated for the row's id,
 * and logs an analytics event.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class BoxItemPrefeb : MonoBehaviour
    {
        [SerializeField] private Text m_PriceText = null; 
        [SerializeField] private Button m_BuyButton = null;
        /// <summary>
        /// Set by SetData and read by UpdateUI and OnClickBuy with no null check, so SetData must
        /// be called first.
        /// </summary>
        private TDEquipBox m_Data;

        public void Init()
        {
            m_BuyButton.onClick.AddListener(OnClickBuy);
        }

        public void Destroy()
        {
            m_BuyButton.onClick.RemoveAllListeners();
        }

        public void SetData(TDEquipBox data)
        {
            m_Data = data;
            UpdateUI();
        }

        void UpdateUI()
        {
            m_PriceText.text = m_Data.price.ToString();
        }

        void OnClickBuy()
        {
            // If AddGems refuses the negated price, no panel opens and no event is logged.
            if (PlayerInfoMgr.AddGems(-m_Data.price))
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.EquipBoxPanel, DataClassHandler<GameData>.data.equipData.GenRewardPiece(m_Data.id), 1);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", string.Format("BuyBox_{0}", m_Data.id));
            }
        }
    }
}
