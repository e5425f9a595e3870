/*
 * Reuses instantiated GameObjects through named pools whose objects are parented under the
 * manager. Allocate on an unknown name loads a prefab from Resources/Effects and creates a pool on
 * demand. Recycle returns an object to the pool whose set holds it, or destroys it. Each pool
 * keeps a stack of inactive free objects, capped by maxCount, and a set of the objects it created
 * and has not destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();
        private HashSet<string> m_MissingNames = new HashSet<string>();

        public GameObjectPool CreatePool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            GameObjectPool old;
            // Replacing a pool destroys the old pool's free objects. Objects it had handed out
            // stay alive, belong to no listed pool and are destroyed when recycled.
            if (m_Pools.TryGetValue(poolName, out old))
            {
                old.Clear();
            }

            GameObjectPool pool = new GameObjectPool(prefab, maxCount, initCount, transform);
            m_Pools[poolName] = pool;
            return pool;
        }

        public GameObject Allocate(string poolName)
        {
            GameObjectPool pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
            {
                // Names with no prefab are remembered, so each missing name is looked up in
                // Resources once and afterwards returns null at once.
                if (m_MissingNames.Contains(poolName))
                {
                    return null;
                }

                GameObject prefab = Resources.Load<GameObject>("Effects/" + poolName);
                if (prefab == null)
                {
                    m_MissingNames.Add(poolName);
                    Log.w("GameObjectPoolMgr: no pool or prefab for " + poolName);
                    return null;
                }
                // Pools created on demand hold at most 10 free objects and start empty.
                pool = CreatePool(poolName, prefab, 10, 0);
            }
            return pool.Allocate();
        }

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

    public class GameObjectPool
    {
        private GameObject m_Prefab;
        private int m_MaxCount;
        private Transform m_Holder;
        private Stack<GameObject> m_FreeObjects = new Stack<GameObject>();
        private HashSet<GameObject> m_Created = new HashSet<GameObject>();

        public GameObjectPool(GameObject prefab, int maxCount, int initCount, Transform holder)
        {
            m_Prefab = prefab;
            m_MaxCount = maxCount;
            m_Holder = holder;

            for (int i = 0; i < initCount && i < maxCount; i++)
            {
                GameObject obj = CreateObject();
                if (obj == null)
                {
                    break;
                }
                obj.SetActive(false);
                m_FreeObjects.Push(obj);
            }
        }

        public bool Contains(GameObject obj)
        {
            return m_Created.Contains(obj);
        }

        public GameObject Allocate()
        {
            GameObject obj = null;
            // Free entries destroyed since recycling compare equal to null under Unity, so they
            // are popped and skipped.
            while (obj == null && m_FreeObjects.Count > 0)
            {
                obj = m_FreeObjects.Pop();
            }

            // With no free object left, a new one is made; the cap limits only free objects, not
            // how many can be handed out.
            if (obj == null)
            {
                obj = CreateObject();
                if (obj == null)
                {
                    return null;
                }
            }

            obj.SetActive(true);
            return obj;
        }

        public void Recycle(GameObject obj)
        {
            if (obj == null || m_FreeObjects.Contains(obj))
            {
                return;
            }

            // With maxCount 10 and 10 objects already free, the next recycled object is destroyed
            // instead of stored.
            if (m_FreeObjects.Count >= m_MaxCount)
            {
                m_Created.Remove(obj);
                Object.Destroy(obj);
                return;
            }

            m_Created.Add(obj);
            obj.SetActive(false);
            obj.transform.SetParent(m_Holder);
            m_FreeObjects.Push(obj);
        }

        public void Clear()
        {
            // Only free objects are destroyed; objects handed out keep their entries in m_Created.
            while (m_FreeObjects.Count > 0)
            {
                GameObject obj = m_FreeObjects.Pop();
                m_Created.Remove(obj);
                if (obj != null)
                {
                    Object.Destroy(obj);
                }
            }
        }

        private GameObject CreateObject()
        {
            if (m_Prefab == null)
            {
                return null;
            }
            GameObject obj = Object.Instantiate(m_Prefab, m_Holder);
            obj.name = m_Prefab.name;
            m_Created.Add(obj);
            return obj;
        }
    }
}
