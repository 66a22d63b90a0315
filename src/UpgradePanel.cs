/*
 * Upgrade screen with three tabs, Boat, Crew and Items, over two content groups: the scroll group
 * for boat and crew upgrades and the equip group for items. Each tab button is tied to a state by
 * its position, with toggle 0 as Boat. It is tied to a handler by its GameObject name, which is
 * found by reflection, so the toggle objects must be named ToggleBoat, ToggleCrew and ToggleItems
 * in that order. ShowPage runs the named handler, which switches the groups and sets
 * m_UpgradingState, then restyles every tab. The breakthrough actions spend coins to raise the
 * core level or gems to hire a random crew.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class UpgradePanel : AbstractAnimPanel
    {
        #region UI引用 需要自己手动拖组件并且为这些字段赋值
        [SerializeField]
        private Button m_BtnCloseMask;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private UpgradeScrollGroup m_GroupScroll;
        [SerializeField]
        private UpgradeEquipGroup m_GroupEquip;
        [SerializeField]
        private Image m_ToggleBar;

        public enum UpgradeState
        {
            None, Boat, Crew, Items
        }
        /// <summary>
        /// Starts as None so the first ShowPage call is not skipped by its same-state check.
        /// </summary>
        UpgradeState m_UpgradingState;

        List<System.Reflection.MethodInfo> m_ToggleInfos;

        [SerializeField]
        private ToggleButton[] m_Toggles;
        [SerializeField]
        private Color[] m_ToggleFontColor;
        #endregion

        protected override void OnUIInit()
        {
            base.OnUIInit();
            var loader = ResLoader.Allocate("UpgradePanel");
            m_GroupScroll.Init(this, loader);
            m_GroupEquip.Init(this);
            m_BtnClose.onClick.AddListener(CloseSelf);
            m_BtnCloseMask.onClick.AddListener(CloseSelf);

            m_UpgradingState = UpgradeState.None;

            AllocateToggles();
			ShowPage (UpgradeState.Boat);
        }

        void AllocateToggles()
        {
            m_ToggleInfos = new List<System.Reflection.MethodInfo>();
            for (int i = 0; i < m_Toggles.Length; i++)
            {
                var script = m_Toggles[i].gameObject.GetComponent<ToggleButton>();
                var method = this.GetType().GetMethod(m_Toggles[i].name);
                if (script != null)
                {
                    if (method != null)
                    {
                        m_ToggleInfos.Add(method);
                        // None is 0 in the enum, so toggle index i maps to state i + 1; each
                        // iteration captures its own state in the listener.
                        UpgradeState state = (UpgradeState)(i + 1);
                        m_Toggles[i].ToggleBtn.onClick.AddListener(()=> {
                            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
                            ShowPage(state);
                        });
                    }
                }
            }
        }

        void ShowPage(UpgradeState type)
        {
            if (type == m_UpgradingState)
                return;
            // The toggle index is the state minus one; the invoked handler updates
            // m_UpgradingState before the loop below reads it.
            var method = this.GetType().GetMethod(m_Toggles[(int)type - 1].name);
            method.Invoke(this, null);

            for (int i = m_Toggles.Length - 1; i >= 0; i--)
            {
				UpgradeState state = (UpgradeState)(i + 1);
				m_Toggles[i].SetSelect(this, state == m_UpgradingState, m_ToggleFontColor[i]);
			}
			// Brings the chosen tab to the front of its siblings and tints the bar with that tab's
			// background colour.
			m_Toggles [(int)type - 1].gameObject.transform.SetAsLastSibling ();
            m_ToggleBar.color = m_Toggles[(int)type - 1].GetBgColor();
        }

		

        protected override void OnOpen()
        {
            base.OnOpen();
        }
		protected override void OnPanelOpen (params object[] args)
		{
           
            base.OnPanelOpen ();
			// The caller must pass the state to open as the first argument.
			ShowPage ((UpgradeState)args[0]);
		}

		protected override void OnClose() 
		{
			base.OnClose();
		}

		protected override void BeforDestroy() 
		{
			base.BeforDestroy();

			for (int i = 0; i < m_Toggles.Length; i++)
			{
				m_Toggles[i].ToggleBtn.onClick.RemoveAllListeners();
			}
			m_Toggles = null;

			m_ToggleInfos.Clear();

			m_BtnClose.onClick.RemoveAllListeners();
			m_BtnCloseMask.onClick.RemoveAllListeners();

			m_GroupScroll.Destroy();
			m_GroupEquip.Destroy();
		}

		void CloseSelf()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
		}

		protected override void OnPanelHideComplete() 
		{
			base.OnPanelHideComplete();
            CloseSelfPanel();
		}

		public void ToggleBoat()
		{
			if (m_UpgradingState == UpgradeState.Boat)
				return;
			m_UpgradingState = UpgradeState.Boat;
			m_GroupScroll.gameObject.SetActive(true);
			m_GroupEquip.gameObject.SetActive(false);
			m_GroupScroll.Show(m_UpgradingState, OnClickCoreBreakthrough);
		}

		public void ToggleCrew()
		{
			if (m_UpgradingState == UpgradeState.Crew)
				return;
			m_UpgradingState = UpgradeState.Crew;
			m_GroupScroll.gameObject.SetActive(true);
			m_GroupEquip.gameObject.SetActive(false);
			m_GroupScroll.Show(m_UpgradingState, OnClickCrewBreakthrough);
		}

		public void ToggleItems()
		{
			if (m_UpgradingState == UpgradeState.Items)
				return;
			m_UpgradingState = UpgradeState.Items;
			m_GroupScroll.gameObject.SetActive(false);
			m_GroupEquip.gameObject.SetActive(true);
		}

		void OnClickCoreBreakthrough()
		{
			// A breakthrough is possible while the row after the next level exists: with 10
			// carrier rows and coreLvl 3, 4 < 10 holds and the price comes from row 5.
			if (DataClassHandler<GameData>.data.coreData.coreLvl + 1 < TDCarrierTable.count)
			{
				TSingleton<EventSystem>.S.Send(EventID.ShowLevelUpEft);
				BigInteger price = new BigInteger(TDCarrierTable.GetData(DataClassHandler<GameData>.data.coreData.coreLvl+1 +1).unlock);
				// Skill 1036's discount, as UpgradeThroughButton shows it.
				float priceFactor = (100f - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1036).ToString()))/100;
				// Worked example: an unlock value of 1000 and a skill value of 20 give a factor of
				// 0.8, so price = 1000 * 80 / 100 = 800, computed in BigInteger after the factor
				// is truncated to a whole percent.
				price = price * (int)(priceFactor*100) / 100;
				if (PlayerInfoMgr.AddCoins(-price))
				{
					DataClassHandler<GameData>.data.coreData.AddCoreLvl ();

                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeCarrier", DataClassHandler<GameData>.data.coreData.coreLvl.ToString());
					// Redraws the boat list without a callback, so the breakthrough button keeps
					// its current listener.
					m_GroupScroll.Show(UpgradeState.Boat);
				}
			}
		}

		void OnClickCrewBreakthrough()
		{
			Debug.Log("new crew");
			// A crew is hired only when AddGems returns true for the charge.
			if (PlayerInfoMgr.AddGems(-TSingleton<CrewMgr>.S.GetCrewHireCost()))
			{
				TSingleton<CrewMgr>.S.GetRandomCrew();
			}
		}

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
