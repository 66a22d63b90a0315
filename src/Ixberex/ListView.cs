using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A vertical list: SetDataCount(n) shows n cells made from m_CellPrefab under m_Content
    /// (reusing the cells it already has, hiding the extra ones) and hands each shown cell with
    /// its index to the cell renderer. Cell i sits at y = -i * m_CellSize.
    /// </summary>
    public class IUListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_CellPrefab;
        [SerializeField]
        private Transform m_Content;
        [SerializeField]
        private float m_CellSize = 100f;

        private readonly List<Transform> m_Cells = new List<Transform>();
        private Action<Transform, int> m_CellRenderer;
        private int m_DataCount;

        public void SetCellRenderer(Action<Transform, int> cellRenderer)
        {
            m_CellRenderer = cellRenderer;
        }

        public void SetDataCount(int count)
        {
            m_DataCount = count;
            while (m_Cells.Count < count)
            {
                GameObject cell = Instantiate(m_CellPrefab, m_Content, false);
                cell.transform.localPosition = new Vector3(0, -m_Cells.Count * m_CellSize, 0);
                m_Cells.Add(cell.transform);
            }
            for (int i = 0; i < m_Cells.Count; i++)
            {
                m_Cells[i].gameObject.SetActive(i < count);
            }
            for (int i = 0; i < count; i++)
            {
                m_CellRenderer(m_Cells[i], i);
            }
        }

        /// <summary>
        /// Scrolls the content so that cell index (at most the last) is at the top.
        /// </summary>
        public void MoveToTarget(int index)
        {
            index = Mathf.Clamp(index, 0, Mathf.Max(0, m_DataCount - 1));
            Vector3 pos = m_Content.localPosition;
            m_Content.localPosition = new Vector3(pos.x, index * m_CellSize, pos.z);
        }
    }

    public class USimpleListView : IUListView
    {
    }

    /// <summary>
    /// The base of a list's cell.
    /// </summary>
    public class IUListItemView : MonoBehaviour
    {
    }

    public class UListItemView : IUListItemView
    {
    }
}
