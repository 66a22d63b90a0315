using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Counts the current task's event and, once the task is complete, pays its gems and moves on
    /// to the next quest (after the last, the first again).
    /// </summary>
    public class TaskMgr : TSingleton<TaskMgr>
    {
        private HashSet<int> m_Events = new HashSet<int>();

        /// <summary>
        /// Listens to every event a quest counts.
        /// </summary>
        public void Init()
        {
            foreach (TDQuest quest in TDQuestTable.dataList)
            {
                if (m_Events.Add(quest.eventId))
                {
                    EventSystem.S.Register(quest.eventId, OnGameEvent);
                }
            }
        }

        public void CheckTaskReward(TaskRecorder task)
        {
            if (task == null || task.CheckComplete() < 1)
            {
                return;
            }
            TDQuest quest = TDQuestTable.GetData(task.id);
            if (quest == null)
            {
                return;
            }
            PlayerInfoMgr.AddGems(quest.rewardValue);
            List<TDQuest> quests = TDQuestTable.dataList;
            TDQuest next = quests[(quests.IndexOf(quest) + 1) % quests.Count];
            TaskRecorder nextTask = GameData.data.taskData.SetTask(next);
            EventSystem.S.Send(EventID.OnTaskAdd, nextTask);
        }

        private void OnGameEvent(int key, params object[] param)
        {
            bool changed = false;
            foreach (TaskRecorder task in GameData.data.taskData.GetCurrentTaskList())
            {
                if (task.eventId == key && task.current < task.goal)
                {
                    task.current++;
                    changed = true;
                }
            }
            if (changed)
            {
                GameData.Save();
                EventSystem.S.Send(EventID.OnTaskEventTrigger);
            }
        }
    }
}
