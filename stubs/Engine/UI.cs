// Stand-in for the Unity engine (part 11): UnityEngine.UI components (state and events only, nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public bool raycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public int fontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A click on an active, interactable button invokes onClick.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && IsActive())
                    m_Group.NotifyToggleOn(this);
            }
        }

        /// <summary>onValueChanged fires only on a change; in a group without switch-off the last one stays on.</summary>
        public bool isOn { get { return m_IsOn; } set { Set(value); } }

        void Set(bool value)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (m_Group != null && m_Group.IsActive() && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            if (m_IsOn == value)
                onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    /// <summary>The group's toggles are the active toggles under the same root whose group is this one.</summary>
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        List<Toggle> Toggles()
        {
            var list = new List<Toggle>();
            foreach (Toggle t in transform.root.GetComponentsInChildren<Toggle>(true))
                if (t.group == this && t.IsActive())
                    list.Add(t);
            return list;
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles())
                if (t != toggle)
                    t.isOn = false;
        }

        public bool AnyTogglesOn() => Toggles().Exists(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => Toggles().FindAll(t => t.isOn);

        protected override void Start() => EnsureValidState();

        protected override void OnEnable() => EnsureValidState();

        /// <summary>Without switch-off exactly one toggle is on: the first one when none is.</summary>
        public void EnsureValidState()
        {
            List<Toggle> toggles = Toggles();
            if (!m_AllowSwitchOff && toggles.Count > 0 && !AnyTogglesOn())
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
        public class OnChangeEvent : UnityEvent<string> { }

        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        /// <summary>Setting a different text fires onValueChanged; onEndEdit is fired by whoever ends the edit.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private Transform m_Content;

        public Transform content { get { return m_Content; } set { m_Content = value; } }
    }

    /// <summary>
    /// Nothing is laid out, so there is no geometry: the object under the pointer is eventData.pointerEnter (set by
    /// the player); when it lies under this raycaster it and its ancestors up to here that hold a raycast-target
    /// Graphic are reported, deepest first.
    /// </summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            GameObject hit = eventData.pointerEnter;
            if (hit == null || !hit.activeInHierarchy || !hit.transform.IsChildOf(transform))
                return;
            int depth = 0;
            for (Transform t = hit.transform; t != null; t = t.parent)
            {
                Graphic g = t.GetComponent<Graphic>();
                if (g != null && g.raycastTarget && g.IsActive())
                    resultAppendList.Add(new RaycastResult { gameObject = t.gameObject, module = this, depth = depth++, screenPosition = eventData.position });
                if (t == transform)
                    break;
            }
        }
    }
}
