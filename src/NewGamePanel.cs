/*
 * Popup that shows star and exp figures and confirms starting a new game. OnUIInit wires the
 * buttons once. OnOpen shows the mask panel, subscribes CalcExp to exp gains and draws. Hiding
 * unsubscribes and closes the mask as soon as the hide begins, and the panel closes itself only
 * when the hide animation completes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class NewGamePanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_MaskCloseButton;
        [SerializeField] private Button m_CloseButton;
        [SerializeField] private Button m_NewGameButton;
        [SerializeField] private Text m_TxtStars;
        [SerializeField] private Text m_TxtNowExp;
        [SerializeField] private Text m_TxtBonus;
        [SerializeField] private Text m_TxtTotalAdding;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            
            m_MaskCloseButton.onClick.AddListener(OnClickClose);
            m_CloseButton.onClick.AddListener(OnClickClose);
            m_NewGameButton.onClick.AddListener(OnClickNewGame);
        }
        
        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel(EngineUI.MaskPanel);
            TSingleton<EventSystem>.S.Register(EventID.OnGainExp, CalcExp);
            CalcExp(0);
        }
        
        private void CalcExp(int key, params object[] param)
        {
            // The star count times enableFishExp gives the percent in m_TxtBonus; for example, 8
            // stars × 3 gives "24%".
            m_TxtStars.text = DataClassHandler<GameData>.data.fishData.CalcTotalStar().ToString();
            m_TxtNowExp.text = DataClassHandler<GameData>.data.fishData.enableFishExp.ToString();
            m_TxtTotalAdding.text = DataClassHandler<GameData>.data.fishData.totalFishExp.ToString();
            m_TxtBonus.text = string.Format("{0}%", DataClassHandler<GameData>.data.fishData.CalcTotalStar() * DataClassHandler<GameData>.data.fishData.enableFishExp);
        }
        
        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            
            m_MaskCloseButton.onClick.RemoveAllListeners();
            m_CloseButton.onClick.RemoveAllListeners();
            m_NewGameButton.onClick.RemoveAllListeners();
        }  

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();
            // Unsubscribing at the start of the hide stops exp events from redrawing while the
            // panel animates out.
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGainExp, CalcExp);
            CloseDependPanel(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
        
        #region UI事件

        private void OnClickClose()
        {
            HideSelfWithAnim();
        }
        private void OnClickNewGame()
        {
            // The level is logged before NewGame runs, so analytics records the level being left.
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("NewGame", DataClassHandler<GameData>.data.nowLevel.ToString());
            HideSelfWithAnim();
            TMonoSingleton<GameplayMgr>.S.NewGame();
        }
        #endregion

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key hides the panel the same way the close buttons do.
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
