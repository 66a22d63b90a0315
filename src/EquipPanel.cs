/*
 * Shows one equipment item in a popup: its name, description, icon, level, piece progress, skill
 * lines and level-up cost, with buttons to equip, unequip, level up or close. OnPanelOpen takes an
 * EquipInfo and an optional UpgradeEquipGroup and calls UpdateUI, which fans out to the Refesh
 * helpers. The click handlers call EquipMgr and PlayerInfoMgr and then redraw from the same
 * m_Info. Opening also opens the shared mask panel. The mask closes only after the hide animation
 * ends, in OnPanelHideComplete, which then closes this panel.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using SydaTia.Game;

namespace SydaTia.Game
{
	public class EquipPanel  : AbstractAnimPanel 
	{
		#region UI引用 需要自己手动拖组件并且为这些字段赋值
		[SerializeField]
		private Button		m_BtnCloseMask;
		[SerializeField]
		private Button		m_BtnClose;
		[SerializeField]
		private Button		m_BtnEquip;
		[SerializeField]
		private Button		m_BtnUnEquip;
		[SerializeField]
		private Text		m_TxtName;
		[SerializeField]
		private Text		m_TxtDesc;
		[SerializeField]
		private Text	    m_TxtAttrs;
		[SerializeField]
		private Image		m_Icon;
		[SerializeField]
		private Slider		m_SldExp;
		[SerializeField]
		private Text		m_TxtLvl;
		[SerializeField]
		private Text		m_TxtExp;
		[SerializeField]
		private Text		m_TxtCost;
		[SerializeField]
		private Button		m_BtnLevelUp;
		#endregion

		/// <summary>
		/// Gem cost of the next level, kept from the last redraw so OnClickLevelUp charges what is
		/// on screen.
		/// </summary>
		BigInteger m_Cost;
		EquipInfo m_Info;
		UpgradeEquipGroup m_EquipGroup;
		protected override void OnUIInit() 
		{
			base.OnUIInit();
			m_BtnClose.onClick.AddListener(CloseSelf);
			m_BtnCloseMask.onClick.AddListener(CloseSelf);
			m_BtnEquip.onClick.AddListener(OnClickSwitchEquip);
			m_BtnUnEquip.onClick.AddListener(OnClickSwitchEquip);
			m_BtnLevelUp.onClick.AddListener(OnClickLevelUp);
		}

		protected override void OnOpen() 
		{
			base.OnOpen();
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
		}

		protected override void OnPanelOpen(params object[] args) 
		{
			if (args!=null && args.Length>0)
			{
				m_Info = (EquipInfo)args[0];
				// The group argument is optional; when it is missing or of another type,
				// m_EquipGroup is null.
				m_EquipGroup = args.Length > 1 ? args[1] as UpgradeEquipGroup : null;
				UpdateUI(m_Info);
			}
		}

		protected override void OnClose() 
		{
			base.OnClose();
		}

		protected override void BeforDestroy() 
		{
			base.BeforDestroy();
			m_BtnClose.onClick.RemoveAllListeners();
			m_BtnCloseMask.onClick.RemoveAllListeners();
			m_BtnEquip.onClick.RemoveAllListeners();
			m_BtnUnEquip.onClick.RemoveAllListeners();
			m_BtnLevelUp.onClick.RemoveAllListeners();
		}

		void CloseSelf()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
			HideSelfWithAnim();
		}

		protected override void OnPanelHideComplete() 
		{
			base.OnPanelHideComplete();
			CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
			CloseSelfPanel();
		}


		void UpdateUI(EquipInfo info)
		{
			m_TxtLvl.text = string.Format("Lv.{0}", info.level.ToString());
			m_TxtDesc.text = TDLanguageTable.Get(info.Data().equipDes.ToString());
			m_TxtName.text = TDLanguageTable.Get(info.Data().equipName);
			m_BtnEquip.gameObject.SetActive(!info.isEquiped);
			m_BtnUnEquip.gameObject.SetActive(info.isEquiped);
			m_Icon.sprite = FindSprite(info.Data().equipIcon);
			m_Icon.SetNativeSize();

			// These run after the button states set above; RefeshEquipBtn overrides them, so a
			// level 0 item shows neither button.
			RefeshPiece(info);
			RefeshEquipBtn(info);
			RefeshLevelUpBtn(info);
			RefeshSkill(info);
		}

		void RefeshEquipBtn(EquipInfo info)
		{
			m_BtnEquip.gameObject.SetActive(!info.isEquiped && info.level!=0);
			m_BtnUnEquip.gameObject.SetActive(info.isEquiped && info.level!=0);
			m_BtnEquip.interactable = info.level > 0;
		}

		void RefeshLevelUpBtn(EquipInfo info)
		{
			// Priced for the next level: an item at level 2 costs the formula value for level 3.
			m_Cost = FormulaCaculator.CalcFormulaVal(info.Data().formulald, info.level+1, info.Data().PriceFloats);
			m_TxtCost.text = m_Cost.ToString();
		}

		void RefeshPiece(EquipInfo info)
		{
			// Fill is owned pieces over the pieces needed at this level, e.g. 6 of 10 gives 0.6
			// and the text 6/10.
			m_SldExp.value = (float)info.ownPiece / TSingleton<EquipMgr>.S.GetNeedPieceByLevel(info.level);
			m_TxtExp.text = string.Format("{0}/{1}", info.ownPiece, TSingleton<EquipMgr>.S.GetNeedPieceByLevel(info.level));
		}

		void RefeshSkill(EquipInfo info)
		{
			var equipSkillList = info.Data().SkillList;
			string skilltxt = string.Empty;
			for (int i = 0; i < equipSkillList.Count; i++)
			{
				int val = info == null ? 0 : info.GetSkillValue(equipSkillList[i]);
				// SkillBaseList is read in step with SkillList; the localized template gets the
				// base value as {0} and the item's current value as {1}.
				skilltxt += string.Format(TDLanguageTable.Get(TDEffectTable.GetData(equipSkillList[i]).text), info.Data().SkillBaseList[i], val) + "\n";
			}
			m_TxtAttrs.text = skilltxt;
		}

		/// <summary>
		/// Below the equip limit the item toggles either way; at the limit unequipping goes
		/// through, and equipping from the items tab puts its group in choose mode.
		/// </summary>
		void OnClickSwitchEquip()
		{
			if (m_Info == null)
				return;
			if (m_Info.level <= 0)
				return;
			if (TSingleton<EquipMgr>.S.GetCurrentEquipNum() < TDConstTable.QueryInt<ConstType>(ConstType.MAX_EQUIP_NUM))
			{
				TSingleton<EquipMgr>.S.SwitchEquip(m_Info);
			}else
			{
				if(m_Info.isEquiped)
				{
					TSingleton<EquipMgr>.S.SwitchEquip(m_Info);
				}
				else if (m_EquipGroup != null)
				{
					m_EquipGroup.EnterChooseMode(m_Info.Data().id);
				}
			}
			// Every path past the guards redraws the buttons and hides the panel, including the
			// choose-mode case where nothing is equipped yet.
			RefeshEquipBtn(m_Info);
			HideSelfWithAnim();
		}

		void OnClickLevelUp()
		{
			// A full bar means enough pieces. The level is raised only when AddGems(-m_Cost)
			// returns true.
			if (m_SldExp.value < 1)
				return;
			if(PlayerInfoMgr.AddGems(-m_Cost))
			{
				TSingleton<EquipMgr>.S.EquipLevelUp(m_Info);
				UpdateUI(m_Info);
			}
		}

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
