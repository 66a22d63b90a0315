/*
 * Settings popup. OnUIInit wires the close, quality, sound and extra buttons and the name field.
 * Each OnOpen shows the mask and refreshes the sound label, the quality label and the stored name.
 * After its hide animation, the panel closes the mask and itself. The quality label and the name
 * come from PlayerPrefs, while the sound label follows AudioMgr's music flag.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SettingPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnCloseMask;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnQuality;
        [SerializeField] private Button m_BtnMusic;
        [SerializeField] private Button m_BtnCheat;
        [SerializeField] private InputField m_NameInput;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            
            m_BtnCloseMask.onClick.AddListener(OnClickClose);
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnQuality.onClick.AddListener(OnClickQuality);
            m_BtnMusic.onClick.AddListener(OnClickMusic);
            // onEndEdit fires when editing ends, so the name is saved once per edit, not on every
            // keystroke.
            m_NameInput.onEndEdit.AddListener(OnNameEdit);

            m_BtnCheat.onClick.AddListener(OnClickCheat);
        }
        
        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel(EngineUI.MaskPanel);
            UpdateMusic();
            UpdateQuality();
            UpdateName();
        }
        
        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            
            m_BtnCloseMask.onClick.RemoveAllListeners();
            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnQuality.onClick.RemoveAllListeners();
            m_BtnCheat.onClick.RemoveAllListeners();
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
        private void OnClickQuality()
        {
            TMonoSingleton<EffectControl>.S.SwitchQuality();
            // The label is reread from PlayerPrefs after SwitchQuality; a missing key counts as 1,
            // which shows as HIGH.
            UpdateQuality();
        }
        private void OnClickMusic()
        {
            // Each flag is flipped on its own, so if music and sound ever differ they stay
            // different. The label shows only the music flag.
            TMonoSingleton<AudioMgr>.S.isMusicEnable = !TMonoSingleton<AudioMgr>.S.isMusicEnable;
            TMonoSingleton<AudioMgr>.S.isSoundEnable = !TMonoSingleton<AudioMgr>.S.isSoundEnable;
            UpdateMusic();
        }
        private void OnClickCheat()
        {
            // Adds fixed amounts of coins and gems on each press.
            PlayerInfoMgr.AddCoins(175850);
            PlayerInfoMgr.AddGems(72);
        }
        private void UpdateMusic()
        {
            m_BtnMusic.GetComponentInChildren<Text>().text = TMonoSingleton<AudioMgr>.S.isMusicEnable ? "SOUND:ON" : "SOUND:OFF";
        }
        private void UpdateQuality()
        {
            m_BtnQuality.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Quailty123123", 1) == 1 ? "QUALITY:HIGH" : "QUALITY:LOW";
        }
        private void UpdateName()
        {
            // Without a stored name, the field shows the default text.
            m_NameInput.text = PlayerPrefs.GetString("username12435", "UserName");
        }
        private void OnNameEdit(string value)
        {
            // Saving and then reloading keeps the field equal to the stored string.
            PlayerPrefs.SetString("username12435", value);
            UpdateName();
        }
        #endregion

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
