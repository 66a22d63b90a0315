/*
 * A clickable crew icon. SetData stores a CrewInfo and shows its sprite. A click, wired in Start
 * and cleared in OnDestroy, plays the click sound and opens the crew panel in equip mode for that
 * crew. Until SetData has supplied a crew, a click does nothing.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingCrewItemBase : MonoBehaviour
    {
        public Button button;

        public Image iconImage;

        private CrewInfo m_Info;

        void Start()
        {
            button.onClick.AddListener(OnClickBg);
        }

        void OnDestroy()
        {
            button.onClick.RemoveAllListeners();
        }

        private void OnClickBg()
        {
            if (m_Info != null)
            {
                AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
                UIMgr.S.OpenPanel(UIID.CrewPanel, (int)CrewUnlockType.EQUIP, m_Info);
            }
        }

        public void SetData(CrewInfo info, Sprite icon)
        {
            m_Info = info;
            iconImage.sprite = icon;
        }
    }
}
