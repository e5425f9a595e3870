using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Clones of one prefab. Free clones wait inactive under the holder; Allocate hands one out
    /// active (a new clone when none is free), Recycle takes it back, keeping at most maxCount.
    /// </summary>
    public class GameObjectPool
    {
        private string m_Name;
        private GameObject m_Prefab;
        private int m_MaxCount;
        private Transform m_Holder;
        private Stack<GameObject> m_FreeObjects = new Stack<GameObject>();
        private HashSet<GameObject> m_Created = new HashSet<GameObject>();

        public GameObjectPool(string name, GameObject prefab, int maxCount, int initCount, Transform holder)
        {
            m_Name = name;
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

        public string name
        {
            get { return m_Name; }
        }

        public bool Contains(GameObject obj)
        {
            return m_Created.Contains(obj);
        }

        public GameObject Allocate()
        {
            GameObject obj = null;
            while (obj == null && m_FreeObjects.Count > 0)
            {
                obj = m_FreeObjects.Pop();
            }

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

        /// <summary>
        /// Destroys the free clones.
        /// </summary>
        public void Clear()
        {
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
