using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Named pools of game objects. Allocate(name) of a pool that does not exist loads the prefab
    /// "Effects/" + name from Resources and makes its pool; no such prefab gives null.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private const string EFFECT_PATH = "Effects/";
        private const int EFFECT_POOL_MAX = 10;

        private Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();
        private HashSet<string> m_MissingNames = new HashSet<string>();

        /// <summary>
        /// A pool of that name made before is replaced (its free objects destroyed).
        /// </summary>
        public GameObjectPool CreatePool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            GameObjectPool old;
            if (m_Pools.TryGetValue(poolName, out old))
            {
                old.Clear();
            }

            GameObjectPool pool = new GameObjectPool(poolName, prefab, maxCount, initCount, transform);
            m_Pools[poolName] = pool;
            return pool;
        }

        public GameObject Allocate(string poolName)
        {
            GameObjectPool pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
            {
                if (m_MissingNames.Contains(poolName))
                {
                    return null;
                }

                GameObject prefab = Resources.Load<GameObject>(EFFECT_PATH + poolName);
                if (prefab == null)
                {
                    m_MissingNames.Add(poolName);
                    Log.w("GameObjectPoolMgr: no pool or prefab for " + poolName);
                    return null;
                }
                pool = CreatePool(poolName, prefab, EFFECT_POOL_MAX, 0);
            }
            return pool.Allocate();
        }

        /// <summary>
        /// Returns the object to its pool; an object of no pool is destroyed.
        /// </summary>
        public void Recycle(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }

            foreach (GameObjectPool pool in m_Pools.Values)
            {
                if (pool.Contains(obj))
                {
                    pool.Recycle(obj);
                    return;
                }
            }
            Object.Destroy(obj);
        }
    }
}
