using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    public enum BackKeyCodeResult
    {
        NONE,
        PROCESS_AND_BLOCK,
    }

    /// <summary>
    /// A panel opened by UIMgr. Hooks: OnUIInit once, then OnOpen and OnPanelOpen(args) on the
    /// first open, OnPanelOpen(args) again when reopened while open; OnClose and BeforDestroy
    /// when closed.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        private const float SUB_ELEMENT_ANIM_TIME = 0.2f;

        private bool m_Inited;
        private bool m_Closed;
        private ResLoader m_Loader;
        private Dictionary<Transform, Vector3> m_SubElementScales;

        public IConvertible uiID { get; internal set; }

        public string uiName
        {
            get { return uiID == null ? name : uiID.ToString(); }
        }

        public bool isClosed
        {
            get { return m_Closed; }
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void BeforDestroy()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        /// <summary>
        /// Sprites are found by name; art is resolved through Resources, so the panel's own and
        /// the global sprites share one lookup.
        /// </summary>
        public Sprite FindSprite(string spriteName, bool global = false)
        {
            if (m_Loader == null)
            {
                m_Loader = ResLoader.Allocate(uiName);
            }
            return m_Loader.FindSprite(null, spriteName);
        }

        /// <summary>
        /// Opens a panel this one depends on (such as EngineUI.MaskPanel) next to it: sortingOrder
        /// -1 puts it just under this panel, 0 or more that many places above.
        /// </summary>
        protected void OpenDependPanel<T>(T uiID, int sortingOrder = -1) where T : IConvertible
        {
            UIMgr.S.OpenDependPanel(this, uiID, sortingOrder);
        }

        protected void CloseDependPanel<T>(T uiID) where T : IConvertible
        {
            UIMgr.S.CloseDependPanel(this, uiID);
        }

        protected void CloseSelfPanel()
        {
            UIMgr.S.ClosePanel(this);
        }

        /// <summary>
        /// Shows every descendant named elementName, scaling one hidden by HideSubElements back up
        /// to its size.
        /// </summary>
        protected void ShowSubElements(string elementName)
        {
            List<Transform> elements = FindSubElements(elementName);
            for (int i = 0; i < elements.Count; i++)
            {
                Transform trs = elements[i];
                trs.gameObject.SetActive(true);
                Vector3 scale;
                if (m_SubElementScales != null && m_SubElementScales.TryGetValue(trs, out scale))
                {
                    trs.DOKill();
                    trs.DOScale(scale, SUB_ELEMENT_ANIM_TIME);
                }
            }
        }

        /// <summary>
        /// Scales every descendant named elementName down and deactivates it; onComplete runs once
        /// they are all hidden (at once when there is none).
        /// </summary>
        protected void HideSubElements(string elementName, Action onComplete = null)
        {
            List<Transform> elements = FindSubElements(elementName);
            if (elements.Count == 0)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }
            if (m_SubElementScales == null)
            {
                m_SubElementScales = new Dictionary<Transform, Vector3>();
            }
            int left = elements.Count;
            for (int i = 0; i < elements.Count; i++)
            {
                Transform trs = elements[i];
                if (m_SubElementScales.ContainsKey(trs))
                {
                    trs.DOKill();
                }
                else
                {
                    m_SubElementScales.Add(trs, trs.localScale);
                }
                trs.DOScale(Vector3.zero, SUB_ELEMENT_ANIM_TIME).OnComplete(() =>
                {
                    trs.gameObject.SetActive(false);
                    left--;
                    if (left == 0 && onComplete != null)
                    {
                        onComplete();
                    }
                });
            }
        }

        private List<Transform> FindSubElements(string elementName)
        {
            List<Transform> result = new List<Transform>();
            CollectSubElements(transform, elementName, result);
            return result;
        }

        private static void CollectSubElements(Transform parent, string elementName, List<Transform> result)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == elementName)
                {
                    result.Add(child);
                }
                CollectSubElements(child, elementName, result);
            }
        }

        internal void OpenByMgr(object[] args)
        {
            if (!m_Inited)
            {
                m_Inited = true;
                OnUIInit();
            }
            OnOpen();
            OnPanelOpen(args);
            OnOpenComplete(true);
        }

        internal void ReopenByMgr(object[] args)
        {
            OnPanelOpen(args);
            OnOpenComplete(false);
        }

        internal void CloseByMgr()
        {
            m_Closed = true;
            OnClose();
            BeforDestroy();
        }

        /// <summary>
        /// Runs after the open hooks; firstOpen is false when an open panel was opened again.
        /// </summary>
        internal virtual void OnOpenComplete(bool firstOpen)
        {
        }
    }
}
