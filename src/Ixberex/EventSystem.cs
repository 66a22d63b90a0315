/*
 * Dispatches events by integer key: Register adds a handler to that key's list, UnRegister removes
 * it, and Send calls the list's handlers in the order they were added. The enum-keyed overloads
 * convert the key with ToInt32 and forward it, so an enum member and its int value share handlers.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// Events keyed by int (an enum key is its int value). A handler is held once per key; one
    /// unregistered during a send is skipped for the rest of that send.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public bool Register(int key, OnEvent handler)
        {
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(key, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(key, list);
            }
            // Delegates compare by target and method, so the same method on the same object is
            // refused here and false is returned.
            if (list.Contains(handler))
            {
                return false;
            }
            list.Add(handler);
            return true;
        }

        public bool Register<T>(T key, OnEvent handler) where T : IConvertible
        {
            return Register(key.ToInt32(null), handler);
        }

        public void UnRegister(int key, OnEvent handler)
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(key, out list))
            {
                list.Remove(handler);
            }
        }

        public void UnRegister<T>(T key, OnEvent handler) where T : IConvertible
        {
            UnRegister(key.ToInt32(null), handler);
        }

        public void Send(int key, params object[] param)
        {
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(key, out list))
            {
                return;
            }
            // Iterating a copy lets handlers register or unregister during the send; the Contains
            // check skips copied handlers removed meanwhile, and handlers added meanwhile first
            // run on the next send.
            OnEvent[] handlers = list.ToArray();
            for (int i = 0; i < handlers.Length; i++)
            {
                if (list.Contains(handlers[i]))
                {
                    handlers[i](key, param);
                }
            }
        }

        public void Send<T>(T key, params object[] param) where T : IConvertible
        {
            Send(key.ToInt32(null), param);
        }
    }
}
