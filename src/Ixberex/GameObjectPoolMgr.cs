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
            if (m_Pools.TryGetValue(prefabName, out pool))
            {
                while (pool.Count > 0)
                {
                    GameObject pooled = pool.Pop();
                    if (pooled != null)
                    {
                        pooled.SetActive(true);
                        return pooled;
                    }
                }
            }
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Log.e("GameObjectPoolMgr: no view " + prefabName);
                return null;
            }
            GameObject go = Instantiate(prefab);
            m_PoolNames[go] = prefabName;
            return go;
        }

        public void Recycle(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            string prefabName;
            if (!m_PoolNames.TryGetValue(go, out prefabName))
            {
                prefabName = go.name.Replace("(Clone)", string.Empty);
                m_PoolNames[go] = prefabName;
            }
            Stack<GameObject> pool;
            if (!m_Pools.TryGetValue(prefabName, out pool))
            {
                pool = new Stack<GameObject>();
                m_Pools.Add(prefabName, pool);
            }
            if (pool.Contains(go))
            {
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            pool.Push(go);
        }
    }
}
