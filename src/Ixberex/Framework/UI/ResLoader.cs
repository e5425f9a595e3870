using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads queued resource names through Resources.Load; a missing one is logged and skipped.
    /// </summary>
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
            if (string.IsNullOrEmpty(resName) || m_WaitList.Contains(resName) || m_Loaded.ContainsKey(resName))
            {
                return;
            }
            m_WaitList.Add(resName);
        }

        public void LoadSync()
        {
            for (int i = 0; i < m_WaitList.Count; i++)
            {
                Object res = Resources.Load(m_WaitList[i]);
                if (res == null)
                {
                    Log.w("ResLoader " + m_Name + ": resource not found: " + m_WaitList[i]);
                    continue;
                }
                m_Loaded[m_WaitList[i]] = res;
            }
            m_WaitList.Clear();
        }
    }

    /// <summary>
    /// Holds the common resources (the button sound) for the whole game.
    /// </summary>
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
}
