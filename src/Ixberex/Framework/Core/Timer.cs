/*
 * Runs callbacks after a delay, once or repeatedly, driven by the Timer component's Update.
 * Post2Really counts unscaled frame time and Post2Scale counts Time.deltaTime, which follows the
 * time scale; both return an id that Cancel takes. Each frame, every live item adds its frame time
 * and fires once per whole interval passed, passing the running fire count to the tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class Timer : TMonoSingleton<Timer>
    {
        // Slack for float frame steps adding up to just under the interval.
        private const double TOLERANCE = 0.00001;

        // Unique across instances, so a stale id never cancels a new timer.
        private static int m_NextId = 0;

        private readonly List<TimerItem> m_Items = new List<TimerItem>();

        public int Post2Really(Action<int> tick, float seconds, int repeat = 1)
        {
            return Post(tick, seconds, repeat, false);
        }

        public int Post2Scale(Action<int> tick, float seconds, int repeat = 1)
        {
            return Post(tick, seconds, repeat, true);
        }

        /// <summary>
        /// Sets cancelled as well as removing the item, because Update iterates a copied array and
        /// would otherwise still tick an item cancelled mid-frame.
        /// </summary>
        public void Cancel(int id)
        {
            TimerItem item = m_Items.Find(x => x.id == id);
            if (item != null)
            {
                item.cancelled = true;
                m_Items.Remove(item);
            }
        }

        int Post(Action<int> tick, float seconds, int repeat, bool scaled)
        {
            TimerItem item = new TimerItem();
            item.id = ++m_NextId;
            item.tick = tick;
            item.interval = Math.Max(0f, seconds);
            // A repeat of 0 becomes one fire. A negative repeat never passes the last check in
            // Update, so that timer repeats until cancelled.
            item.repeat = repeat == 0 ? 1 : repeat;
            item.scaled = scaled;
            m_Items.Add(item);
            return item.id;
        }

        void Update()
        {
            // Timers posted by a tick start counting on the next frame.
            foreach (TimerItem item in m_Items.ToArray())
            {
                if (item.cancelled)
                {
                    continue;
                }

                item.elapsed += item.scaled ? Time.deltaTime : Time.unscaledDeltaTime;
                while (!item.cancelled && item.elapsed + TOLERANCE >= item.interval)
                {
                    // Subtracting instead of zeroing keeps the remainder: an interval of 0.5 with
                    // a 1.2 s frame fires twice and leaves 0.2.
                    item.elapsed -= item.interval;
                    item.count++;
                    bool last = item.repeat > 0 && item.count >= item.repeat;
                    if (last)
                    {
                        // A finished item is removed before its tick runs, so the callback can
                        // post new timers, and a later Cancel with the old id finds nothing.
                        Cancel(item.id);
                    }

                    try
                    {
                        if (item.tick != null)
                        {
                            item.tick(item.count);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.e("Timer " + item.id + " tick failed: " + e);
                    }

                    // A zero interval would satisfy the loop forever, so such a timer fires at
                    // most once per frame.
                    if (last || item.interval <= 0)
                    {
                        break;
                    }
                }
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
