// Stand-in for the Unity engine: UnityEngine.UI components (state and events only, nothing is drawn).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group { get; set; }

        // onValueChanged fires only on a change; in a group the last toggle on stays on.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (group != null && group.IsActive() && IsActive() && (m_IsOn || !group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                if (m_IsOn == value)
                    onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    // The group's toggles are the active toggles under the same root whose group is this one; exactly one is on.
    public class ToggleGroup : UIBehaviour
    {
        List<Toggle> Toggles()
        {
            var list = new List<Toggle>();
            foreach (Toggle t in transform.root.GetComponentsInChildren<Toggle>(true))
                if (t.group == this && t.IsActive())
                    list.Add(t);
            return list;
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles())
                if (t != toggle)
                    t.isOn = false;
        }

        internal bool AnyTogglesOn() => Toggles().Exists(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => Toggles().FindAll(t => t.isOn);

        void Start() => EnsureValidState();

        void OnEnable() => EnsureValidState();

        // The first toggle is turned on when none is.
        void EnsureValidState()
        {
            List<Toggle> toggles = Toggles();
            if (toggles.Count > 0 && !AnyTogglesOn())
            {
                toggles[0].isOn = true;
                NotifyToggleOn(toggles[0]);
            }
            List<Toggle> on = toggles.FindAll(t => t.isOn);
            for (int i = 1; i < on.Count; i++)
                on[i].isOn = false;
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
    }

    public class ScrollRect : UIBehaviour
    {
        public Transform content { get; set; }
    }

    // No geometry: the object under the pointer is eventData.pointerEnter. When it lies under this raycaster, it
    // and its ancestors up to here that hold an active Graphic are reported, deepest first.
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            GameObject hit = eventData.pointerEnter;
            if (hit == null || !hit.activeInHierarchy || !hit.transform.IsChildOf(transform))
                return;
            for (Transform t = hit.transform; t != null; t = t.parent)
            {
                Graphic g = t.GetComponent<Graphic>();
                if (g != null && g.IsActive())
                    resultAppendList.Add(new RaycastResult { gameObject = t.gameObject });
                if (t == transform)
                    break;
            }
        }
    }
}
