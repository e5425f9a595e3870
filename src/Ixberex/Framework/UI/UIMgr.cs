using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Opens and closes panels. Each open panel is an instance of its registered prefab under the
    /// "UIRoot" object, named as the prefab root; one instance per panel id. The last child of
    /// UIRoot is the top panel.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private GameObject m_UIRoot;
        private Dictionary<object, AbstractPanel> m_OpenPanels = new Dictionary<object, AbstractPanel>();
        private PanelHideMask m_TopPanelHideMask = PanelHideMask.None;

        /// <summary>
        /// Kept for the guide steps; nothing here blocks input by it.
        /// </summary>
        public PanelHideMask topPanelHideMask
        {
            get { return m_TopPanelHideMask; }
            set { m_TopPanelHideMask = value; }
        }

        public Transform uiRoot
        {
            get
            {
                if (m_UIRoot == null)
                {
                    m_UIRoot = new GameObject("UIRoot");
                    UnityEngine.Object.DontDestroyOnLoad(m_UIRoot);
                }
                return m_UIRoot.transform;
            }
        }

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
                if (panel == null)
                {
                    m_OpenPanels.Remove(uiId);
                    return;
                }
                ClosePanel(panel);
            }
        }

        /// <summary>
        /// Calls the panel's OnClose, unregisters its events, closes the panels that only it
        /// depended on, then destroys its object.
        /// </summary>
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
            if (m_OpenPanels.TryGetValue(uiId, out panel) && panel == null)
            {
                m_OpenPanels.Remove(uiId);
            }

            if (panel == null)
            {
                panel = CreatePanel(data);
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

        private AbstractPanel CreatePanel(PanelData data)
        {
            string path = data.resourcePath;
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Log.e("UIMgr: panel prefab not found: " + path);
                return null;
            }

            GameObject obj = UnityEngine.Object.Instantiate(prefab, uiRoot);
            obj.name = prefab.name;

            AbstractPanel panel = obj.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("UIMgr: no AbstractPanel on prefab: " + path);
                UnityEngine.Object.Destroy(obj);
                return null;
            }
            return panel;
        }
    }
}
