/*
 * Post2Scale and Post2Really queue an item through Post and return its id. Update advances every
 * item each frame and fires the ones whose time has passed their interval. Cancel, called by users
 * or by Update itself, flags an item and drops it from the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public delegate void Run<T>(T t);

    /// <summary>
    /// Calls a callback every interval seconds, count times (-1: until cancelled), on scaled
    /// (Post2Scale) or unscaled (Post2Really) time; the callback gets how many times it has fired.
    /// A timer whose callback belongs to a destroyed object is dropped.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Run<int> callback;
            public float interval;
            public int count;
            public bool scaled;
            public float elapsed;
            public int fired;
            public bool cancelled;
        }

        private readonly List<TimerItem> m_Items = new List<TimerItem>();
        /// <summary>
        /// Ids start at 1 and only grow, so 0 and negative values never name a timer.
        /// </summary>
        private int m_NextId = 1;

        public int Post2Scale(Run<int> callback, float interval, int count = 1)
        {
            return Post(callback, interval, count, true);
        }

        public int Post2Really(Run<int> callback, float interval, int count = 1)
        {
            return Post(callback, interval, count, false);
        }

        /// <summary>
        /// Unknown or already removed ids are ignored. The flag lets Update stop an item it is
        /// still walking in its frame copy.
        /// </summary>
        public void Cancel(int id)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[i].id == id)
                {
                    m_Items[i].cancelled = true;
                    m_Items.RemoveAt(i);
                    return;
                }
            }
        }

        private int Post(Run<int> callback, float interval, int count, bool scaled)
        {
            TimerItem item = new TimerItem();
            item.id = m_NextId++;
            item.callback = callback;
            item.interval = interval;
            item.count = count;
            item.scaled = scaled;
            m_Items.Add(item);
            return item.id;
        }

        private void Update()
        {
            // The loop walks a copy, so callbacks may post or cancel timers while it runs. Items
            // posted here start counting next frame.
            TimerItem[] items = m_Items.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                TimerItem item = items[i];
                item.elapsed += item.scaled ? Time.deltaTime : Time.unscaledDeltaTime;
                // This loops so that a long frame can fire several times: interval 0.5 with
                // elapsed 1.2 fires twice and keeps 0.2.
                while (!item.cancelled && item.elapsed >= item.interval)
                {
                    Object owner = item.callback.Target as Object;
                    // A non-null reference that compares equal to null is a destroyed Unity
                    // object. Static callbacks have no target and skip this check.
                    if (!ReferenceEquals(owner, null) && owner == null)
                    {
                        Cancel(item.id);
                        break;
                    }
                    item.elapsed -= item.interval;
                    item.fired++;
                    // A count of 0 or less never ends the timer here. Removal comes before the
                    // callback, so the last call already finds the timer gone.
                    if (item.count > 0 && item.fired >= item.count)
                    {
                        Cancel(item.id);
                    }
                    item.callback(item.fired);
                }
            }
        }
    }
}
