// Stand-in for Qarth's EventSystem: handlers kept per int key; Send calls each handler
// registered for the key with the payload.
using System;
using System.Collections.Generic;

namespace Qarth
{
    public delegate void OnEvent(int key, params object[] param);

    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (!m_Handlers.ContainsKey(id))
            {
                m_Handlers[id] = new List<OnEvent>();
            }
            m_Handlers[id].Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> handlers;
            if (m_Handlers.TryGetValue(key.ToInt32(null), out handlers))
            {
                handlers.Remove(fun);
            }
        }

        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            List<OnEvent> handlers;
            if (!m_Handlers.TryGetValue(key.ToInt32(null), out handlers) || handlers.Count == 0)
            {
                return false;
            }
            foreach (OnEvent handler in handlers.ToArray())
            {
                handler(key.ToInt32(null), param);
            }
            return true;
        }
    }
}
