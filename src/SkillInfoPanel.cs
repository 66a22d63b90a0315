/*
 * Shows a small popup describing a carrier skill or a crew member's skills, and hides itself three
 * seconds after each open. The first argument selects the view: carrier skills read their level
 * from the core data in GameData, while crew members list every skill on separate lines. Each open
 * cancels the pending timer before posting a new one, so reopening restarts the countdown, and
 * destroying the panel cancels it too.
 */
namespace SydaTia.Game
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class SkillInfoPanel : AbstractAnimPanel
	{
		private int m_Timer;
		private void OnClickClose()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound, false, null, -1);
			HideSelfWithAnim();
		}

		/// <summary>
		/// The count argument is unused; the method only has to fit the callback that Post2Really
		/// takes.
		/// </summary>
		public void AutoHidePanel(int count)
		{
			this.HideSelfWithAnim();
		}
		[SerializeField]
		private Image m_SkillIcon;
		[SerializeField]
		private Text m_SkillDesc;
		[SerializeField]
		private Text m_levelText;
		private ResLoader m_Loader;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_Loader = ResLoader.Allocate("SkillInfoPanel");
		}


		protected override void OnOpen()
		{
			base.OnOpen();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			if (args != null && args.Length > 0)
			{
				int type = (int)args[0];
				if (type == (int)CrewUnlockType.CARRIER)
				{
					TDCarrierSkill data = args[1] as TDCarrierSkill;
					CoreEffectData coreSkill = DataClassHandler<GameData>.data.coreData.GetCoreEffData(data.id);
					m_levelText.text = string.Format("Lv{0}", coreSkill.effLvl);
					m_SkillIcon.sprite = GameExtensions.FindSprite(m_Loader, "upgradeSpritesData", data.carrierSkillIcon);
					// Same rule as the crew panel: base plus level times step, e.g. 5 + 4 * 3 = 17
					// for base 5, step 3 and level 4.
					int skilleffVal = int.Parse(data.skillBaseVal) + coreSkill.effLvl * int.Parse(data.skillAddVal);
					m_SkillDesc.text = string.Format(TDLanguageTable.Get(TDEffectTable.GetData(int.Parse(data.skillId)).text), data.skillAddVal, skilleffVal);
				}
				else
				{
					CrewInfo info = args[1] as CrewInfo;
					m_levelText.text = string.Format("Lv{0}", info.level);
					m_SkillIcon.sprite = GameExtensions.FindSprite(m_Loader, "CrewSpritesData", info.GetData().crewIcon_big);
					List<int> SkillList = info.GetData().SkillList;
					string skillDesc = string.Empty;
					for (int i = 0; i < SkillList.Count; i++)
					{
						BigInteger progress = info == null ? 0 : info.GetSkillValue(SkillList[i]);
						// Lines are joined by newlines with none after the last, and each gets the
						// base value from the matching SkillBaseList index plus the current value.
						skillDesc += string.Format(TDLanguageTable.Get(TDEffectTable.GetData(SkillList[i]).text), info.GetData().SkillBaseList[i], progress);
						if (i < SkillList.Count - 1)
						{
							skillDesc += "\n";
						}
						m_SkillDesc.text = skillDesc;
					}
				}
			}

			// Cancelling first keeps an earlier timer from hiding a freshly reopened panel early.
			TMonoSingleton<Timer>.S.Cancel(m_Timer);
			m_Timer = TMonoSingleton<Timer>.S.Post2Really(AutoHidePanel, 3.0f);
		}

		protected override void BeforDestroy()
		{
			base.BeforDestroy();
			TMonoSingleton<Timer>.S.Cancel(m_Timer);
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			// Once the hide animation ends, the mask panel closes and then this panel.
			CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
			this.CloseSelfPanel();
		}
	}
}
