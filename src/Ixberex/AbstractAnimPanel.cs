using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A panel that scales in when opened (OnPanelShowBegin, then OnPanelShowComplete) and scales
    /// out through HideSelfWithAnim (OnPanelHideBegin, then OnPanelHideComplete, then it closes).
    /// </summary>
    public abstract class AbstractAnimPanel : AbstractPanel
    {
        private const float ANIM_TIME = 0.2f;
        private const float SHOW_START_SCALE = 0.5f;

        private bool m_Hiding;
        private int m_AnimVersion;

        protected virtual void OnPanelShowBegin()
        {
        }

        protected virtual void OnPanelShowComplete()
        {
        }

        protected virtual void OnPanelHideBegin()
        {
        }

        protected virtual void OnPanelHideComplete()
        {
        }

        /// <summary>
        /// Plays the hide tween and closes the panel at its end; does nothing while already hiding
        /// or once closed.
        /// </summary>
        public void HideSelfWithAnim()
        {
            if (m_Hiding || isClosed)
            {
                return;
            }
            m_Hiding = true;
            int version = ++m_AnimVersion;
            OnPanelHideBegin();
            if (version != m_AnimVersion || isClosed)
            {
                return;
            }
            transform.DOScale(Vector3.zero, ANIM_TIME).OnComplete(() =>
            {
                if (version != m_AnimVersion || isClosed)
                {
                    return;
                }
                m_Hiding = false;
                OnPanelHideComplete();
                if (!isClosed)
                {
                    CloseSelfPanel();
                }
            });
        }

        internal override void OnOpenComplete(bool firstOpen)
        {
            if (firstOpen || m_Hiding)
            {
                m_Hiding = false;
                PlayShow();
            }
        }

        private void PlayShow()
        {
            int version = ++m_AnimVersion;
            if (transform.localScale.x >= SHOW_START_SCALE)
            {
                transform.localScale = Vector3.one * SHOW_START_SCALE;
            }
            OnPanelShowBegin();
            transform.DOScale(Vector3.one, ANIM_TIME).OnComplete(() =>
            {
                if (version == m_AnimVersion && !isClosed)
                {
                    OnPanelShowComplete();
                }
            });
        }
    }
}
