/*
 * Shows a detail popup for either a crew member or a carrier skill, chosen by the first open
 * argument, and lets the player spend gems to level a crew member up. OnPanelOpen reads a type
 * code and a payload from args. For crew it keeps the CrewInfo and fills the view through
 * UpdateUI; otherwise it formats a single skill line from the effect data. The mask panel opened
 * as a dependency is closed again in OnPanelHideBegin. Skill lines are cloned from a prefab under
 * one root and cleared before each rebuild, and the panel closes itself once its hide animation
 * completes.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Ixberex;

	public class CrewPanel : AbstractAnimPanel
	{

		#region UIProperty

		[SerializeField]
		Button m_CloseMaskBtn;
		[SerializeField]
		Image m_ImgIcon;
		[SerializeField]
		Text m_DesText;
		[SerializeField]
		Text m_Des2Text;
		[SerializeField]
		Text m_LevelText;
		[SerializeField]
		Text m_PriceText;
		[SerializeField]
		Text m_SkillTextPrefeb;
		[SerializeField]
		Transform m_SkillTextRoot;

		[SerializeField]
		Button m_UpgradeBtn;
		[SerializeField]
		Button m_OkBtn;

		#endregion

		CrewInfo m_Info;
		BigInteger m_Price;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_UpgradeBtn.onClick.AddListener(OnClickUpgrade);
			m_OkBtn.onClick.AddListener(OnClickClose);
			m_CloseMaskBtn.onClick.AddListener(OnClickClose);

			Anim.PlayMoveUpDown(transform, 15, 2.2f);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			if (args != null && args.Length > 0)
			{
				// args[0] must be a boxed int or the unboxing cast throws; args[1] is a CrewInfo
				// for EQUIP and a CoreEffectData for any other type.
				int type = (int)args[0];
				// The descriptions and the upgrade button belong only to the crew view; the
				// carrier skill view has no upgrade.
				m_DesText.gameObject.SetActive(type == (int)CrewUnlockType.EQUIP);
				m_Des2Text.gameObject.SetActive(type == (int)CrewUnlockType.EQUIP);
				m_UpgradeBtn.gameObject.SetActive(type == (int)CrewUnlockType.EQUIP);
				if (type == (int)CrewUnlockType.EQUIP)
				{
					m_Info = (CrewInfo)args[1];
					OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
					UpdateUI(m_Info);
				}
				else
				{
					CoreEffectData data = (CoreEffectData)args[1];
					TDCarrierSkill skill = TDCarrierSkillTable.GetData(data.id);
					OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
					m_ImgIcon.sprite = FindSprite(skill.carrierSkillIcon, true);
					m_LevelText.text = string.Format("Lv.{0}", data.effLvl);
					ClearSkillTexts();
					Text text = GameObject.Instantiate(m_SkillTextPrefeb.gameObject, m_SkillTextRoot, false).GetComponent<Text>();
					// Total effect is base plus level times step, e.g. base 10, step 2, level 3
					// gives 10 + 3 * 2 = 16. The format string then receives the step as {0} and
					// the total as {1}.
					int skilleffVal = int.Parse(skill.skillBaseVal) + data.effLvl * int.Parse(skill.skillAddVal);
					text.text = string.Format(TDLanguageTable.Get(TDEffectTable.GetData(int.Parse(skill.skillId)).text), skill.skillAddVal, skilleffVal);
				}
			}
		}

		protected override void BeforDestroy()
		{
			m_UpgradeBtn.onClick.RemoveAllListeners();
			m_OkBtn.onClick.RemoveAllListeners();
			m_CloseMaskBtn.onClick.RemoveAllListeners();
		}

		protected override void OnPanelHideBegin()
		{
			base.OnPanelHideBegin();
			CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}

		void CreateSkillText(CrewInfo info)
		{
			List<int> SkillList = info.GetData().SkillList;
			for (int i = 0; i < SkillList.Count; i++)
			{
				// One line per skill id: {0} is the base value at the same index in SkillBaseList,
				// so that list must be at least as long as SkillList, and {1} is the current
				// value.
				Text text = GameObject.Instantiate(m_SkillTextPrefeb.gameObject, m_SkillTextRoot, false).GetComponent<Text>();
				BigInteger value = info == null ? 0 : info.GetSkillValue(SkillList[i]);
				text.text = string.Format(TDLanguageTable.Get(TDEffectTable.GetData(SkillList[i]).text), m_Info.GetData().SkillBaseList[i], value);
			}
		}

		void UpdateUI(CrewInfo info)
		{
			m_ImgIcon.sprite = FindSprite(info.GetData().crewIcon_big, true);
			m_LevelText.text = string.Format("Lv.{0}", info.level);
			m_DesText.text = TDLanguageTable.Get(info.GetData().des1.ToString());
			m_Des2Text.text = TDLanguageTable.Get(info.GetData().des1.ToString());

			// Clearing first keeps repeated calls after an upgrade from stacking duplicate skill
			// lines.
			ClearSkillTexts();
			CreateSkillText(info);

			// The price is kept in m_Price so OnClickUpgrade charges exactly the amount shown.
			m_Price = FormulaCaculator.CalcFormulaVal(info.GetData().formulald, info == null ? 0 : info.level, info.GetData().PriceFloats);
			m_PriceText.text = m_Price.ToString();
			// Enabled only when gems cover the price; hidden once the level reaches the limit,
			// e.g. level 10 with lvlLimit 10.
			m_UpgradeBtn.interactable = DataClassHandler<GameData>.data.GetGems() >= m_Price;
			m_UpgradeBtn.gameObject.SetActive(info.level < info.GetData().lvlLimit);
		}

		void ClearSkillTexts()
		{
			// Every child of the root is destroyed, so the root should hold only generated lines;
			// the destruction takes effect after the current update.
			m_SkillTextRoot.GetChildTrsList().ForEach((p) =>
			{
				GameObject.DestroyObject(p.gameObject);
			});
		}

		void OnClickUpgrade()
		{
			// The price is passed as a negative amount, and the upgrade, redraw and refresh event
			// happen only when the deduction succeeds. Redrawing afterwards recomputes the price
			// for the new level.
			if (PlayerInfoMgr.AddGems(-m_Price))
			{
				m_Info.Upgrade(1);
				UpdateUI(m_Info);
				TSingleton<EventSystem>.S.Send(EventID.RefeshCrew);
			}
		}

		void OnClickClose()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound, false, null, -1);
			// Sub-elements are hidden before the hide animation starts.
			Show(false);
			HideSelfWithAnim();
		}

		public void Show(bool isShow)
		{
			if (isShow)
			{
				ShowSubElements("CrewPanel_Sub");
			}
			else
			{
				HideSubElements("CrewPanel_Sub");
			}
		}
		public override BackKeyCodeResult OnBackKeyDown()
		{
			HideSelfWithAnim();

			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}
	}
}
