/*
 * Shows one task with its progress and a claim button. OnOpen stores the task, subscribes
 * OnTaskEventTrigger to task events and OnTaskClaim to the button, and then SetTaskInfo fills the
 * texts from the quest table and draws progress once. Every later task event redraws it. OnClose
 * undoes both subscriptions and clears the task, so each OnOpen needs a matching OnClose.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationTaskGroup : MonoBehaviour
    {
        public Text txtName;
        public Text txtDesc;
        public Text txtClaim;
        public Slider sldExp;
        public Text txtExp;
        public Text txtReward;
        public Button btnClaim;
        private Text m_TxtBtn;
        private TaskRecorder m_Task;

        private void Awake()
        {
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

        public void OnOpen(TaskRecorder task)
        {
            m_Task = task;

            TSingleton<EventSystem>.S.Register(EventID.OnTaskEventTrigger, OnTaskEventTrigger);
            btnClaim.onClick.AddListener(OnTaskClaim);

            SetTaskInfo();

            m_TxtBtn.text = "Claim";
        }

        public void OnClose()
        {
            if (gameObject.activeSelf)
            {
                btnClaim.onClick.RemoveListener(OnTaskClaim);
                TSingleton<EventSystem>.S.UnRegister(EventID.OnTaskEventTrigger, OnTaskEventTrigger);
                m_Task = null;
            }
        }

        /// <summary>
        /// Redraws from the stored task on any task event; for example, current 3 and goal 5 show
        /// "3/5". The button is enabled only once CheckComplete's value puts the slider at 1 or
        /// more.
        /// </summary>
        private void OnTaskEventTrigger(int key, params object[] param)
        {
            if (m_Task != null)
            {
                txtExp.text = string.Format("{0}/{1}", m_Task.current, m_Task.goal);

                sldExp.value = m_Task.CheckComplete();
                btnClaim.interactable = sldExp.value >= 1;
            }
        }

        private void SetTaskInfo()
        {
            TDQuest quest = TDQuestTable.GetData(m_Task.id);

            txtName.text = TDLanguageTable.Get(quest.title);

            txtClaim.text = TDLanguageTable.Get(quest.desc);

            txtReward.text = string.Format("Reward {0}", quest.rewardValue);

            // Draws progress once now, because otherwise it would wait for the next task event.
            OnTaskEventTrigger(0);
        }

        /// <summary>
        /// Relies on the button's interactable state, since it reports the task reward and
        /// analytics without checking completion itself.
        /// </summary>
        public void OnTaskClaim()
        {
            if (m_Task != null)
            {
                TSingleton<TaskMgr>.S.CheckTaskReward(m_Task);

                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FinishTask", m_Task.id.ToString());
            }
        }
    }
}
