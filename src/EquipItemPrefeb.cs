/*
 * Draws one equipment slot in a reusable list and routes taps on it. SetData stores the item, its
 * group and the owning panel, then redraws; a null item shows a dark empty slot with its texts
 * hidden and its button disabled. A tap either equips the group's selected item into this slot
 * while the group is in choose mode, or otherwise opens the equipment panel for this item.
 */
namespace SydaTia.Game
{
	using Ixberex;
	using UnityEngine;
	using UnityEngine.UI;

	public class EquipItemPrefeb : IUListItemView
	{
		#region UIProperty

		[SerializeField]
		Text m_LevelText;
		[SerializeField]
		Image m_Icon;
		[SerializeField]
		Text m_PieceText;
		[SerializeField]
		Image m_BgImage;
		[SerializeField]
		Text m_NameText;
		[SerializeField]
		Button m_ClickButton;

		#endregion

		EquipInfo m_Info;
		UpgradeEquipGroup m_EquipGroup;
		AbstractPanel m_Panel;
		Material m_Mat;

		void Awake()
		{
			m_ClickButton.onClick.AddListener(OnClickBg);
		}

		void OnDestroy()
		{
			m_ClickButton.onClick.RemoveAllListeners();
		}

		public void SetData(EquipInfo info, UpgradeEquipGroup equipGroup, AbstractPanel panel)
		{
			// Each slot gets its own material so the grey amount set per slot does not affect
			// other icons sharing a material; it is made once and kept as the list reuses the slot.
			if (m_Mat == null)
			{
				m_Mat = new Material(ShaderFinder.FindShader("Custom/GreyUI"));
			}
			m_Icon.material = m_Mat;

			m_Panel = panel;
			m_Info = info;
			m_EquipGroup = equipGroup;
			UpdateUI(m_Info);
		}

		void UpdateUI(EquipInfo info)
		{
			m_Icon.gameObject.SetActive(info != null);
			m_NameText.gameObject.SetActive(m_Icon.gameObject.activeSelf);
			m_PieceText.gameObject.SetActive(m_Icon.gameObject.activeSelf);
			m_LevelText.gameObject.SetActive(m_Icon.gameObject.activeSelf);
			m_ClickButton.interactable = info != null;
			if (info == null)
			{
				m_BgImage.sprite = m_Panel.FindSprite("ui-upgrade-itmes-dark", false);
			}
			else
			{
				// Level 0 draws the icon fully grey (1); any owned level draws it in colour (0).
				int effectAmount = info.level == 0 ? 1 : 0;
				m_Icon.material.SetFloat("_EffectAmount", effectAmount);
				m_Icon.sprite = m_Panel.FindSprite(info.Data().equipIcon, false);
				m_Icon.SetNativeSize();
				// Level 0 uses the dark background; otherwise the sprite name ends in the item's
				// quality.
				m_BgImage.sprite = info.level == 0 ? m_Panel.FindSprite("ui-upgrade-itmes-dark", false) : m_Panel.FindSprite("ui-upgrade-itmes-" + info.Data().equipQua, false);
				m_ClickButton.gameObject.SetActive(true);
				m_NameText.text = info.Data().id.ToString();
				m_LevelText.text = "Lv." + m_Info.level;
				// Shows owned pieces against the pieces needed at the current level, e.g. "3/10".
				m_PieceText.text = m_Info.ownPiece + "/" + TSingleton<EquipMgr>.S.GetNeedPieceByLevel(m_Info.level);
			}
		}

		public void Show()
		{
			Anim.PlayJellyEffect(m_Icon.transform, 1.15f, 0.7f);
		}

		private void OnClickBg()
		{
			if (m_Info == null)
			{
				return;
			}
			if (m_EquipGroup.isChooseMode)
			{
				// The target slot index is parsed from this GameObject's name, so the name must be
				// an integer string or int.Parse throws. Choose mode ends right after equipping.
				TSingleton<EquipMgr>.S.Equip(TSingleton<EquipMgr>.S.GetEquipInfoById(m_EquipGroup.SelectId), int.Parse(gameObject.name));
				m_EquipGroup.ExitChooseMode();
			}
			else
			{
				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.EquipPanel, m_Info, m_EquipGroup);
			}
		}
	}
}
