using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved tasks in progress; there is always at least one, the first quest at the start.
    /// </summary>
    [Serializable]
    public class TaskData
    {
        public List<TaskRecorder> tasks = new List<TaskRecorder>();

        public List<TaskRecorder> GetCurrentTaskList()
        {
            if (tasks.Count == 0 && TDQuestTable.count > 0)
            {
                tasks.Add(new TaskRecorder(TDQuestTable.dataList[0]));
            }
            return tasks;
        }

        /// <summary>
        /// Replaces the current tasks with the given quest and saves.
        /// </summary>
        public TaskRecorder SetTask(TDQuest quest)
        {
            tasks.Clear();
            TaskRecorder task = new TaskRecorder(quest);
            tasks.Add(task);
            GameData.Save();
            return task;
        }
    }

    /// <summary>
    /// One task: its quest id (ids start at 0), the event it counts and its progress.
    /// </summary>
    [Serializable]
    public class TaskRecorder
    {
        public int id;
        public int eventId;
        public int current;
        public int goal;

        public TaskRecorder()
        {
        }

        public TaskRecorder(TDQuest quest)
        {
            id = quest.id;
            eventId = quest.eventId;
            goal = quest.goal;
        }

        /// <summary>
        /// Progress from 0 to 1; 1 when done.
        /// </summary>
        public float CheckComplete()
        {
            if (goal <= 0)
            {
                return 1f;
            }
            return Math.Min(1f, (float)current / goal);
        }
    }
}
