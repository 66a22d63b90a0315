/*
 * Shows a spin-bonus card: the label names the multiplier, and the value text counts down to the
 * end time saved in game data. OnOpen cancels any earlier timer, registers OnTimerTick with the
 * Timer singleton, keeps the returned id, and then SetInfo fills the texts and draws the first
 * tick at once. OnClose cancels the stored timer.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationSpinGroup : MonoBehaviour
    {
        public Text txtName;
        public Text txtVal;
        public Button btnClaim;
        protected Text m_TxtBtn;
        /// <summary>
        /// Id of the posted timer. -1 means none, and only positive ids are ever cancelled.
        /// </summary>
        private int m_Timer = -1;

        private void Awake()
        {
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

        public void OnOpen(int rate)
        {
            btnClaim.interactable = true;

            // Cancelling first keeps a second OnOpen from overwriting the id of a timer that is
            // still posted.
            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            }

            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnTimerTick, 1f);

            SetInfo(rate);
        }

        public void OnClose()
        {
            if (gameObject.activeSelf)
            {
                if (m_Timer > 0)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_Timer);
                    m_Timer = -1;
                }
            }
        }

        protected void SetInfo(int rate)
        {
            txtName.text = string.Format("{0}X Spin Bonus", rate);
            OnTimerTick(0);
            m_TxtBtn.text = "OK";
        }

        private void OnTimerTick(int count)
        {
            txtVal.text = "LeftTime:\n" + DateFormatHelper.FormatRemainTime(GetCurrentTime());
        }

        /// <summary>
        /// Returns remaining seconds, not the current time. For example, end "1000090000" with now
        /// at 1000000000 ms gives 90000 / 1000 = 90. An empty string or a past end gives 0.
        /// </summary>
        private long GetCurrentTime()
        {
            long time = 0;

            if (!string.IsNullOrEmpty(DataClassHandler<GameData>.data.spinBonusEndTimeString))
            {
                time = long.Parse(DataClassHandler<GameData>.data.spinBonusEndTimeString);

                time = (time - GameExtensions.CurrentTimeMillis()) / 1000;

                if (time < 0)
                {
                    time = 0;
                }
            }

            return time;
        }
    }
}
