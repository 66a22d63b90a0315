/*
 * Tab button for UpgradePanel: SetSelect marks the chosen tab with white text and a 10% larger
 * scale and gives the other tabs the passed colour, while Hide and Show slide it 15 units down or
 * up over 0.4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class ToggleButton : MonoBehaviour 
	{
		[SerializeField]
		Text m_NameText;
		[SerializeField]
		Image m_BgImage;
		[SerializeField]
		Button m_ToggleButton;


		bool m_LastSelect = false;
		public void SetSelect(AbstractPanel panel, bool isSelect, Color color)
		{
			m_NameText.color = isSelect ? Color.white : color;
			transform.localScale = isSelect ? 1.1f * Vector3.one : Vector3.one;
			m_LastSelect = isSelect;
		}

		public Button ToggleBtn{ get { return m_ToggleButton; } }

		public Color GetBgColor()
		{
			return m_BgImage.color;
		}

		public void Hide()
		{
			Anim.PlayMoveY (transform, -15, 0.4f);
		}

		public void Show()
		{
			Anim.PlayMoveY (transform, 15, 0.4f);
		}
	}

}
