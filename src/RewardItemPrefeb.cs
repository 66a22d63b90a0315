/*
 * Pooled tile that shows one sign-in reward: its amount as text, and its icon from the
 * "GameSpritesData" atlas, resized to the sprite's native size.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RewardItemPrefeb : MonoBehaviour
    {
        [SerializeField]
        private Image m_IconImage;
        [SerializeField]
        private Text m_NumText;

        SignReward m_Reward;

        ResLoader m_Loader;

        /// <summary>
        /// Fills only the references left unassigned in the inspector, using the first child Image
        /// and Text.
        /// </summary>
        void Start()
        {
            if (m_IconImage== null)
            {
                m_IconImage = GetComponentInChildren<Image>();
            }
            if (m_NumText == null)
            {
                m_NumText = GetComponentInChildren<Text>();
            }

        }

        public void SetData(ResLoader loader,SignReward reward)
        {
            m_Loader = loader;
            m_Reward = reward;
            m_NumText.text = m_Reward.rewardNum.ToString();
            m_IconImage.sprite = m_Loader.FindSprite("GameSpritesData", m_Reward.rewardIcon);
            m_IconImage.SetNativeSize();
        }
    }
}
