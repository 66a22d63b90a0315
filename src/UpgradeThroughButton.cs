/*
 * Breakthrough button for the boat and crew pages. Show stores the page state, swaps in the click
 * callback when one is given, and redraws. After that, coin, gem, core level and crew events
 * redraw it too, until Destroy unsubscribes. UpdateUI prices the next step for the page and
 * compares it with the matching balance. From that result it sets the lock, the button's
 * interactability, the text colour and the background sprite.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Ixberex;


namespace SydaTia.Game
{
	public class UpgradeThroughButton : MonoBehaviour 
	{
		[SerializeField]
		private Button m_Button;
		[SerializeField]
		private Image m_BgImage;
		[SerializeField]
		private Text m_DescText;
		[SerializeField]
		private Text m_PriceText;
		[SerializeField]
		private Image m_lockImage;
		[SerializeField]
		private Image m_UnlockImage;
		[SerializeField]
		private Image m_GemImage;
		[SerializeField]
		private Text[] m_GreyText;

		BigInteger m_Price;
		UpgradePanel.UpgradeState m_State;

		AbstractPanel m_Panel;

		public void Init(AbstractPanel panel)
		{
			m_Panel = panel;
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnCoinsAdd, UpdateUI);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnGemAdd, UpdateUI);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnCoreLvlAdd, UpdateUI);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnGetCrew, UpdateUI);
		}

		public void Destroy()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnCoinsAdd, UpdateUI);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnGemAdd, UpdateUI);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnCoreLvlAdd, UpdateUI);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnGetCrew, UpdateUI);
		}

		public void Show(UpgradePanel.UpgradeState state, UnityEngine.Events.UnityAction callback)
		{
			m_State = state;
			if (callback != null)
			{
				m_Button.onClick.RemoveAllListeners ();
				m_Button.onClick.AddListener(callback);
			}
			UpdateUI (0);
		}

		void UpdateUI(int key, params object[] param)
		{
			// Maxed means there is no further step: the carrier table has no row after the next
			// level, or every crew in the table is owned.
			bool maxed = false;
			var balance = new BigInteger();
			if (m_State == UpgradePanel.UpgradeState.Boat)
			{
				if (DataClassHandler<GameData>.data.coreData.coreLvl +1 < TDCarrierTable.count)
				{
					// Same price that UpgradePanel charges: row coreLvl + 2, reduced by skill
					// 1036's percentage, e.g. 1000 with a value of 20 shows 800.
					m_Price = new BigInteger(TDCarrierTable.GetData(
						DataClassHandler<GameData>.data.coreData.coreLvl +1 +1).unlock);
					float priceFactor = (100f - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1036).ToString()))/100;
					m_Price = m_Price * (int)(priceFactor*100) / 100;
				}else
				{
					m_Price = 0;
					maxed = true;
				}
				balance = DataClassHandler<GameData>.data.GetCoins();
				m_DescText.text = "Upgrade Boat";
				SetPriceSize(false);
				m_PriceText.text = BigIntToShortHelper.BigToShortString(m_Price, BigIntToShortHelper.ShortType.ShortLine, "\n");
			}
			else if(m_State == UpgradePanel.UpgradeState.Crew)
			{
				// When this page is maxed, balance stays 0 and the description and price layout
				// keep what they last showed.
				if (TSingleton<CrewMgr>.S.GetOwnCrews().Count < TDCrewTable.count)
				{
                    m_Price = TSingleton<CrewMgr>.S.GetCrewHireCost();
                    // On this page balance holds gems, so the affordability checks below compare
                    // gems to the hire cost.
                    balance = DataClassHandler<GameData>.data.GetGems();
					m_DescText.text = "UNLOCK\nRandom Crew";
					SetPriceSize(true);
				}else
				{
					m_Price = 0;
					maxed = true;
				}
				m_PriceText.text = m_Price.ToString();
			}

			m_PriceText.gameObject.SetActive(!maxed);
			// Locked when maxed or unaffordable; the unlock image is always its opposite and
			// decides whether the button can be clicked, e.g. 500 coins against a price of 800
			// locks it.
			m_lockImage.gameObject.SetActive(maxed || balance < m_Price);
			m_UnlockImage.gameObject.SetActive(!m_lockImage.gameObject.activeSelf);
			m_Button.interactable = m_UnlockImage.gameObject.activeSelf;
			for (int i = 0; i < m_GreyText.Length; i++)
			{
				// When maxed, the price is 0, so the text stays white while the button is locked.
				m_GreyText[i].color = balance < m_Price ? new Color(0.568f, 0.568f, 0.568f, 1.0f) : Color.white;
			}

			if (m_State == UpgradePanel.UpgradeState.Boat)
			{
				// The sprite pair follows interactability, so it changes along with the lock.
				string spriteName = m_Button.interactable ? "ui-RightSidebar-BOAT-open" :"ui-RightSidebar-BOAT-close";
				m_BgImage.sprite = m_Panel.FindSprite(spriteName);
			}else if(m_State == UpgradePanel.UpgradeState.Crew)
			{
				string spriteName = m_Button.interactable ? "ui-UPground-unlock_random_open" :"ui-UPground-unlock_random_close";
				m_BgImage.sprite = m_Panel.FindSprite(spriteName);
			}
		}

		void SetPriceSize(bool withGem)
		{
			m_GemImage.gameObject.SetActive(withGem);
			var rect = m_PriceText.GetComponent<RectTransform>();
			// With the gem icon, the price text is 65 wide at x -71 and right-aligned; without it,
			// the text is 97 wide at x -55 and centred.
			rect.sizeDelta = new Vector2(withGem? 65:97, rect.sizeDelta.y);
			rect.anchoredPosition = new Vector2(withGem? -71:-55, rect.anchoredPosition.y);
			m_PriceText.alignment = withGem? TextAnchor.MiddleRight: TextAnchor.MiddleCenter;
		}
	}
}
