/*
 * Displays one equipment slot. With no equipment it shows an empty placeholder; otherwise it shows
 * a colored background, a level label and an icon, and clicking the icon opens the equipment panel
 * for that item. SetData must supply a ResLoader before any non-null info is shown, because the
 * icon sprite is looked up through it.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingEquipPrefeb : MonoBehaviour
    {
        [SerializeField] private GameObject m_NoneRoot;
        [SerializeField] private GameObject m_HasRoot;
        [SerializeField] private Image m_ImgColorBg;
        [SerializeField] private Image m_ImgIcon;
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Button m_IconBtn;
        private EquipInfo m_Info;
        private ResLoader m_Loader;

        void Start()
        {
            m_IconBtn.onClick.AddListener(OnClickHead);
        }
        public void SetData(ResLoader loader, EquipInfo info)
        {
            m_Loader = loader;
            m_Info = info;
            UpdateUI(m_Info);
        }
        void UpdateUI(EquipInfo info)
        {
            if (info == null)
            {
                m_NoneRoot.SetActive(true);
                // m_HasRoot always takes the opposite of m_NoneRoot, so only one of the two roots
                // is visible at a time.
                m_HasRoot.SetActive(!m_NoneRoot.activeSelf);
                return;
            }
            m_NoneRoot.SetActive(false);
            m_ImgColorBg.color = info.Data().EquipColor;
            m_HasRoot.SetActive(!m_NoneRoot.activeSelf);
            // A level of 5, for example, shows "Lv.5".
            m_LevelText.text = string.Format("Lv.{0}",info.level.ToString());
            m_ImgIcon.sprite = m_Loader.FindSprite("EquipmentSpritesData",info.Data().equipIcon);
        }
        void OnClickHead()
        {
            // Clicks on an empty slot do nothing.
            if (m_Info == null)
                return;
            UIMgr.S.OpenPanel(UIID.EquipPanel,m_Info);
        }
    }
}
