// Stand-in for the Unity engine: the frame loop (EngineLoop, our own name), the scene, Time, Input, Debug.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Frames advance only when Step or Run is called, and pause, focus and quit messages go out
    /// only when Pause, Focus and Quit are called, where Unity drives its own loop and sends these
    /// on real device events; a frame here has no FixedUpdate or rendering.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_Pending = new List<Object>();
        static readonly ConcurrentQueue<Action> s_Posts = new ConcurrentQueue<Action>();

        public static List<GameObject> Roots
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject g in s_Objects)
                    if (!g.m_Destroyed && (object)g.transform.parent == null)
                        list.Add(g);
                return list;
            }
        }

        // Thread-safe: the action runs on the loop at the start of the next Step.
        public static void Post(Action action) => s_Posts.Enqueue(action);

        // Posted actions, Start (before a behaviour's first Update), Update, LateUpdate, then the pending destroys.
        public static void Step()
        {
            Input.NextFrame();
            Action action;
            while (s_Posts.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            MonoBehaviour[] frame = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in frame)
            {
                if (!b.m_Destroyed && b.m_EnabledCalled && !b.m_Started)
                {
                    b.m_Started = true;
                    b.SendMessageInternal("Start");
                }
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour b in frame)
                    if (!b.m_Destroyed && b.m_EnabledCalled && b.m_Started)
                        b.SendMessageInternal(message);
            }
            while (s_Pending.Count > 0)
            {
                Object obj = s_Pending[0];
                s_Pending.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        // Runs as many fixed frames as cover the given game time.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4);
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void Pause(bool pause) => SendToLive(b => b.SendMessageInternal("OnApplicationPause", pause));

        public static void Focus(bool focus) => SendToLive(b => b.SendMessageInternal("OnApplicationFocus", focus));

        public static void Quit() => SendToLive(b => b.SendMessageInternal("OnApplicationQuit"));

        static void SendToLive(Action<MonoBehaviour> send)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy)
                    send(b);
        }

        // Destroys every scene object (OnDisable/OnDestroy run) and clears the queues and the caches.
        public static void Reset()
        {
            for (int pass = 0; pass < 5 && s_Objects.Count > 0; pass++)
                foreach (GameObject g in s_Objects.ToArray())
                    DestroyNow(g);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Pending.Clear();
            s_Posts.Clear();
            Input.NextFrame(true);
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
        }

        internal static void EnterScene(GameObject root)
        {
            foreach (GameObject g in Collect(root))
            {
                if (g.m_InScene || g.m_Destroyed)
                    continue;
                g.m_InScene = true;
                s_Objects.Add(g);
                foreach (Component c in g.m_Components)
                    if (c is MonoBehaviour)
                        s_Behaviours.Add((MonoBehaviour)c);
            }
            RefreshTree(root);
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject g in Collect(root))
            {
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour)
                        ((MonoBehaviour)c).RefreshState();
            }
        }

        static List<GameObject> Collect(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                list.Add(g);
                List<Transform> children = g.transform.m_Children;
                for (int i = children.Count - 1; i >= 0; i--)
                    stack.Push(children[i].gameObject);
            }
            return list;
        }

        internal static void ScheduleDestroy(Object obj) => s_Pending.Add(obj);

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            var go = obj as GameObject;
            if ((object)go == null)
            {
                obj.m_Destroyed = true;
                return;
            }
            // OnDisable on the whole tree first, then OnDestroy.
            List<GameObject> all = Collect(go);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour b && !b.m_Destroyed && b.m_EnabledCalled)
                    {
                        b.m_EnabledCalled = false;
                        b.SendMessageInternal("OnDisable");
                    }
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour b && !b.m_Destroyed && b.m_Awoken)
                        b.SendMessageInternal("OnDestroy");
            Transform parent = go.transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                    c.m_Destroyed = true;
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }
    }

    // Fixed frames of 0.02 s.
    public static class Time
    {
        /// <summary>
        /// Both values are constant and deltaTime ignores any time scale, where Unity measures each
        /// frame and multiplies deltaTime by Time.timeScale.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float unscaledDeltaTime => 0.02f;
    }

    // The left button only, held through SetMouse; the pointer stays at zero.
    public static class Input
    {
        static bool s_Pressed, s_Held, s_Down, s_Up;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => Vector3.zero;

        // Presses (true) or releases the button: GetMouseButtonDown, or GetMouseButtonUp, is true in the next frame.
        public static void SetMouse(bool down) => s_Pressed = down;

        // At the start of each frame; reset (EngineLoop.Reset) lets go of the button without an Up.
        internal static void NextFrame(bool reset = false)
        {
            s_Pressed &= !reset;
            s_Down = s_Pressed && !s_Held;
            s_Up = !s_Pressed && s_Held && !reset;
            s_Held = s_Pressed;
        }

        /// <summary>
        /// Buttons 1 and 2 always give false here, where Unity reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;

        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
    }

    // Every log goes to stderr.
    public static class Debug
    {
        public static void Log(object message) => Write("[Log] ", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception);

        static void Write(string prefix, object message) => Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
    }
}
