/*
 * Shows one map level on the compass as unlocked or locked, comparing its map id with the player's
 * current level. SetData stores the panel and row and redraws at once; the panel is later used to
 * look up the icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CompassLevelPrefeb : MonoBehaviour
    {
        [SerializeField] private Image m_IconImage;
        [SerializeField] private Image m_BgImage;
        [SerializeField] private GameObject m_LockedGo;

        private TDMap m_Data;
        private Ixberex.AbstractPanel m_Panel;

        /// <summary>
        /// Clearing the row makes any later UpdateUI call return early.
        /// </summary>
        private void OnDestroy()
        {
            m_Data = null;
        }

        public void SetData(Ixberex.AbstractPanel panel, TDMap data)
        {
            m_Panel = panel;
            m_Data = data;
            UpdateUI();
        }

        public void UpdateUI()
        {
            // UpdateUI does nothing until SetData has supplied a row.
            if (m_Data == null)
                return;

            //解锁
            if (m_Data.id <= GameData.data.nowLevel)
            {
                m_LockedGo.gameObject.SetActive(false);
                m_IconImage.gameObject.SetActive(true);
                m_IconImage.sprite = m_Panel.FindSprite(m_Data.mapIcon);
                gameObject.transform.localScale = Vector3.one;
                // Color channels are byte values divided by 255 to fit Unity's 0 to 1 range.
                m_BgImage.color = new Color(11f / 255, 114f / 255, 175f / 255);
            }
            else
            {
                m_IconImage.gameObject.SetActive(false);
                m_LockedGo.gameObject.SetActive(true);
                // A locked map is drawn at 80% size with its icon hidden, for example a width of
                // 100 shows as 80.
                gameObject.transform.localScale = Vector3.one * 0.8f;
                m_BgImage.color = new Color(0.462f, 0.462f, 0.462f);
            }
        }
    }
}
