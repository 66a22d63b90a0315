/*
 * Dims the screen behind panels: the backdrop fades from transparent to 0.6 alpha over 0.4 s on
 * open, then back to 0 on close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class MyMaskPanel : AbstractPanel
    {
        [SerializeField]
        private RawImage m_BgImage;

        protected override void OnOpen()
        {
            m_BgImage.color = new Color(m_BgImage.color.r, m_BgImage.color.g, m_BgImage.color.b, 0);
            m_BgImage.DOFade(0.6f, 0.4f);
        }

        protected override void OnClose()
        {
            m_BgImage.DOFade(0, 0.4f);
        }
    }
}
