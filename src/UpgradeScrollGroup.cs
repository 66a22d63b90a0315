/*
 * Boat and crew upgrade list. Show records the state, rebinds the breakthrough button when a
 * callback is given, and sets the row count. The cell renderer then asks UpgradeHandlerMgr for
 * each row's handler and passes it to the row prefab with the shared loader. Crew hires, core
 * level rises and core item level-ups reset the row count for the current state, and Destroy drops
 * those subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using System;

namespace SydaTia.Game
{
	public class UpgradeScrollGroup : MonoBehaviour 
	{
        [SerializeField]
        private UpgradeThroughButton m_BtnBreakthrough;
        [SerializeField]
        private IUListView m_ListView;
        [SerializeField]
        private ScrollRect m_ScrollRect;
        

        int m_StateId;
		AbstractPanel m_PanelParent;
		ResLoader m_Loader;

        public void Init(AbstractPanel panel, ResLoader loader)
        {
			m_ListView.SetCellRenderer(OnCellRenderer);

			m_PanelParent = panel;
			m_Loader = loader;
            m_BtnBreakthrough.Init(panel);

			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnGetCrew, OnRefeshList);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnCoreLvlAdd, OnRefeshList);
			TSingleton<EventSystem>.S.Register<EventID> (EventID.OnCoreItemLevelUp, OnRefeshList);
        }

		public void Destroy()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnGetCrew, OnRefeshList);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnCoreLvlAdd, OnRefeshList);
			TSingleton<EventSystem>.S.UnRegister<EventID> (EventID.OnCoreItemLevelUp, OnRefeshList);
			m_BtnBreakthrough.Destroy();
		}

        public void Show(UpgradePanel.UpgradeState state, UnityEngine.Events.UnityAction initCallback = null)
        {
            // Stored as an int for the renderer and the refresh handler, which compare it to Boat.
            m_StateId = (int)state;
            if (initCallback != null)
            {
                m_BtnBreakthrough.Show(state, initCallback);
            }

            // The Boat state: rows are the handlers allowed at the current core level. Any other
            // state lists every crew row.
            if (m_StateId == (int)UpgradePanel.UpgradeState.Boat)
            {
                var handlers = TSingleton<UpgradeHandlerMgr>.S.GetHandlersFromLimit(m_StateId, DataClassHandler<GameData>.data.coreData.coreLvl);
                if (handlers != null)
                {
                    // A null handler list leaves the previous row count in place.
                    m_ListView.SetDataCount(handlers.Count);
                    m_ListView.MoveToTarget(1);
                }
            }
            else
            {
                m_ListView.SetDataCount(TDCrewTable.count);
                m_ListView.MoveToTarget(1);
            }
        }

		/// <summary>
		/// A boat row gets its entry of the handlers allowed at the current core level, a crew row
		/// the crew handler.
		/// </summary>
		void OnCellRenderer(Transform root, int index)
		{
			Anim.PlayShakeEffect(root, 0.4f);
			// The list is looked up again for each cell rather than kept from Show, and crew rows
			// share one handler, told apart only by the index passed with it.
			var handler = m_StateId == (int)UpgradePanel.UpgradeState.Boat
				? TSingleton<UpgradeHandlerMgr>.S.GetHandlersFromLimit(m_StateId, DataClassHandler<GameData>.data.coreData.coreLvl)[index]
				: TSingleton<UpgradeHandlerMgr>.S.GetUpgradeHandler((int)GamingScrollGroup.ScrollType.Crew);
			root.GetComponent<GamingUpgradePrefab>().SetUpgradeHandler(handler, index, m_Loader);
		}

		void OnRefeshList(int key, params object[] param)
		{
			// Counts rows the same way as Show but without MoveToTarget, so a refresh does not
			// move the list.
			if (m_StateId == (int)UpgradePanel.UpgradeState.Boat)
			{
				var handlers = TSingleton<UpgradeHandlerMgr>.S.GetHandlersFromLimit(m_StateId, DataClassHandler<GameData>.data.coreData.coreLvl);
				if (handlers != null)
				{
					m_ListView.SetDataCount(handlers.Count);
				}
			}
			else
			{
				m_ListView.SetDataCount(TDCrewTable.count);
			}
		}
    }
}
