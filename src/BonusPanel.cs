/*
 * Drives the BaseBonusItem cards under this panel, inactive ones included, through the panel's
 * lifecycle. On init each card is told whether today is a new day for this view, then initialised.
 * Cards are then opened, closed and torn down along with the panel. A GamingPanel passed as the
 * first open argument is shown again as soon as closing starts. The day is stored in PlayerPrefs
 * under the view's object name, so each view keeps its own day.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The shop and the wheel (both views of this class): runs the BaseBonusItem cards below it and
    /// shows GamingPanel again on close.
    /// </summary>
    public class BonusPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        private BaseBonusItem[] m_Items;
        private GamingPanel m_GamingPanel;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(CloseSelf);

            // Computed once, before any card's OnInit. The check also stores today, so a second
            // init on the same day gets false.
            bool newDay = IsNewDay();
            // Passing true includes inactive cards, so hidden cards also receive every lifecycle
            // call.
            m_Items = GetComponentsInChildren<BaseBonusItem>(true);
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].IsNewDay(newDay);
                m_Items[i].OnInit();
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].OnOpen();
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if (args != null && args.Length > 0)
            {
                // The as cast yields null for any other argument type, and then no panel is shown
                // on close.
                m_GamingPanel = args[0] as GamingPanel;
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].OnClose();
            }
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnClose.onClick.RemoveAllListeners();
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].BeforeDestroy();
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelf();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        /// <summary>
        /// True when the date this view was last opened, kept in PlayerPrefs, is not today; today
        /// is then kept.
        /// </summary>
        private bool IsNewDay()
        {
            // The object's name is part of the key, so each view that uses this class has its own
            // stored day.
            string key = string.Format("BonusPanelOpenDay_{0}", name);
            // Today as an eight-digit local date. Dates are compared only as text for equality.
            string today = DateTime.Now.ToString("yyyyMMdd");
            // On the first ever open the stored value is empty, which never equals today, so the
            // result is true.
            bool newDay = PlayerPrefs.GetString(key, string.Empty) != today;
            PlayerPrefs.SetString(key, today);
            return newDay;
        }

        private void CloseSelf()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Side");
            HideSelfWithAnim();
            // The GamingPanel is shown as the hide animation starts, not when it completes.
            if (m_GamingPanel != null)
            {
                m_GamingPanel.Show(true);
            }
        }
    }
}
