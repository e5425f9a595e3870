// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and its lifecycle messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Scene membership drives the lifecycle: only objects in the scene get Awake, OnEnable and
    /// OnDisable, which RefreshState replays whenever activity or enabled state changes, and
    /// message methods are looked up by reflection and cached per type, name and argument type.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // False for prefab templates from Resources.Load: they get no lifecycle until instantiated.
        internal bool m_InScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
                EngineLoop.EnterScene(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_ActiveSelf && ((object)p == null || p.m_GameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            if (m_InScene)
                EngineLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // On a scene object the new behaviour gets Awake/OnEnable at once (when active).
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_InScene && c is MonoBehaviour)
            {
                var mb = (MonoBehaviour)c;
                EngineLoop.s_Behaviours.Add(mb);
                mb.RefreshState();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Depth first, this object first; inactive objects are skipped unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components)
                if (c is T)
                    list.Add((T)(object)c);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectInChildren(child.m_GameObject, includeInactive, list);
        }

        // Active objects only.
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                    continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour)
                    ((MonoBehaviour)this).RefreshState();
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy;
    }

    // Lifecycle messages are found by name through reflection (private allowed, base classes searched).
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnabledCalled;

        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Messages = new Dictionary<(Type, string, Type), MethodInfo>();

        // Brings Awake / OnEnable / OnDisable in line with the active and enabled state.
        internal void RefreshState()
        {
            if (m_Destroyed || !m_GameObject.m_InScene)
                return;
            if (!m_Awoken)
            {
                if (!m_GameObject.activeInHierarchy)
                    return;
                m_Awoken = true;
                SendMessageInternal("Awake");
                if (m_Destroyed)
                    return;
            }
            bool want = enabled && m_GameObject.activeInHierarchy;
            if (want && !m_EnabledCalled)
            {
                m_EnabledCalled = true;
                SendMessageInternal("OnEnable");
            }
            else if (!want && m_EnabledCalled)
            {
                m_EnabledCalled = false;
                SendMessageInternal("OnDisable");
            }
        }

        internal void SendMessageInternal(string method) => CallMessage(FindMessage(GetType(), method, null), null);

        internal void SendMessageInternal(string method, bool arg) => CallMessage(FindMessage(GetType(), method, typeof(bool)), new object[] { arg });

        void CallMessage(MethodInfo m, object[] args)
        {
            if (m == null)
                return;
            try
            {
                m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            MethodInfo found;
            if (s_Messages.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == argType)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Messages[key] = found;
            return found;
        }
    }
}
