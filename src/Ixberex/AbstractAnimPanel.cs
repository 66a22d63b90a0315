using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A panel that scales in when opened (OnPanelShowBegin, then OnPanelShowComplete) and scales
    /// out through HideSelfWithAnim (OnPanelHideBegin, then OnPanelHideComplete).
    /// </summary>
    public abstract class AbstractAnimPanel : AbstractPanel
    {
        private const float ANIM_TIME = 0.2f;
        private const float SHOW_START_SCALE = 0.5f;

        private bool m_Hiding;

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
        /// Plays the hide tween; does nothing while already hiding.
        /// </summary>
        public void HideSelfWithAnim()
        {
            if (m_Hiding)
            {
                return;
            }
            m_Hiding = true;
            OnPanelHideBegin();
            transform.DOKill();
            transform.DOScale(Vector3.zero, ANIM_TIME).OnComplete(OnPanelHideComplete);
        }

        internal override void OnOpenComplete()
        {
            transform.localScale = Vector3.one * SHOW_START_SCALE;
            OnPanelShowBegin();
            transform.DOScale(Vector3.one, ANIM_TIME).OnComplete(OnPanelShowComplete);
        }
    }
}
