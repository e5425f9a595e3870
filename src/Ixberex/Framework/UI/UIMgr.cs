/*
 * Opens and closes panels as prefab instances under a lazily built UIRoot that survives scene
 * loads, split into a normal layer and a top layer. Opening looks up the id's PanelData and reuses
 * the panel open under that id or instantiates its prefab. It then moves the panel last in its
 * layer, runs DoOpen and, if the panel stayed open, calls the listener. Panels are tracked by id,
 * so one id has at most one open panel. Closing removes the entry, runs DoClose and destroys the
 * GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private GameObject m_UIRoot;
        // Panels opened with OpenPanel, and above all of them those opened with OpenTopPanel.
        private Transform m_PanelLayer;
        private CanvasGroup m_TopPanelLayer;
        private PanelHideMask m_TopPanelHideMask = PanelHideMask.None;
        private Dictionary<object, AbstractPanel> m_OpenPanels = new Dictionary<object, AbstractPanel>();

        // UnInteractive: the top panels take no input until it is None again.
        public PanelHideMask topPanelHideMask
        {
            get { return m_TopPanelHideMask; }
            set
            {
                m_TopPanelHideMask = value;
                // Calling Layer makes sure the top layer and its CanvasGroup exist before
                // interactable is set.
                Layer(true);
                m_TopPanelLayer.interactable = value == PanelHideMask.None;
            }
        }

        public void OpenPanel<T>(T uiId, Action<AbstractPanel> listener = null, params object[] args)
        {
            DoOpenPanel(uiId, listener, args, null, Layer(false));
        }

        public void OpenTopPanel<T>(T uiId, Action<AbstractPanel> listener = null, params object[] args)
        {
            DoOpenPanel(uiId, listener, args, null, Layer(true));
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
            // A second close does nothing, since DoClose sets isClosed.
            if (panel == null || panel.isClosed)
            {
                return;
            }

            AbstractPanel current;
            // Removes the entry only if it still maps to this very panel, so closing an older
            // panel never drops a newer one under the same id.
            if (panel.uiID != null && m_OpenPanels.TryGetValue(panel.uiID, out current) && current == panel)
            {
                m_OpenPanels.Remove(panel.uiID);
            }

            panel.DoClose();
            UnityEngine.Object.Destroy(panel.gameObject);
        }

        internal void OpenDependPanel(AbstractPanel owner, object uiId, Action<AbstractPanel> listener)
        {
            // The depend panel goes into the owner's parent, so it shares the owner's layer and is
            // ordered among its siblings.
            DoOpenPanel(uiId, listener, new object[0], owner, owner.transform.parent);
        }

        private void DoOpenPanel(object uiId, Action<AbstractPanel> listener, object[] args, AbstractPanel owner, Transform layer)
        {
            PanelData data = UIDataTable.Get(uiId);
            if (data == null)
            {
                Log.e("UIMgr: panel not registered: " + (uiId == null ? "null" : uiId.GetType().Name + "." + uiId));
                return;
            }

            AbstractPanel panel;
            m_OpenPanels.TryGetValue(uiId, out panel);
            // Reopening an open id reuses the instance without DoInit, so OnUIInit runs once per
            // instance while OnPanelOpen runs on every open.
            if (panel == null)
            {
                panel = CreatePanel(data.resourcePath, layer);
                if (panel == null)
                {
                    return;
                }
                m_OpenPanels[uiId] = panel;
                panel.DoInit(uiId);
            }

            // Also reparents a reused panel, so opening a normal-layer id with OpenTopPanel moves
            // it to the top layer.
            panel.transform.SetParent(layer);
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

        private Transform Layer(bool top)
        {
            if (m_UIRoot == null)
            {
                m_UIRoot = new GameObject("UIRoot");
                UnityEngine.Object.DontDestroyOnLoad(m_UIRoot);
                m_PanelLayer = new GameObject("Panels").transform;
                m_PanelLayer.SetParent(m_UIRoot.transform);
                m_TopPanelLayer = new GameObject("TopPanels").AddComponent<CanvasGroup>();
                m_TopPanelLayer.transform.SetParent(m_UIRoot.transform);
            }
            return top ? m_TopPanelLayer.transform : m_PanelLayer;
        }

        private AbstractPanel CreatePanel(string path, Transform layer)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Log.e("UIMgr: panel prefab not found: " + path);
                return null;
            }

            GameObject obj = UnityEngine.Object.Instantiate(prefab, layer);
            obj.name = prefab.name;

            AbstractPanel panel = obj.GetComponent<AbstractPanel>();
            // Without the component, the instance is destroyed and null is returned, so
            // DoOpenPanel stops with no entry recorded.
            if (panel == null)
            {
                Log.e("UIMgr: no AbstractPanel on prefab: " + path);
                UnityEngine.Object.Destroy(obj);
            }
            return panel;
        }
    }
}
