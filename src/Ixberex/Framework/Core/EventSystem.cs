/*
 * Publish-subscribe bus. Handlers are registered per enum value, Send calls each handler for a key
 * with the key's int value and the arguments, and UnRegister removes one handler.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] args);

    // Event bus keyed by enum type plus value, so equal values of two enums never meet.
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<EventKey, List<OnEvent>> m_Handlers = new Dictionary<EventKey, List<OnEvent>>();

        /// <summary>
        /// Returns false for a null handler or one already registered on the same key. The same
        /// handler may still listen on several keys and tell them apart by the int it receives.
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
            if (handler != null && m_Handlers.TryGetValue(EventKey.Of(key), out list))
            {
                list.Remove(handler);
            }
        }

        public bool Send<T>(T key, params object[] args)
        {
            EventKey k = EventKey.Of(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(k, out list) || list.Count == 0)
            {
                return false;
            }

            // An explicit null for args becomes an empty array, so handlers can always read
            // args.Length.
            if (args == null)
            {
                args = new object[0];
            }

            // Dispatches from a snapshot, so handlers may register or unregister during Send; the
            // change applies from the next Send. A handler that throws is logged, and the rest
            // still run.
            foreach (OnEvent handler in list.ToArray())
            {
                try
                {
                    handler(k.value, args);
                }
                catch (Exception e)
                {
                    Log.e("EventSystem handler failed on " + k.type.Name + "." + key + ": " + e);
                }
            }

            // True when at least one handler was registered, even if all of them threw.
            return true;
        }

        private struct EventKey : IEquatable<EventKey>
        {
            public Type type;
            public int value;

            public static EventKey Of<T>(T key)
            {
                EventKey k;
                // A boxed enum reports its own enum type. Convert.ToInt32 throws for keys that
                // cannot convert or whose value is outside int range.
                k.type = key == null ? typeof(T) : key.GetType();
                k.value = key == null ? 0 : Convert.ToInt32(key);
                return k;
            }

            public bool Equals(EventKey other)
            {
                return type == other.type && value == other.value;
            }

            public override int GetHashCode()
            {
                return type.GetHashCode() * 31 + value;
            }
        }
    }
}
