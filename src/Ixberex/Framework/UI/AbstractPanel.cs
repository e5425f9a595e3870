using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of every panel that UIMgr opens. UIMgr calls OnUIInit once per instance, then
    /// OnPanelOpen and OnOpen on every open, and OnClose when it closes.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        private class EventEntry
        {
            public object key;
            public OnEvent handler;
            public Action unRegister;
        }

        private object m_UIID;
        private bool m_IsClosed;
        private List<EventEntry> m_Events;
        private List<AbstractPanel> m_DependPanels;
        private List<AbstractPanel> m_DependOwners;

        /// <summary>
        /// The id the panel was opened with (a value of the enum it was registered with).
        /// </summary>
        public object uiID
        {
            get { return m_UIID; }
        }

        public bool isClosed
        {
            get { return m_IsClosed; }
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// Registers on the event system; unregistered when the panel closes. Registering the same
        /// key and handler again (a panel opened again) is ignored.
        /// </summary>
        protected void RegisterEvent<T>(T key, OnEvent handler)
        {
            if (m_Events == null)
            {
                m_Events = new List<EventEntry>();
            }
            for (int i = 0; i < m_Events.Count; i++)
            {
                if (m_Events[i].key.Equals(key) && m_Events[i].handler == handler)
                {
                    return;
                }
            }

            TSingleton<EventSystem>.S.Register(key, handler);
            EventEntry entry = new EventEntry();
            entry.key = key;
            entry.handler = handler;
            entry.unRegister = () => TSingleton<EventSystem>.S.UnRegister(key, handler);
            m_Events.Add(entry);
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>
        /// Opens that panel just under this one; it closes when this panel (and every other panel
        /// that depends on it) has closed.
        /// </summary>
        protected void OpenDependPanel<T>(T uiId, int order = -1, Action<AbstractPanel> listener = null)
        {
            TMonoSingleton<UIMgr>.S.OpenDependPanel(this, uiId, listener);
        }

        /// <summary>
        /// No sprite art here: a blank placeholder named as asked.
        /// </summary>
        public Sprite FindSprite(string spriteName)
        {
            Sprite sprite = new Sprite();
            sprite.name = spriteName;
            return sprite;
        }

        internal void DoInit(object uiId)
        {
            m_UIID = uiId;
            m_IsClosed = false;
            m_Events = new List<EventEntry>();
            m_DependPanels = new List<AbstractPanel>();
            m_DependOwners = new List<AbstractPanel>();
            OnUIInit();
        }

        internal void DoOpen(object[] args)
        {
            OnPanelOpen(args);
            if (!m_IsClosed)
            {
                OnOpen();
            }
        }

        internal void DoClose()
        {
            m_IsClosed = true;
            OnClose();

            for (int i = 0; i < m_Events.Count; i++)
            {
                m_Events[i].unRegister();
            }
            m_Events.Clear();

            List<AbstractPanel> depends = new List<AbstractPanel>(m_DependPanels);
            m_DependPanels.Clear();
            for (int i = 0; i < depends.Count; i++)
            {
                depends[i].ReleaseBy(this);
            }
        }

        internal void AddDependPanel(AbstractPanel panel)
        {
            if (panel == this || m_DependPanels.Contains(panel))
            {
                return;
            }
            m_DependPanels.Add(panel);
            panel.m_DependOwners.Add(this);
        }

        private void ReleaseBy(AbstractPanel owner)
        {
            if (this == null || m_IsClosed)
            {
                return;
            }
            m_DependOwners.Remove(owner);
            if (m_DependOwners.Count == 0)
            {
                TMonoSingleton<UIMgr>.S.ClosePanel(this);
                return;
            }

            // Still needed: move just under the topmost panel that depends on it.
            AbstractPanel top = null;
            for (int i = 0; i < m_DependOwners.Count; i++)
            {
                AbstractPanel other = m_DependOwners[i];
                if (other != null && (top == null || other.transform.GetSiblingIndex() > top.transform.GetSiblingIndex()))
                {
                    top = other;
                }
            }
            if (top != null && transform.GetSiblingIndex() > top.transform.GetSiblingIndex())
            {
                transform.SetSiblingIndex(top.transform.GetSiblingIndex());
            }
        }
    }
}
