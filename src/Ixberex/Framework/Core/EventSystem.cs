using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] args);

    /// <summary>
    /// Event bus keyed by enum values. A key is its enum type plus its value, so equal values of two
    /// enums never meet. Handlers get the value as int and the sent args.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<EventKey, List<OnEvent>> m_Handlers = new Dictionary<EventKey, List<OnEvent>>();

        public EventSystem()
        {
        }

        /// <summary>
        /// Adds the handler once; registering the same handler again does nothing.
        /// </summary>
        public bool Register<T>(T key, OnEvent handler)
        {
            if (handler == null)
            {
                return false;
            }

            // Engine events come from AppLoopMgr, so a listener makes sure it exists.
            if (typeof(T) == typeof(EngineEventID))
            {
                AppLoopMgr loop = TMonoSingleton<AppLoopMgr>.S;
            }

            EventKey k = EventKey.Of(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(k, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(k, list);
            }

            if (list.Contains(handler))
            {
                return false;
            }

            list.Add(handler);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent handler)
        {
            List<OnEvent> list;
            if (handler == null || !m_Handlers.TryGetValue(EventKey.Of(key), out list))
            {
                return;
            }

            list.Remove(handler);
        }

        /// <summary>
        /// Calls every handler registered when the send starts; returns false when there was none.
        /// A handler that throws is logged and the others still run.
        /// </summary>
        public bool Send<T>(T key, params object[] args)
        {
            EventKey k = EventKey.Of(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(k, out list) || list.Count == 0)
            {
                return false;
            }

            if (args == null)
            {
                args = new object[0];
            }

            OnEvent[] handlers = list.ToArray();
            for (int i = 0; i < handlers.Length; i++)
            {
                try
                {
                    handlers[i](k.value, args);
                }
                catch (Exception e)
                {
                    Log.e("EventSystem handler failed on " + k.type.Name + "." + key + ": " + e);
                }
            }

            return true;
        }

        private struct EventKey : IEquatable<EventKey>
        {
            public Type type;
            public int value;

            public static EventKey Of<T>(T key)
            {
                EventKey k;
                k.type = key == null ? typeof(T) : key.GetType();
                k.value = key == null ? 0 : Convert.ToInt32(key);
                return k;
            }

            public bool Equals(EventKey other)
            {
                return type == other.type && value == other.value;
            }

            public override bool Equals(object obj)
            {
                return obj is EventKey && Equals((EventKey)obj);
            }

            public override int GetHashCode()
            {
                return type.GetHashCode() * 31 + value;
            }
        }
    }
}
