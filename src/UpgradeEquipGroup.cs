/*
 * Items tab content: a scrolling list of unequipped items plus fixed slots for the equipped ones,
 * both read from EquipMgr. Init must run first; it binds the cell renderer, subscribes to
 * RefeshEquip and fills both views. Every later RefeshEquip event rebuilds them, and Destroy drops
 * the subscription. Choose mode hides the list and records the id of the item waiting to be
 * equipped.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public class UpgradeEquipGroup : MonoBehaviour 
	{
		[SerializeField]
		private Ixberex.IUListView m_ListView;
		[SerializeField]
		private EquipItemPrefeb[] m_CurrentEquip;
		
		List<EquipInfo> m_UnEquips;

		public bool isChooseMode = false;
		public int SelectId = -1;

		Ixberex.AbstractPanel m_Panel;

		public void Init(Ixberex.AbstractPanel panel)
		{
			m_Panel = panel;
			m_ListView.SetCellRenderer(OnCellRenderer);
			Ixberex.TSingleton<Ixberex.EventSystem>.S.Register<EventID>(EventID.RefeshEquip, RefeshEquip);

			RefeshCurrentEquip();
			RefeshListView();
		}

		public void Destroy()
		{
			m_UnEquips.Clear();

			Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister<EventID>(EventID.RefeshEquip, RefeshEquip);
		}

		void OnCellRenderer(Transform root, int index)
		{
			root.GetComponent<EquipItemPrefeb>().Show();
			root.GetComponent<EquipItemPrefeb>().SetData(m_UnEquips[index], this, m_Panel);
		}

		void RefeshListView()
		{
			m_UnEquips = Ixberex.TSingleton<EquipMgr>.S.GetUnEquipedList();
			m_ListView.SetDataCount(m_UnEquips.Count);
		}

		void RefeshCurrentEquip()
		{
			var curEquips = Ixberex.TSingleton<EquipMgr>.S.GetEquipedList();
			for (int i = 0; i < m_CurrentEquip.Length; i++)
			{
				// Slots past the number of equipped ids get null, so each slot shows either an
				// item or an empty state.
				m_CurrentEquip[i].SetData(i<curEquips.Count? Ixberex.TSingleton<EquipMgr>.S.GetEquipInfoById(curEquips[i]):null, this, m_Panel);
			}
		}

		void RefeshEquip(int key, params object[] param)
		{
			RefeshListView();
			RefeshCurrentEquip();
		}

		public void EnterChooseMode(int selectID)
		{
			SelectId = selectID;
			isChooseMode = true;
			this.m_ListView.gameObject.SetActive(false);
		}

		public void ExitChooseMode()
		{
			SelectId = -1;
			isChooseMode = false;
			this.m_ListView.gameObject.SetActive(true);
		}
	}
}
