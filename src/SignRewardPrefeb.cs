/*
 * One day's card in the sign-in popup. SetData stores the table row and draws the day label, the
 * colors, the rewards, and a mask set by whether the day falls before, at or after signAbleIndex.
 * Clicking signs in, disables the button, hides the owning panel and opens GetItemPanel with the
 * day's rewards.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class SignRewardPrefeb : MonoBehaviour
	{
		[SerializeField] private Image m_BgImage;
		[SerializeField] private Image m_BottomImage;
		[SerializeField] private Text m_DayText;
		[SerializeField] private Button m_GetButton;
		public Button BgButton
        {
            get { return m_GetButton; }
        }
		[SerializeField] private Image m_MaskImage;
		[SerializeField] private SpriteRenderer m_CatImage;
		[SerializeField] private Image[] m_RewardImage;
		[SerializeField] private Text[] m_RewardText;

		private TDSign m_Data;
		private ResLoader m_Loader;
		private AbstractAnimPanel m_Panel;

		private void Start()
		{
			m_GetButton.onClick.AddListener(OnClickGet);
		}

		private void OnClickGet()
		{
			// A card that never received data ignores clicks. Init must also have set m_Panel
			// before any click.
			if (m_Data == null)
			{
				return;
			}
			TSingleton<SignSystem>.S.weekSignState.Sign();
			m_GetButton.interactable = false;
			m_Panel.HideSelfWithAnim();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetItemPanel, m_Data.Rewards);
        }

        public void Init(SignPanel panel)
		{
			m_Panel = panel;
		}

        public void SetData(ResLoader loader, TDSign data)
		{
			m_Loader = loader;
			m_Data = data;
			UpdateUI();
		}

        private void UpdateUI()
		{
			if (m_Data == null)
			{
				return;
			}

            m_DayText.text = string.Format("Day{0}", m_Data.id);
			m_BgImage.color = m_Data.bgcolor.HexToColor();
			m_BottomImage.color = m_Data.bottomcolor.HexToColor();

			var rewards = m_Data.Rewards;
			// Loops over the image slots, so the row's Rewards needs at least that many entries,
			// and m_RewardText needs at least as many texts.
			for (int i = 0; i < m_RewardImage.Length; i++)
			{
				SignReward rw = rewards[i];
				m_RewardText[i].text = string.Format("x{0}", rw.rewardNum.ToString());
				m_RewardImage[i].sprite = m_Loader.FindSprite("GameSpritesData", rw.rewardIcon);
			}

			m_CatImage.gameObject.SetActive(m_Data.id - 1 < TSingleton<SignSystem>.S.weekSignState.signAbleIndex);
			// With signAbleIndex 2, Day1 and Day2 get the cat and a 0.7 dark mask, Day3 is clear,
			// and Day4 onward gets 0.3.
			if (m_Data.id - 1 == TSingleton<SignSystem>.S.weekSignState.signAbleIndex)
			{
				m_MaskImage.color = new Color(0, 0, 0, 0);
			}
			else if (m_Data.id - 1 < TSingleton<SignSystem>.S.weekSignState.signAbleIndex)
			{
				m_MaskImage.color = new Color(0, 0, 0, 0.7f);
			}
			else
			{
				m_MaskImage.color = new Color(0, 0, 0, 0.3f);
			}
		}
	}
}
