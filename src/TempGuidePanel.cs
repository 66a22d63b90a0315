/*
 * Tutorial hint that moves a hand image along the inspector-set points on a looping 2-second
 * curved path. It hides itself after more than two loops or when the mask is tapped, and the panel
 * closes once its hide animation finishes.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TempGuidePanel : AbstractAnimPanel
    {
        public Vector3[] points;
        [SerializeField]
        private Image m_Hand;
        [SerializeField]
        private Image m_ImgWave;
        [SerializeField]
        private Button m_BtnCloseMask;
        private int m_Count;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Count = 0;
            m_ImgWave.gameObject.SetActive(false);
            m_BtnCloseMask.onClick.AddListener(OnClickClose);
        }
        protected override void OnOpen()
        {
            base.OnOpen();
            // With no points set, the hand stays still and only the mask closes the guide.
            if (points != null && points.Length > 0)
            {
                m_Hand.GetComponent<RectTransform>().DOLocalPath(points, 2f, PathType.CatmullRom, PathMode.Full3D).SetLoops(-1, LoopType.Restart).OnStepComplete(() =>
                {
                    m_Count++;
                    // OnStepComplete fires after each loop, so the hide starts when the third loop
                    // ends.
                    if (m_Count > 2)
                    {
                        HideSelfWithAnim();
                    }
                });
            }
        }
        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnCloseMask.onClick.RemoveAllListeners();
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void OnClickClose()
        {
            HideSelfWithAnim();
        }
    }
}
