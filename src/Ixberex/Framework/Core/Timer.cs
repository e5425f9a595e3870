using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Frame timers. A timer calls its tick every `seconds` of game time with the 1-based tick count,
    /// `repeat` times (-1 = until cancelled). Post2Really counts unscaled time, Post2Scale scaled time.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        // Slack for float frame steps adding up to just under the interval.
        private const double TOLERANCE = 0.00001;

        // Ids stay unique across instances, so a stale id never cancels a new timer.
        private static int m_NextId = 0;

        private readonly List<TimerItem> m_Items = new List<TimerItem>();
        private readonly Dictionary<int, TimerItem> m_ItemMap = new Dictionary<int, TimerItem>();

        public int Post2Really(Action<int> tick, float seconds, int repeat = 1)
        {
            return Post(tick, seconds, repeat, false);
        }

        public int Post2Scale(Action<int> tick, float seconds, int repeat = 1)
        {
            return Post(tick, seconds, repeat, true);
        }

        public void Cancel(int id)
        {
            TimerItem item;
            if (m_ItemMap.TryGetValue(id, out item))
            {
                item.cancelled = true;
                m_ItemMap.Remove(id);
                m_Items.Remove(item);
            }
        }

        int Post(Action<int> tick, float seconds, int repeat, bool scaled)
        {
            TimerItem item = new TimerItem();
            item.id = ++m_NextId;
            item.tick = tick;
            item.interval = Math.Max(0f, seconds);
            item.repeat = repeat == 0 ? 1 : repeat;
            item.scaled = scaled;
            m_Items.Add(item);
            m_ItemMap.Add(item.id, item);
            return item.id;
        }

        void Update()
        {
            if (m_Items.Count == 0)
            {
                return;
            }

            float scaledDelta = Time.deltaTime;
            float realDelta = Time.unscaledDeltaTime;

            // Timers posted by a tick start counting on the next frame.
            TimerItem[] items = m_Items.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                TimerItem item = items[i];
                if (item.cancelled)
                {
                    continue;
                }

                item.elapsed += item.scaled ? scaledDelta : realDelta;
                // A zero interval fires once a frame.
                while (!item.cancelled && item.elapsed + TOLERANCE >= item.interval)
                {
                    item.elapsed -= item.interval;
                    item.count++;
                    bool last = item.repeat > 0 && item.count >= item.repeat;
                    if (last)
                    {
                        Cancel(item.id);
                    }

                    Fire(item);

                    if (last || item.interval <= 0)
                    {
                        break;
                    }
                }
            }
        }

        void Fire(TimerItem item)
        {
            if (item.tick == null)
            {
                return;
            }

            try
            {
                item.tick(item.count);
            }
            catch (Exception e)
            {
                Log.e("Timer " + item.id + " tick failed: " + e);
            }
        }

        private class TimerItem
        {
            public int id;
            public Action<int> tick;
            public float interval;
            public int repeat;
            public bool scaled;
            public double elapsed;
            public int count;
            public bool cancelled;
        }
    }
}
