/*
 * Base row for upgrade lists: SetUpgradeHandler binds a row to a handler and an index, picks the
 * button updater named in the handler's config, and redraws. While the row is enabled it listens
 * for coin changes and button clicks, and both redraw through the virtual UpdateUI, which
 * subclasses override. A click first forwards the item id to the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class UpgradeItemBase : UListItemView
	{
		public Button btnConfirm;
		public Text txtName;
		public Text txtBtn;
		public Text txtLvl;
		public Text txtDesc;
		 
		public Slider levelSlider;
		public Image iconImage;

		public Image gemImage;
		public Image lockImage;
		public Image adImage;
		public Image btnImage;

		protected UpgradeHandler 	m_Handler;
		protected ButtonUpdater m_Updater;
		protected int m_Index;
		protected AbstractPanel m_ParentPanel;
		protected Material m_GrayScale;

		protected int m_ItemId = -1;
		public int ItemId { get { return m_ItemId; } }

		public virtual void SetUpgradeHandler(AbstractPanel panel, UpgradeHandler handler, int index)
		{

			m_Index = index;
			m_ParentPanel = panel;
			// The item id is the list index, so a reused row takes the id of whatever cell it now
			// shows.
			m_ItemId = index;
			m_Handler = handler;
			m_Updater = ButtonUpdater.GetUpdater(handler.itemConf.buttonUpdater);
			// Each row gets its own grey material so greying one icon leaves the others alone; it
			// is made once and kept as the list reuses the row.
			if (m_GrayScale == null)
			{
				m_GrayScale = new Material(ShaderFinder.FindShader ("Custom/GreyUI"));
			}
			iconImage.material = m_GrayScale;

			UpdateUI ();
		}

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable keeps hidden, pooled rows from reacting
		/// to coin events or stacking click listeners.
		/// </summary>
		protected virtual void OnEnable()
		{
			TSingleton<EventSystem>.S.Register (EventID.OnCoinsAdd, OnOutSideChange);
			btnConfirm.onClick.AddListener (OnClickUpgrade);
		}

		protected virtual void OnDisable()
		{
			TSingleton<EventSystem>.S.UnRegister (EventID.OnCoinsAdd, OnOutSideChange);
			btnConfirm.onClick.RemoveAllListeners ();
		}

		protected virtual void UpdateUI() 
		{
			if (m_Updater == null)
				return;
		}

		protected virtual void OnClickUpgrade()
		{
			if (m_Handler == null)
				return;
			m_Handler.OnUpgradeClick (m_ItemId);
			UpdateUI ();
		}

		public Sprite FindSprite(string name)
		{
			return m_ParentPanel.FindSprite(name, true);
		}

		void OnOutSideChange(int key, params object[] param)
		{
			UpdateUI();
		}

		public void SetCostWithGem(bool showGem)
		{
			txtBtn.gameObject.SetActive(true);
			lockImage.gameObject.SetActive(false);
			gemImage.gameObject.SetActive(showGem);
			var rect = txtBtn.GetComponent<RectTransform>();
			// With the gem icon, the cost text narrows to 50 and sits right-aligned beside it;
			// without the icon, it is 86 wide and centred.
			rect.sizeDelta = new Vector2(showGem? 50:86, rect.sizeDelta.y);
			txtBtn.GetComponent<Text>().alignment = showGem? TextAnchor.MiddleRight: TextAnchor.MiddleCenter;
		}
	}
}
