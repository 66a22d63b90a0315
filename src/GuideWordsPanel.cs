/*
 * Shows a tutorial speech frame with a localized title and text, and slides the frame to a target
 * position read from the open arguments. Update compares the target with the last position the
 * frame moved to. A new target kills any running tween and starts a fresh 0.3-second move; an
 * unchanged target does nothing.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnMask;
        [SerializeField]
        private Image m_IconDirector;
        [SerializeField]
        private Text m_TxtTitle;
        [SerializeField]
        private Text m_TxtWords;
        [SerializeField]
        protected Transform m_TrsWordsFrame;

        [SerializeField]
        protected Vector3 m_TarPos;
        protected Vector3 m_OldPos = Vector3.zero;

        protected override void OnPanelOpen(params object[] args)
        {
            // Needs at least four arguments: args[1] and args[2] are language keys, and args[3] is
            // a position string split on '|'. With fewer, the method returns and nothing changes.
            if(args == null || args.Length < 4)
            {
                return;
            }
            m_TxtTitle.text = TDLanguageTable.Get(args[1].ToString());
            m_TxtWords.text = TDLanguageTable.Get(args[2].ToString());
            m_TarPos = Helper.String2Vector2(args[3].ToString(),'|');
            m_BtnMask.gameObject.SetActive(true);
            // An optional fifth argument is parsed as a bool; false hides the click mask.
            if (args.Length > 4)
            {
                bool show = bool.Parse(args[4].ToString());
                m_BtnMask.gameObject.SetActive(show);
            }
            Update();
        }

        private void Update()
        {
            if(m_TarPos.x != m_OldPos.x || m_TarPos.y != m_OldPos.y)
            {
                m_TrsWordsFrame.transform.DOKill();
                m_TrsWordsFrame.transform.DOLocalMove(m_TarPos, 0.3f);
                m_OldPos = m_TarPos;
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }

}
