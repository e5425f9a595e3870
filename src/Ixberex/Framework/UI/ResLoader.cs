/*
 * Collects resource names in a wait list, loads them synchronously from Resources on LoadSync, and
 * keeps the loaded objects by name. ResHolder is a plain singleton holding one loader named
 * ResHolder; its AddRes queues a name without loading it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class ResLoader
    {
        private string m_Name;
        private List<string> m_WaitList = new List<string>();
        private Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public static ResLoader Allocate(string name)
        {
            return new ResLoader(name);
        }

        private ResLoader(string name)
        {
            m_Name = name;
        }

        public void Add2Load(string resName)
        {
            // Empty names, names already waiting and names already loaded are not queued again.
            if (!string.IsNullOrEmpty(resName) && !m_WaitList.Contains(resName) && !m_Loaded.ContainsKey(resName))
            {
                m_WaitList.Add(resName);
            }
        }

        public void LoadSync()
        {
            foreach (string resName in m_WaitList)
            {
                Object res = Resources.Load(resName);
                // A name that fails to load goes to Log.w and still leaves the wait list, so it is
                // not retried unless added again.
                if (res == null)
                {
                    Log.w("ResLoader " + m_Name + ": resource not found: " + resName);
                    continue;
                }
                m_Loaded[resName] = res;
            }
            m_WaitList.Clear();
        }
    }

    public class ResHolder : TSingleton<ResHolder>
    {
        private ResLoader m_Loader = ResLoader.Allocate("ResHolder");

        public ResLoader loader
        {
            get { return m_Loader; }
        }

        public void AddRes(string resName)
        {
            m_Loader.Add2Load(resName);
        }
    }

    public class SpritesHandler
    {
    }
}
