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
        /// The panel's own and the global sprites share one lookup by name.
        /// </summary>
        public Sprite FindSprite(string spriteName, bool global = false)
        {
            return ResLoader.Allocate().FindSprite(null, spriteName);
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
        /// Shows every descendant named elementName, scaling it back up from a hide.
        /// </summary>
        protected void ShowSubElements(string elementName)
        {
            foreach (Transform trs in FindSubElements(elementName))
            {
                trs.gameObject.SetActive(true);
                trs.DOKill();
                trs.DOScale(Vector3.one, SUB_ELEMENT_ANIM_TIME);
            }
        }

        /// <summary>
        /// Scales every descendant named elementName down and deactivates it; onComplete runs once
        /// they are all hidden.
        /// </summary>
        protected void HideSubElements(string elementName, Action onComplete = null)
        {
            List<Transform> elements = FindSubElements(elementName);
            int left = elements.Count;
            foreach (Transform trs in elements)
            {
                trs.DOKill();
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
            OnUIInit();
            OnOpen();
            OnPanelOpen(args);
            OnOpenComplete();
        }

        internal void ReopenByMgr(object[] args)
        {
            OnPanelOpen(args);
        }

        internal void CloseByMgr()
        {
            OnClose();
            BeforDestroy();
        }

        /// <summary>
        /// Runs after the open hooks (not on a reopen).
        /// </summary>
        internal virtual void OnOpenComplete()
        {
        }
    }
}
