// Stand-in for the Unity engine (part 5): the frame loop (EngineLoop, our own name), the scene, Time, Input, Debug.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames. Step(): posted actions, Start (before a behaviour's first Update), Update, LateUpdate,
    /// then the pending destroys, then Time advances by the fixed step (0.02 s). A behaviour added during a frame
    /// is started in the next frame. An exception in one behaviour is logged and the frame goes on.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_Pending = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> s_Posts = new ConcurrentQueue<Action>();

        /// <summary>The scene's root objects, in creation order.</summary>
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

        /// <summary>Thread-safe: the action runs on the loop at the start of the next Step.</summary>
        public static void Post(Action action) => s_Posts.Enqueue(action);

        public static void Step()
        {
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
            ProcessDestroys();
            Time.Advance();
            Input.EndFrame();
        }

        /// <summary>Runs as many fixed frames as cover the given game time; returns the count.</summary>
        public static int Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.c_Step - 1e-4);
            for (int i = 0; i < frames; i++)
                Step();
            return frames;
        }

        /// <summary>OnApplicationPause(bool) on every live behaviour (awoken, not destroyed, on an active object).</summary>
        public static void Pause(bool pause) => SendToLive(b => b.SendMessageInternal("OnApplicationPause", pause));

        public static void Focus(bool focus) => SendToLive(b => b.SendMessageInternal("OnApplicationFocus", focus));

        public static void Quit() => SendToLive(b => b.SendMessageInternal("OnApplicationQuit"));

        static void SendToLive(Action<MonoBehaviour> send)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy)
                    send(b);
        }

        /// <summary>Destroys every scene object (OnDisable/OnDestroy run), clears the queues, Time, Input and the
        /// Resources and PlayerPrefs caches.</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 5 && s_Objects.Count > 0; pass++)
                foreach (GameObject g in s_Objects.ToArray())
                    DestroyNow(g);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Pending.Clear();
            Action ignored;
            while (s_Posts.TryDequeue(out ignored)) { }
            EventSystems.EventSystem.current = null;
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
        }

        // ---- scene bookkeeping used by the engine classes ----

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

        internal static void ScheduleDestroy(Object obj, float due) => s_Pending.Add(new KeyValuePair<Object, float>(obj, due));

        static void ProcessDestroys()
        {
            float now = Time.time;
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var p in s_Pending.ToArray())
                {
                    if (p.Value <= now)
                    {
                        s_Pending.Remove(p);
                        DestroyNow(p.Key);
                        any = true;
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
                return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            if (obj is GameObject)
            {
                var go = (GameObject)obj;
                List<GameObject> all = Collect(go);
                foreach (bool destroying in new[] { false, true })
                {
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            SendDestroyMessage(c as MonoBehaviour, destroying);
                }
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
            }
            else if (obj is Component)
            {
                var c = (Component)obj;
                SendDestroyMessage(c as MonoBehaviour, false);
                SendDestroyMessage(c as MonoBehaviour, true);
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else
                obj.m_Destroyed = true;
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        /// <summary>OnDisable (first pass) or OnDestroy (second pass) where they are due.</summary>
        static void SendDestroyMessage(MonoBehaviour b, bool destroying)
        {
            if ((object)b == null || b.m_Destroyed)
                return;
            if (!destroying && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                b.SendMessageInternal("OnDisable");
            }
            else if (destroying && b.m_Awoken)
                b.SendMessageInternal("OnDestroy");
        }
    }

    /// <summary>Fixed frames: deltaTime = 0.02 * timeScale, unscaledDeltaTime = 0.02.</summary>
    public static class Time
    {
        internal const float c_Step = 0.02f;
        static double s_Time;
        static double s_Unscaled;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => c_Step * timeScale;
        public static float unscaledDeltaTime => c_Step;
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_Unscaled;
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            s_Time += deltaTime;
            s_Unscaled += c_Step;
            frameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Unscaled = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Mouse state is set by the player/tests: SetMouse(true) presses, SetMouse(false) releases. A press (or release)
    /// made between two frames is seen by GetMouseButtonDown (Up) during the next Step only.
    /// </summary>
    public static class Input
    {
        static readonly bool[] s_Held = new bool[3];
        static readonly bool[] s_Down = new bool[3];
        static readonly bool[] s_Up = new bool[3];

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>Screen pixels; settable for the player and tests.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => s_Held[button];

        public static bool GetMouseButtonDown(int button) => s_Down[button];

        public static bool GetMouseButtonUp(int button) => s_Up[button];

        public static void SetMouse(bool down) => SetMouseButton(0, down);

        public static void SetMouse(bool down, Vector3 position)
        {
            mousePosition = position;
            SetMouseButton(0, down);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (s_Held[button] == down)
                return;
            s_Held[button] = down;
            if (down)
                s_Down[button] = true;
            else
                s_Up[button] = true;
        }

        internal static void EndFrame()
        {
            Array.Clear(s_Down, 0, 3);
            Array.Clear(s_Up, 0, 3);
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(s_Held, 0, 3);
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    /// <summary>Every log goes to stderr.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write("[Log] ", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception);

        static void Write(string prefix, object message) => Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
    }
}
