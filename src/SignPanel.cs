/*
 * Daily sign-in popup built from an array of reward slots. OnUIInit links each slot to this panel
 * and fills it from the sign table, which sets each slot's look. OnOpen then enables only the slot
 * whose index equals SignSystem's signAbleIndex.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SignPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_CloseBtn;
        [SerializeField] private SignRewardPrefeb[] m_Signs;
        private ResLoader m_Loader;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_CloseBtn.onClick.AddListener(OnClickClose);
            m_Loader = ResLoader.Allocate("SignPanel"); 
            for (int i = 0; i < m_Signs.Length; i++)
            {
                m_Signs[i].Init(this);
                // Slot i shows table row i + 1, so row ids start at 1. Init comes first because a
                // slot's claim hides the panel through it.
                m_Signs[i].SetData(m_Loader, TDSignTable.GetData(i + 1));
            }
        }
        protected override void OnOpen()
        {
            base.OnOpen();
            base.OpenDependPanel(EngineUI.MaskPanel);

            for (int i = 0; i < m_Signs.Length; i++)
            {
                // For example, signAbleIndex 2 leaves only the third slot clickable.
                m_Signs[i].BgButton.interactable = i == TSingleton<SignSystem>.S.weekSignState.signAbleIndex;
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            
        }
        
        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            
            m_CloseBtn.onClick.RemoveAllListeners();
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
        }

       
        #region UI事件

        private void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        #endregion
    }
}
