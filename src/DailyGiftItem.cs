/*
 * Daily gift button with a countdown. A timer runs UpdateTime every second, comparing the current
 * time with the stored last-claim timestamp plus one day. It then shows either the remaining time
 * or a claimable state and swaps the box sprite to match. Claiming stores the current timestamp
 * and sends a gem-fly event from the box's position; the next tick then shows the countdown again.
 * OnInit starts the timer and allocates the sprite loader, and BeforeDestroy cancels the timer.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class DailyGiftItem : BaseBonusItem
    {
        [SerializeField] private Button m_DailyButton = null;
        [SerializeField] private Text m_LastTimeText = null;
        [SerializeField] private Image m_BoxImage = null;

        private ResLoader m_Loader;
        private int m_Timer;

        public override void OnInit()
        {
            m_DailyButton.onClick.AddListener(OnClickDaily);
            // Repeating one-second tick that refreshes the countdown, cancelled in BeforeDestroy.
            m_Timer = TMonoSingleton<Timer>.S.Post2Really(TimeUpdate, 1.0f, -1);
            m_Loader = ResLoader.Allocate("DailyGift");

        }

        public override void BeforeDestroy()
        {
            m_DailyButton.onClick.RemoveAllListeners();
            TMonoSingleton<Timer>.S.Cancel(m_Timer);
        }

        void OnClickDaily()
        {
            // The button is disabled immediately rather than waiting up to a second for the next
            // tick to do it.
            m_DailyButton.interactable = false;
            DataClassHandler<GameData>.data.SetLastGiftTime(GameExtensions.GetTimeStamp());
            Vector3 pos = m_BoxImage.transform.position;
            // The box position travels as an x|y|z string alongside a random gem count.
            TSingleton<EventSystem>.S.Send(EventID.OnGemFly, string.Format("{0}|{1}|{2}", pos.x, pos.y, pos.z), RandomHelper.Range(6, 9), true);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEventWithDate("ClickBonus", "DailyGift");
            m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", "icon-daily gift-box");
        }

        void UpdateTime()
        {
            long now = long.Parse(GameExtensions.GetTimeStamp());
            // Timestamps are millisecond strings, and one day is 86,400,000 ms. Example: a claim
            // one hour ago leaves 82,800,000 ms, which the division turns into 82,800 seconds.
            long next = long.Parse(DataClassHandler<GameData>.data.lastDailyGiftTimeString) + 24 * 60 * 60 * 1000;
            long result = next - now;
            result /= 1000;
            // Zero or negative seconds means the day has passed and the gift can be claimed.
            if (result > 0)
            {
                m_LastTimeText.text = string.Format(TDLanguageTable.Get("Daily_button_3"), DateFormatHelper.FormatRemainTime(result));
                m_DailyButton.interactable = false;
                // The name check keeps the same sprite from being looked up again on every tick.
                if (!m_BoxImage.sprite.name.Equals("icon-daily gift-box"))
                {
                    m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", "icon-daily gift-box");
                }
            }
            else
            {
                m_LastTimeText.text = TDLanguageTable.Get("Daily_button_1");
                m_DailyButton.interactable = true;
                if (!m_BoxImage.sprite.name.Equals("icon-daily gift-box1"))
                {
                    m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", "icon-daily gift-box1");
                }
            }
        }

        /// <summary>
        /// Adapts the timer's callback signature to UpdateTime.
        /// </summary>
        void TimeUpdate(int t)
        {
            UpdateTime();
        }
    }
}
