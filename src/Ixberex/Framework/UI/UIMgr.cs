using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private GameObject m_UIRoot;
        private Dictionary<object, AbstractPanel> m_OpenPanels = new Dictionary<object, AbstractPanel>();

        // Kept for the guide steps; nothing here blocks input by it.
        public PanelHideMask topPanelHideMask = PanelHideMask.None;

        public void OpenPanel<T>(T uiId, Action<AbstractPanel> listener = null, params object[] args)
        {
            DoOpenPanel(uiId, listener, args, null);
        }

        public void OpenTopPanel<T>(T uiId, Action<AbstractPanel> listener = null, params object[] args)
        {
            DoOpenPanel(uiId, listener, args, null);
        }

        public void ClosePanelAsUIID<T>(T uiId)
        {
            AbstractPanel panel;
            if (m_OpenPanels.TryGetValue(uiId, out panel))
            {
                m_OpenPanels.Remove(uiId);
                ClosePanel(panel);
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            if (panel == null || panel.isClosed)
            {
                return;
            }

            AbstractPanel current;
            if (panel.uiID != null && m_OpenPanels.TryGetValue(panel.uiID, out current) && current == panel)
            {
                m_OpenPanels.Remove(panel.uiID);
            }

            panel.DoClose();
            UnityEngine.Object.Destroy(panel.gameObject);
        }

        internal void OpenDependPanel(AbstractPanel owner, object uiId, Action<AbstractPanel> listener)
        {
            DoOpenPanel(uiId, listener, new object[0], owner);
        }

        private void DoOpenPanel(object uiId, Action<AbstractPanel> listener, object[] args, AbstractPanel owner)
        {
            PanelData data = UIDataTable.Get(uiId);
            if (data == null)
            {
                Log.e("UIMgr: panel not registered: " + (uiId == null ? "null" : uiId.GetType().Name + "." + uiId));
                return;
            }

            AbstractPanel panel;
            m_OpenPanels.TryGetValue(uiId, out panel);
            if (panel == null)
            {
                panel = CreatePanel(data.resourcePath);
                if (panel == null)
                {
                    return;
                }
                m_OpenPanels[uiId] = panel;
                panel.DoInit(uiId);
            }

            panel.transform.SetAsLastSibling();
            if (owner != null)
            {
                // A depend panel (a mask) sits just under the panel that opened it.
                owner.AddDependPanel(panel);
                owner.transform.SetAsLastSibling();
            }

            panel.DoOpen(args);

            if (listener != null && !panel.isClosed)
            {
                listener(panel);
            }
        }

        private AbstractPanel CreatePanel(string path)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Log.e("UIMgr: panel prefab not found: " + path);
                return null;
            }

            if (m_UIRoot == null)
            {
                m_UIRoot = new GameObject("UIRoot");
                UnityEngine.Object.DontDestroyOnLoad(m_UIRoot);
            }

            GameObject obj = UnityEngine.Object.Instantiate(prefab, m_UIRoot.transform);
            obj.name = prefab.name;

            AbstractPanel panel = obj.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("UIMgr: no AbstractPanel on prefab: " + path);
                UnityEngine.Object.Destroy(obj);
            }
            return panel;
        }
    }
}
