/*
 * Keeps a sidebar of clickable info items under a given parent transform: reward boxes, unclaimed
 * fishing stars, a wheel spin bonus and task entries. Each item is a pooled "InfoItemBase" object,
 * and clicking one opens the motivation panel with a matching type and payload. Init stores the
 * panel and parent and registers six event handlers. It then restores saved state by replaying an
 * active spin bonus, unclaimed fish and stored boxes through those same handlers. Add events
 * allocate items and track them in lists, remove events recycle only tracked objects, and
 * BeforeDestroy unregisters the same six handlers.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class GamingInfoGroup : MonoBehaviour
    {
        private AbstractPanel m_ParentPanel;
        private Transform m_Parent;
        /// <summary>
        /// Index i here must match index i of the current task list, because OnTaskEventTrigger
        /// writes progress by position.
        /// </summary>
        private List<GamingInfoItemBase> m_TaskItems = new List<GamingInfoItemBase>();
        /// <summary>
        /// Box and star items are stored as game objects because the remove events pass the game
        /// object to match against.
        /// </summary>
        private List<GameObject> m_BoxItems = new List<GameObject>();
        private List<GameObject> m_StarItems = new List<GameObject>();
        /// <summary>
        /// The single spin-bonus item; it is null while no bonus is shown.
        /// </summary>
        private GamingInfoItemBase m_WheelBonusItem;

        public void Init(AbstractPanel panel, Transform trs)
        {
            m_ParentPanel = panel;
            m_Parent = trs;
            EventSystem.S.Register(EventID.OnBoxAdd, OnBoxAdd);
            EventSystem.S.Register(EventID.OnBoxRemove, OnBoxRemove);
            EventSystem.S.Register(EventID.OnCatchNewFish, OnCatchNewFish);
            EventSystem.S.Register(EventID.OnStarClaim, OnStarClaim);
            EventSystem.S.Register(EventID.OnWheelFinished, OnWheelFinished);
            EventSystem.S.Register(EventID.OnWheelBonusOver, OnWheelBonusOver);
            LoadBonus();
            LoadFishStars();
            LoadBoxes();
        }
        public void BeforeDestroy()
        {
            EventSystem.S.UnRegister(EventID.OnBoxAdd, OnBoxAdd);
            EventSystem.S.UnRegister(EventID.OnBoxRemove, OnBoxRemove);
            EventSystem.S.UnRegister(EventID.OnCatchNewFish, OnCatchNewFish);
            EventSystem.S.UnRegister(EventID.OnStarClaim, OnStarClaim);
            EventSystem.S.UnRegister(EventID.OnWheelFinished, OnWheelFinished);
            EventSystem.S.UnRegister(EventID.OnWheelBonusOver, OnWheelBonusOver);
        }

        #region task
        private void OnTaskAdd(int key,params object[] param)
        {
            // Rebuilds from scratch, so the item indices line up with the current task list.
            ClearTaskItems();
            for (int i = 0; i < GameData.data.taskData.GetCurrentTaskList().Count; i++)
            {
                TaskRecorder task = GameData.data.taskData.GetCurrentTaskList()[i];
                GameObject go = GameObjectPoolMgr.S.Allocate("InfoItemBase");
                go.transform.SetParent(m_Parent);
                // Position and scale are reset because a pooled object may come back with its
                // previous transform values.
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                GamingInfoItemBase item = go.AddMissingComponent<GamingInfoItemBase>();
                // The title is the one-based task number; for example, a task with id 0 shows
                // "#1".
                item.SetTitleIcon(this.m_ParentPanel, "ui-RightSidebar-7", "ui-RightSidebar-7-mition", string.Format("#{0}",task.id + 1));
                // task and item are declared inside the loop body, so each click closure keeps its
                // own task and item.
                item.SetItem(delegate
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.Task, task, item);
                });
                m_TaskItems.Add(item);
            }
            // Fills in progress text right after the items are built.
            OnTaskEventTrigger(0);
        }
        private void OnWheelFinished(int key, params object[] param)
        {
            // At most one wheel item exists; a later call reuses it and only updates its rate and
            // click action.
            if (m_WheelBonusItem == null)
            {
                GameObject go = GameObjectPoolMgr.S.Allocate("InfoItemBase");
                go.transform.SetParent(m_Parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                m_WheelBonusItem = go.AddMissingComponent<GamingInfoItemBase>();
            }
            string bonusStr = null;
            if (param != null && param.Length > 0)
            {
                // Parsing the string form accepts both a boxed int and a numeric string; a rate of
                // 3 shows "3X".
                int rate = int.Parse(param[0].ToString());
                bonusStr = rate + "X";
                m_WheelBonusItem.SetItem(delegate
                {
                    // m_WheelBonusItem is read when the item is clicked, not when the closure is
                    // created.
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.SpinBonus, rate, m_WheelBonusItem.gameObject);
                });
                m_WheelBonusItem.SetTitleIcon(this.m_ParentPanel, "ui-RightSidebar-9", "ui-RightSidebar-9-Turntable", bonusStr);
            }
        }
        private void OnWheelBonusOver(int key, params object[] param)
        {
            if (m_WheelBonusItem != null)
            {
                GameObjectPoolMgr.S.Recycle(m_WheelBonusItem.gameObject);
                // Clearing the field makes the next wheel result allocate a fresh item.
                m_WheelBonusItem = null;
            }
        }
        private void OnTaskEventTrigger(int key, params object[] param)
        {
            for (int i = 0; i < GameData.data.taskData.GetCurrentTaskList().Count; i++)
            {
                TaskRecorder task = GameData.data.taskData.GetCurrentTaskList()[i];
                // A progress of 0 shows the task number, a value below 1 shows a percentage, and 1
                // or more shows "OK". For example, 0.456 formats as "46%", or as "46 %" in
                // cultures that add a space, which Replace then removes.
                float progress = task.CheckComplete();
                if (progress == 0)
                {
                    m_TaskItems[i].txtProgress.text =  string.Format("#{0}",task.id + 1);
                }
                else
                {
                    m_TaskItems[i].txtProgress.text = progress < 1 ? string.Format("{0:P0}",progress).Replace(" ", string.Empty) : "OK";
                }
            }
        }
        #endregion


        #region load conf
        private void LoadBonus()
        {
            // The end time is stored as a millisecond string and compared against
            // CurrentTimeMillis. The bonus is restored only if it has not expired and its rate is
            // above 1.
            long endTime = long.Parse(GameData.data.spinBonusEndTimeString);
            if (GameExtensions.CurrentTimeMillis() < endTime && GameData.data.spinBonusRate > 1)
            {
                // The rate is passed as the event parameter so restoring uses the same path as a
                // live wheel result; the bonus timer is then restarted.
                OnWheelFinished(0, GameData.data.spinBonusRate);
                SkillMgr.S.StartSpinBonusTimer();
            }
        }
        private void LoadBoxes()
        {
            List<BoxDataRecorder> boxes = GameData.data.boxData.GetBoxes();
            for (int i = 0; i < boxes.Count; i++)
            {
                // Key 0 is a placeholder; the add handler ignores the key and uses only the box
                // record.
                OnBoxAdd(0, boxes[i]);
            }
        }
        private void LoadFishStars()
        {
            List<int> fishIds = GameData.data.fishData.GetUnClaimFishIds();
            for (int i = 0; i < fishIds.Count; i++)
            {
                OnCatchNewFish(0, fishIds[i]);
            }
        }
        #endregion

        #region boxes
        /// <summary>
        /// The first parameter is expected to be a BoxDataRecorder.
        /// </summary>
        private void OnBoxAdd(int key,params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                BoxDataRecorder data = param[0] as BoxDataRecorder;
                GameObject go = GameObjectPoolMgr.S.Allocate("InfoItemBase");
                go.transform.SetParent(m_Parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                GamingInfoItemBase item = go.AddMissingComponent<GamingInfoItemBase>();
                BoxTypeEnum type = (BoxTypeEnum)data.type;
                string icon = null;
                string iconbg = null;
                // Box types other than the three handled here leave icon and iconbg null.
                switch (type)
                {
                    case BoxTypeEnum.Coin:
                        icon = "ui-RightSidebar-1";
                        iconbg = "ui-Right Sidebar-box";
                        break;
                    case BoxTypeEnum.Gem:
                        icon = "ui-RightSidebar-2";
                        iconbg = "ui-Right Sidebar-box1";
                        break;
                    case BoxTypeEnum.Equipment:
                        // For equipment boxes, amount holds a rank as a string. Ranks 1 to 3 get
                        // their own sprites, and any other number uses the box0 set.
                        int rank = int.Parse(data.amount);
                        if (rank == 1)
                        {
                            icon = "ui-RightSidebar-6";
                            iconbg = "ui-Right Sidebar-boxes-box1";
                        }
                        else if (rank == 2)
                        {
                            icon = "ui-RightSidebar-5";
                            iconbg = "ui-Right Sidebar-boxes-box2";
                        }
                        else if (rank == 3)
                        {
                            icon = "ui-RightSidebar-4";
                            iconbg = "ui-Right Sidebar-boxes-box3";
                        }
                        else
                        {
                            icon = "ui-RightSidebar-3";
                            iconbg = "ui-Right Sidebar-boxes-box0";
                        }
                        break;
                }
                item.SetTitleIcon(this.m_ParentPanel, icon, iconbg);
                // Equipment boxes open the panel as Item; all other box types open it as Money.
                MotivationPanel.MotivationTypeEnum mType = type == BoxTypeEnum.Equipment ? MotivationPanel.MotivationTypeEnum.Item : MotivationPanel.MotivationTypeEnum.Money;
                item.SetItem(delegate
                {
                    // The panel receives the item's game object, which is the object OnBoxRemove
                    // looks up in m_BoxItems.
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MotivationPanel, mType, data, go);
                });
                m_BoxItems.Add(go);
            }
        }
        private void OnBoxRemove(int key, params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                GameObject go = param[0] as GameObject;
                // Objects that are not tracked, or were already removed, are ignored, so an object
                // is not recycled twice.
                if (m_BoxItems.Contains(go))
                {
                    m_BoxItems.Remove(go);
                    GameObjectPoolMgr.S.Recycle(go);
                }
            }
        }
        #endregion

        #region stars
        private void OnCatchNewFish(int key, params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                // This is an unboxing cast, so the parameter must be a boxed int and not some
                // other numeric type.
                int fishId = (int)param[0];
                GameObject go = GameObjectPoolMgr.S.Allocate("InfoItemBase");
                go.transform.SetParent(m_Parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                GamingInfoItemBase item = go.AddMissingComponent<GamingInfoItemBase>();
                item.SetTitleIcon(this.m_ParentPanel, "ui-RightSidebar-11", "ui-RightSidebar-11-Star");
                item.SetItem(delegate
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.FishingStar, fishId, go);
                });
                m_StarItems.Add(go);
            }
        }
        private void OnStarClaim(int key, params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                GameObject go = param[0] as GameObject;
                // This uses the same matching rule as OnBoxRemove: only star items created by
                // OnCatchNewFish are recycled.
                if (m_StarItems.Contains(go))
                {
                    m_StarItems.Remove(go);
                    GameObjectPoolMgr.S.Recycle(go);
                }
            }
        }
        #endregion

        private void ClearTaskItems()
        {
            // Every task object is returned to the pool before the list is emptied, so none stay
            // parented under the sidebar.
            m_TaskItems.ForEach(p => GameObjectPoolMgr.S.Recycle(p.gameObject));
            m_TaskItems.Clear();
        }
    }
}
