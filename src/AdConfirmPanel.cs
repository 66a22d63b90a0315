using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class AdConfirmPanel : AbstractAnimPanel
    {
        [SerializeField] private Text m_TxtTitle;
        [SerializeField] private Text m_TxtDesc;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnCloseMask;
        [SerializeField] private Button m_BtnOk;
        [SerializeField] private Button m_BtnCancel;
        [SerializeField] private Toggle m_ToggleAlways;
        private bool m_Always;
        public Action adCallback;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TxtTitle.text = TDLanguageTable.Get("Watch_Ad_Title");
            m_TxtDesc.text = TDLanguageTable.Get("Watch_Ad_Des");
            m_BtnClose.onClick.AddListener(CloseSelf);
            m_BtnCloseMask.onClick.AddListener(CloseSelf);
            m_BtnCancel.onClick.AddListener(CloseSelf);
            m_BtnOk.onClick.AddListener(OnClickOk);
            m_ToggleAlways.onValueChanged.AddListener(OnToggleRecord);
        }
        
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if (args != null && args.Length > 0)
            {
                adCallback = args[0] as Action;
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnCloseMask.onClick.RemoveAllListeners();
            m_BtnCancel.onClick.RemoveAllListeners();
            m_BtnOk.onClick.RemoveAllListeners();
            m_ToggleAlways.onValueChanged.RemoveAllListeners();
        }

        private void CloseSelf()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            adCallback = null;
            CloseSelfPanel();
        }
        private void OnClickOk()
        {
#if UNITY_ANDROID || UNITY_EDITOR
            PlayerPrefs.SetInt("UpgradeNoAdPopUp3365123", m_Always ? 1 : 0);
#endif
            if (adCallback != null)
            {
                adCallback.Invoke();
                adCallback = null;
            }
            CloseSelf();
        }
        private void OnToggleRecord(bool isOn)
        {
            m_Always = isOn;
        }
    }
}
