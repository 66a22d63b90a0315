/*
 * One boost card in the boosts panel. It shows a localized title and description chosen by its
 * 1-based slot number, charges a fixed gem price on click, and then applies that slot's effect
 * through the fish, player and skill managers. Init must run before the button responds, and
 * Destroy removes the listener. SetData must run before any click, because both the price and the
 * slot come from it.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BoostItemPrefeb : MonoBehaviour
    {
        [SerializeField] private Text m_TitleText = null;
        [SerializeField] private Text m_DescText = null;
        [SerializeField] private Text m_PriceText = null;
        [SerializeField] private Button m_BoostButton = null;

        private int m_Price;
        private int m_Index;

        public void Init()
        {
            m_BoostButton.onClick.AddListener(OnClickBoost);
        }

        public void Destroy()
        {
            m_BoostButton.onClick.RemoveAllListeners();
        }

        public void SetData(int index)
        {
            // The slot is 1-based: array position 0 becomes 1. The language keys therefore read
            // Boosts_1, Boosts_2 and so on, and the switch in OnClickBoost matches cases 1 to 3.
            m_Index = index + 1;
            m_Price = 5;
            UpdateUI();
        }

        private void UpdateUI()
        {
            m_PriceText.text = m_Price.ToString();
            m_TitleText.text = TDLanguageTable.Get(string.Format("Boosts_{0}", m_Index));
            m_DescText.text = TDLanguageTable.Get(string.Format("Boosts_{0}", m_Index) + "_Des");
        }

        void OnClickBoost()
        {
            // Slot 3 is refused while a boss is active, and this check happens before any gems are
            // taken.
            if (m_Index == 3 && TMonoSingleton<FishMgr>.S.IsBossing)
            {

                Log.w("Boss Is Showing");
                return;
            }
            // Calling AddGems with the negated price is the purchase check: the effects and the
            // analytics event run only when it returns true.
            if (PlayerInfoMgr.AddGems(-m_Price))
            {
                switch (m_Index)
                {
                    case 1:
                        TMonoSingleton<FishMgr>.S.EnterGoldenTime();
                        break;
                    case 2:
                        var fishVal = TDFishTable.GetData(TMonoSingleton<FishMgr>.S.GetMostValuableFishId()).FishVal;
                        // Worked numbers: a skill value of 0 gives 20 * 100 = 2000, so the next
                        // line multiplies the fish value by 22 * 2000 = 44000, and a fish worth 10
                        // pays 440000 coins.
                        var GoldenMultiplyRate = 20 * (100 + int.Parse(TSingleton<SkillMgr>.S.GetValueById(1004).ToString()));
                        fishVal *= 22 * GoldenMultiplyRate;
                        PlayerInfoMgr.AddCoins(fishVal);
                        TSingleton<FloatMessage>.S.ShowMsg("+" + BigIntToShortHelper.BigToShortString(fishVal, BigIntToShortHelper.ShortType.ShortLine));
                        break;
                    case 3:
                        TMonoSingleton<FishMgr>.S.BossFishCreater.Alloe();
                        break;
                    default:
                        break;
                }
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", string.Format("BoostItem_{0}", m_Index));
            }
        }

    }
}
