/*
 * Holds the pop-up upgrade list shared by the crew, boat and item tabs. Init registers events,
 * sets the cell renderer and allocates a loader; Show then picks a row count for each ScrollType,
 * and each cell is bound to the upgrade handler for that type. In item mode an equipment strip
 * above the list shows the equipped items.
 */
using SydaTia.Game.Ext;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingScrollGroup : MonoBehaviour
    {
        /// <summary>
        /// OnCellRenderer casts these values to int to fetch the upgrade handler, so Crew 0, Boat 1
        /// and Item 2 must keep this order.
        /// </summary>
        public enum ScrollType
        {
            Crew,
            Boat,
            Item,
        }

        [SerializeField]
        private USimpleListView m_ListView;

        [SerializeField]
        private GameObject m_EquipRoot;

        [SerializeField]
        private Button m_CloseBtn;

        [SerializeField]
        private GamingEquipPrefeb[] m_Equips;
        private ScrollType m_Type;
        private ResLoader m_Loader;

        /// <summary>
        /// Choose mode hides the list view; a SelectId of -1 means nothing is selected.
        /// </summary>
        public bool isChooseMode = false;
        public int SelectId = -1;

        public void Init()
        {
            m_EquipRoot.SetActive(false);

            // RefeshEquip and OnCoreItemLevelUp stay registered until Destroy.
            EventSystem.S.Register(EventID.RefeshEquip, RefeshEquip);
            EventSystem.S.Register(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);

            m_ListView.SetCellRenderer(this.OnCellRenderer);
            m_CloseBtn.onClick.AddListener(OnClickClose);

            m_Loader = ResLoader.Allocate("GamingScrollGroup");
            RefeshEquip(0);
        }

        public void Destroy()
        {
            EventSystem.S.UnRegister(EventID.RefeshEquip, RefeshEquip);
            EventSystem.S.UnRegister(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
        }

        private void OnClickClose()
        {
            gameObject.SetActive(false);

            // Opens the sign panel a single time. It needs FirstShowSign still at 0, core effect 1
            // at level 5 or more, and a signable week; it then stores 1 so GamingPanel.OnOpen
            // takes over showing the panel.
            if (PlayerPrefs.GetInt("FirstShowSign", 0) == 0 && DataClassHandler<GameData>.data.coreData.GetCoreEffData(1).effLvl >= 5 && SignSystem.S.weekSignState.isSignAble)
            {
                PlayerPrefs.SetInt("FirstShowSign", 1);
                UIMgr.S.OpenPanel(UIID.SignPanel);
            }
        }

        public void Show(ScrollType type)
        {
            m_Type = type;
            m_EquipRoot.SetActive(type == ScrollType.Item);
            if (type == ScrollType.Boat)
            {
                // Boat rows grow with the core level: coreLvl 2 gives (2 + 1) * 2 = 6 rows.
                m_ListView.SetDataCount((DataClassHandler<GameData>.data.coreData.coreLvl + 1) * 2);
                m_ListView.MoveToTarget(0);
            }
            else if (type == ScrollType.Crew)
            {
                m_ListView.SetDataCount(TDCrewTable.count);
                m_ListView.MoveToTarget(0);
            }
            else
            {
                RefeshEquip(0);
                m_ListView.SetDataCount(TDEquipmentTable.count);
                m_ListView.MoveToTarget(0);
            }
            EventSystem.S.Send(EngineEventID.OnPanelUpdate);
        }

        private void OnCellRenderer(Transform root, int index)
        {
            Anim.PlayJellyEffect(root, 1.15f, 0.3f, 1);
            // Each rendered row is rebound to the handler for the current m_Type and its own
            // index, sharing this group's loader.
            root.GetComponent<GamingUpgradePrefab>().SetUpgradeHandler(UpgradeHandlerMgr.S.GetUpgradeHandler((int)m_Type), index, m_Loader);
        }

        private void RefeshEquip(int key, params object[] param)
        {
            List<int> equipedList = EquipMgr.S.GetEquipedList();
            for (int i = 0; i < m_Equips.Length; i++)
            {
                // Slot i of the strip shows the i-th equipped id, so the equipped list needs at
                // least as many entries as m_Equips.
                EquipInfo info = EquipMgr.S.GetEquipInfoById(equipedList[i]);
                m_Equips[i].SetData(m_Loader, info);
            }
        }

        /// <summary>
        /// GamingPanel sends this event after a boat purchase; re-running Show with the current
        /// type refreshes the row count and jumps back to the top.
        /// </summary>
        private void OnCoreItemLevelUp(int key, params object[] param)
        {
            Show(m_Type);
        }

        public void EnterChooseMode(int selectID)
        {
            SelectId = selectID;
            isChooseMode = true;
            m_ListView.gameObject.SetActive(false);
        }

        public void ExitChooseMode()
        {
            SelectId = -1;
            isChooseMode = false;
            m_ListView.gameObject.SetActive(true);
        }
    }
}
