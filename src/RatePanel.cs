/*
 * Rating prompt with OK, Cancel and a row of star toggles. Picking a star lights it and all stars
 * before it, logs the index, opens the store rating page if it is the fifth star, and hides the
 * panel. OK opens the page too, and Cancel just hides. However the panel closes, it records
 * "HasRate" as 1 once the hide completes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RatePanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_OKButton;
        [SerializeField] private Button m_CancelButton;
        [SerializeField] private Toggle[] m_StarToggles;
        private ResLoader m_Loader;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_OKButton.onClick.AddListener(OnClickOKButton);
            m_CancelButton.onClick.AddListener(OnClickCancelButton);
            m_Loader = ResLoader.Allocate("RatePanel");
            for (var i = 0; i < m_StarToggles.Length; i++)
            {
                // Copies the loop variable so each listener keeps its own index; a closure over i
                // would see the value left after the loop ends.
                var index = i;
                m_StarToggles[i].onValueChanged.AddListener((isSelect =>
                {
                    // Deselecting a toggle does nothing; only turning one on counts.
                    if (isSelect)
                    {
                        ShowStar(index);
                    }
                }));
            }
        }
        protected override void OnOpen()
        {
            base.OnOpen();
            base.OpenDependPanel(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
            PlayerPrefs.SetInt("HasRate", 1);
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
        private void OnClickOKButton()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            TSingleton<SocialMgr>.S.OpenMarketRatePage();
            HideSelfWithAnim();
        }

        private void OnClickCancelButton()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }
        private void ShowStar(int index)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("RateStar", index.ToString());
            // For example, choosing the third toggle (index 2) lights toggles 0 to 2.
            // SetIsOnWithoutNotify keeps these changes from firing the listeners and re-entering
            // ShowStar.
            for (int i = 0; i <= index; i++)
            {
                m_StarToggles[i].SetIsOnWithoutNotify(true);
                m_StarToggles[i].GetComponent<Image>().sprite = m_Loader.FindSprite("SideSpritesData", "ui-RightSidebar-7-mition");
            }
            if (index == 4)
            {
                Log.i("OpenMarketRatePage");
                TSingleton<SocialMgr>.S.OpenMarketRatePage();
            }
            HideSelfWithAnim();
        }
    }
}
