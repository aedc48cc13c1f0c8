// Stand-in for the Ixberex framework (in-house): GameObjectPoolMgr, named pools of prefab copies.
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private class Pool
        {
            public GameObject prefab;
            public int max;
            public readonly List<GameObject> free = new List<GameObject>();
        }

        private readonly Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();
        // Copies handed out or kept, with the pool they belong to.
        private readonly Dictionary<GameObject, Pool> m_Owners = new Dictionary<GameObject, Pool>();

        // A pool that already exists is kept as it is; `init` copies are not made ahead of time.
        public void AddPool(string name, GameObject prefab, int max, int init)
        {
            if (prefab == null)
            {
                Log.e("AddPool " + name + ": prefab is null");
                return;
            }
            if (!m_Pools.ContainsKey(name))
            {
                m_Pools.Add(name, new Pool { prefab = prefab, max = max });
            }
        }

        // An active copy: a recycled one if there is one, else a new one. Null when the pool does not exist.
        public GameObject Allocate(string name)
        {
            Pool pool;
            if (!m_Pools.TryGetValue(name, out pool))
            {
                Log.e("GameObjectPool not found: " + name);
                return null;
            }
            pool.free.RemoveAll(go => go == null);
            GameObject result;
            if (pool.free.Count > 0)
            {
                result = pool.free[pool.free.Count - 1];
                pool.free.RemoveAt(pool.free.Count - 1);
                result.transform.SetParent(null);
                result.SetActive(true);
            }
            else
            {
                result = Instantiate(pool.prefab);
                m_Owners[result] = pool;
            }
            return result;
        }

        // Deactivates the copy and keeps it under the pool object; one beyond the pool's max is destroyed.
        public void Recycle(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            Pool pool;
            if (!m_Owners.TryGetValue(go, out pool))
            {
                Log.w("Recycle: " + go.name + " was not allocated from a pool");
                Destroy(go);
                return;
            }
            if (pool.free.Contains(go))
            {
                return;
            }
            if (pool.free.Count >= pool.max)
            {
                m_Owners.Remove(go);
                Destroy(go);
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(transform);
            pool.free.Add(go);
        }
    }
}
