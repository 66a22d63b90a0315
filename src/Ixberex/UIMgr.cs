using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The framework's own panels; views are Resources/UI/&lt;member name&gt;.
    /// </summary>
    public enum EngineUI
    {
        MaskPanel = 1,
    }

    /// <summary>
    /// Opens panels from their views under its own object, which holds the open panels as
    /// children in order (the top one last). A panel's object is named after its uiID. Each frame
    /// the back key goes to the panels from the top down until one blocks it.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private const string VIEW_FOLDER = "UI/";

        private readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();
        private readonly Dictionary<AbstractPanel, List<AbstractPanel>> m_Dependents = new Dictionary<AbstractPanel, List<AbstractPanel>>();

        public AbstractPanel OpenPanel<T>(T uiID, params object[] args) where T : IConvertible
        {
            AbstractPanel panel = FindPanel(uiID);
            if (panel != null)
            {
                m_Panels.Remove(panel);
                m_Panels.Add(panel);
                ApplyOrder();
                panel.ReopenByMgr(args);
                return panel;
            }
            panel = CreatePanel(uiID);
            panel.OpenByMgr(args);
            return panel;
        }

        public AbstractPanel OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            AbstractPanel panel = OpenPanel(uiID, args);
            if (listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            string uiName = uiID.ToString();
            return m_Panels.Find(p => p.name == uiName);
        }

        /// <summary>
        /// Runs the panel's OnClose and BeforDestroy and destroys it; the panels it depended on
        /// close too when no other panel depends on them.
        /// </summary>
        public void ClosePanel(AbstractPanel panel)
        {
            if (!m_Panels.Remove(panel))
            {
                return;
            }
            panel.CloseByMgr();
            List<AbstractPanel> depends = new List<AbstractPanel>();
            foreach (KeyValuePair<AbstractPanel, List<AbstractPanel>> pair in m_Dependents)
            {
                if (pair.Value.Contains(panel))
                {
                    depends.Add(pair.Key);
                }
            }
            for (int i = 0; i < depends.Count; i++)
            {
                ReleaseDepend(depends[i], panel);
            }
            m_Dependents.Remove(panel);
            Destroy(panel.gameObject);
        }

        /// <summary>
        /// Opens uiID (once, however many panels depend on it) and places it beside owner:
        /// sortingOrder -1 just under it, 0 or more that many places above it.
        /// </summary>
        internal void OpenDependPanel<T>(AbstractPanel owner, T uiID, int sortingOrder) where T : IConvertible
        {
            AbstractPanel depend = FindPanel(uiID);
            if (depend == null)
            {
                depend = CreatePanel(uiID);
                depend.OpenByMgr(new object[0]);
            }
            List<AbstractPanel> owners;
            if (!m_Dependents.TryGetValue(depend, out owners))
            {
                owners = new List<AbstractPanel>();
                m_Dependents.Add(depend, owners);
            }
            owners.Remove(owner);
            owners.Add(owner);
            PlaceBeside(depend, owner, sortingOrder);
        }

        internal void CloseDependPanel<T>(AbstractPanel owner, T uiID) where T : IConvertible
        {
            AbstractPanel depend = FindPanel(uiID);
            if (depend != null)
            {
                ReleaseDepend(depend, owner);
            }
        }

        private void ReleaseDepend(AbstractPanel depend, AbstractPanel owner)
        {
            List<AbstractPanel> owners;
            if (!m_Dependents.TryGetValue(depend, out owners) || !owners.Remove(owner))
            {
                return;
            }
            if (owners.Count == 0)
            {
                ClosePanel(depend);
            }
            else
            {
                PlaceBeside(depend, owners[owners.Count - 1], -1);
            }
        }

        private void PlaceBeside(AbstractPanel panel, AbstractPanel owner, int sortingOrder)
        {
            m_Panels.Remove(panel);
            int index = m_Panels.IndexOf(owner) + 1 + sortingOrder;
            m_Panels.Insert(Mathf.Clamp(index, 0, m_Panels.Count), panel);
            ApplyOrder();
        }

        private AbstractPanel CreatePanel<T>(T uiID) where T : IConvertible
        {
            string uiName = uiID.ToString();
            GameObject go = Instantiate(Resources.Load<GameObject>(VIEW_FOLDER + uiName), transform, false);
            go.name = uiName;
            AbstractPanel panel = go.GetComponent<AbstractPanel>();
            m_Panels.Add(panel);
            return panel;
        }

        private void ApplyOrder()
        {
            for (int i = 0; i < m_Panels.Count; i++)
            {
                m_Panels[i].transform.SetAsLastSibling();
            }
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            for (int i = m_Panels.Count - 1; i >= 0; i--)
            {
                if (m_Panels[i].OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    break;
                }
            }
        }
    }
}
