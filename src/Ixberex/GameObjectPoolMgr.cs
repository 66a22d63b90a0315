/*
 * Reuses instantiated prefab copies: Allocate pops a recycled object for the prefab name or
 * instantiates a new one and records its name, and Recycle looks that name up to push the object
 * back onto the matching stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Pools of objects made from the views Resources/&lt;prefab name&gt;. A recycled object is
    /// deactivated and kept under the manager until allocated again.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private readonly Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> m_PoolNames = new Dictionary<GameObject, string>();

        public GameObject Allocate(string prefabName)
        {
            Stack<GameObject> pool;
            if (m_Pools.TryGetValue(prefabName, out pool) && pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                pooled.SetActive(true);
                return pooled;
            }
            GameObject go = Instantiate(Resources.Load<GameObject>(prefabName));
            // Only newly instantiated objects are recorded; a pooled one keeps its earlier entry,
            // so Recycle finds its pool every time it comes back.
            m_PoolNames[go] = prefabName;
            return go;
        }

        public void Recycle(GameObject go)
        {
            // The dictionary indexer throws for an object that Allocate did not make.
            string prefabName = m_PoolNames[go];
            Stack<GameObject> pool;
            if (!m_Pools.TryGetValue(prefabName, out pool))
            {
                pool = new Stack<GameObject>();
                m_Pools.Add(prefabName, pool);
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            pool.Push(go);
        }
    }
}
