/*
 * Fades a full-screen mask from clear to opaque on open, over args[0] seconds or 1 second by
 * default. CloseSelf fades it back out over the given duration, then the hide animation closes the
 * panel.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game
{
    public class LoadingPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_ImgMask;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Kills any running fade first, so that reopening or closing mid-fade never leaves two
            // tweens fighting over the alpha.
            m_ImgMask.DOKill();
            m_ImgMask.color = Color.clear;
            float t = 1;
            if (args != null && args.Length > 0)
            {
                t = float.Parse(args[0].ToString());
            }
            m_ImgMask.DOFade(1, t);
        }

        public void CloseSelf(float duration)
        {
            m_ImgMask.DOKill();
            m_ImgMask.DOFade(0, duration).OnComplete(() =>
            {
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelShowComplete()
        {
            base.OnPanelShowComplete();
            
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
