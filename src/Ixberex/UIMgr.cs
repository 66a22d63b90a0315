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
    /// children in order (the top one last). A panel is known by its uiID's name. Each frame the
    /// back key goes to the panels from the top down until one blocks it.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private const string VIEW_FOLDER = "UI/";

        private readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();
        private readonly Dictionary<AbstractPanel, List<AbstractPanel>> m_Dependents = new Dictionary<AbstractPanel, List<AbstractPanel>>();

        /// <summary>
        /// The open panels from the bottom up.
        /// </summary>
        public IList<AbstractPanel> panels
        {
            get { return m_Panels.AsReadOnly(); }
        }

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
            panel = CreatePanel(uiID, m_Panels.Count);
            if (panel != null)
            {
                panel.OpenByMgr(args);
            }
            return panel;
        }

        public AbstractPanel OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            AbstractPanel panel = OpenPanel(uiID, args);
            if (panel != null && listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            return FindPanel(uiID.ToString());
        }

        public AbstractPanel FindPanel(string uiName)
        {
            DropDestroyed();
            for (int i = 0; i < m_Panels.Count; i++)
            {
                if (m_Panels[i].uiName == uiName)
                {
                    return m_Panels[i];
                }
            }
            return null;
        }

        public void ClosePanel<T>(T uiID) where T : IConvertible
        {
            AbstractPanel panel = FindPanel(uiID);
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        /// <summary>
        /// Runs the panel's OnClose and BeforDestroy and destroys it; the panels it depended on
        /// close too when no other panel depends on them.
        /// </summary>
        public void ClosePanel(AbstractPanel panel)
        {
            if (panel == null || !m_Panels.Remove(panel))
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
            if (!m_Panels.Contains(owner))
            {
                return;
            }
            AbstractPanel depend = FindPanel(uiID);
            if (depend == null)
            {
                depend = CreatePanel(uiID, m_Panels.Count);
                if (depend == null)
                {
                    return;
                }
                depend.OpenByMgr(new object[0]);
                if (depend.isClosed)
                {
                    return;
                }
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
                m_Dependents.Remove(depend);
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

        private AbstractPanel CreatePanel<T>(T uiID, int index) where T : IConvertible
        {
            string uiName = uiID.ToString();
            GameObject prefab = Resources.Load<GameObject>(VIEW_FOLDER + uiName);
            if (prefab == null)
            {
                Log.e("UIMgr: no view " + VIEW_FOLDER + uiName);
                return null;
            }
            GameObject go = Instantiate(prefab, transform, false);
            go.name = uiName;
            AbstractPanel panel = go.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("UIMgr: view " + VIEW_FOLDER + uiName + " holds no AbstractPanel");
                Destroy(go);
                return null;
            }
            panel.uiID = uiID;
            m_Panels.Insert(index, panel);
            ApplyOrder();
            return panel;
        }

        /// <summary>
        /// Forgets panels destroyed without being closed (their object was destroyed directly).
        /// </summary>
        private void DropDestroyed()
        {
            if (m_Panels.RemoveAll(p => p == null) == 0)
            {
                return;
            }
            List<AbstractPanel> keys = new List<AbstractPanel>(m_Dependents.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] == null)
                {
                    m_Dependents.Remove(keys[i]);
                }
                else
                {
                    m_Dependents[keys[i]].RemoveAll(p => p == null);
                }
            }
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
            DropDestroyed();
            AbstractPanel[] open = m_Panels.ToArray();
            for (int i = open.Length - 1; i >= 0; i--)
            {
                if (!m_Panels.Contains(open[i]))
                {
                    continue;
                }
                if (open[i].OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    break;
                }
            }
        }
    }
}
