/*
 * Base for UI panels driven by UIMgr. DoInit stores the id, creates the per-panel lists and then
 * runs OnUIInit. DoOpen calls OnPanelOpen and then OnOpen, unless the panel closed itself inside
 * OnPanelOpen. DoClose marks the panel closed, calls OnClose, unregisters events added through
 * RegisterEvent and releases depend panels. Links are kept both ways: m_DependPanels lists the
 * panels this one keeps open, and m_DependOwners lists the panels keeping this one open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public abstract class AbstractPanel : MonoBehaviour
    {
        private object m_UIID;
        private bool m_IsClosed;
        private List<KeyValuePair<object, OnEvent>> m_Events;
        private List<AbstractPanel> m_DependPanels;
        private List<AbstractPanel> m_DependOwners;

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
        /// Needs DoInit to have run, since m_Events is created there. A key and handler pair
        /// already listed is skipped, so repeated calls register it only once.
        /// </summary>
        protected void RegisterEvent<T>(T key, OnEvent handler)
        {
            KeyValuePair<object, OnEvent> entry = new KeyValuePair<object, OnEvent>(key, handler);
            if (!m_Events.Contains(entry))
            {
                TSingleton<EventSystem>.S.Register(key, handler);
                m_Events.Add(entry);
            }
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        // Opens that panel just under this one; it closes when every panel depending on it has closed.
        protected void OpenDependPanel<T>(T uiId, int order = -1, Action<AbstractPanel> listener = null)
        {
            TMonoSingleton<UIMgr>.S.OpenDependPanel(this, uiId, listener);
        }

        public Sprite FindSprite(string spriteName)
        {
            Sprite sprite = new Sprite();
            sprite.name = spriteName;
            return sprite;
        }

        internal void DoInit(object uiId)
        {
            m_UIID = uiId;
            m_Events = new List<KeyValuePair<object, OnEvent>>();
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

            // The event system keys by the value's own enum type, so the boxed key unregisters it.
            foreach (KeyValuePair<object, OnEvent> entry in m_Events)
            {
                TSingleton<EventSystem>.S.UnRegister(entry.Key, entry.Value);
            }
            m_Events.Clear();

            // The list is cleared before the loop, so only the copy is released, and a later
            // DoClose finds nothing left to release.
            List<AbstractPanel> depends = new List<AbstractPanel>(m_DependPanels);
            m_DependPanels.Clear();
            foreach (AbstractPanel depend in depends)
            {
                depend.ReleaseBy(this);
            }
        }

        internal void AddDependPanel(AbstractPanel panel)
        {
            // Self-links and duplicates are ignored, so each owner counts once in the depend
            // panel's owner list.
            if (panel == this || m_DependPanels.Contains(panel))
            {
                return;
            }
            m_DependPanels.Add(panel);
            panel.m_DependOwners.Add(this);
        }

        private void ReleaseBy(AbstractPanel owner)
        {
            // this == null uses Unity's overloaded comparison, so a depend panel whose object was
            // destroyed is skipped.
            if (this == null || m_IsClosed)
            {
                return;
            }
            m_DependOwners.Remove(owner);
            // When the last owner is gone, the depend panel closes through UIMgr; for example, a
            // mask shared by two panels stays open until both have closed.
            if (m_DependOwners.Count == 0)
            {
                TMonoSingleton<UIMgr>.S.ClosePanel(this);
                return;
            }

            // Still needed: move just under the topmost panel that depends on it.
            AbstractPanel top = null;
            foreach (AbstractPanel other in m_DependOwners)
            {
                // Picks the owner with the highest sibling index, which is the one drawn on top
                // among siblings.
                if (other != null && (top == null || other.transform.GetSiblingIndex() > top.transform.GetSiblingIndex()))
                {
                    top = other;
                }
            }
            // Only ever moves the panel down: taking the owner's index shifts the owner and the
            // panels between them up by one, so this panel lands just beneath the owner.
            if (top != null && transform.GetSiblingIndex() > top.transform.GetSiblingIndex())
            {
                transform.SetSiblingIndex(top.transform.GetSiblingIndex());
            }
        }
    }

    public class MaskPanel : AbstractPanel
    {
    }
}
