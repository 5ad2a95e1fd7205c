using System;
using System.Collections.Generic;
using UnityEngine;

namespace Observer
{
    /// <summary>
    /// Passes each posted event to the listeners of its id. It lives on an object of the loaded
    /// scene, made on first use, so a scene unload drops it with its listeners.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        protected static EventDispatcher m_Instance;
        protected Dictionary<EventID, Action<object>> m_Listeners = new Dictionary<EventID, Action<object>>();

        public static EventDispatcher Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
                return m_Instance;
            }
        }

        public void RegisterListener(EventID eventID, Action<object> callback)
        {
            Action<object> listeners;
            m_Listeners.TryGetValue(eventID, out listeners);
            m_Listeners[eventID] = listeners + callback;
        }

        public void RemoveListener(EventID eventID, Action<object> callback)
        {
            Action<object> listeners;
            if (m_Listeners.TryGetValue(eventID, out listeners))
                m_Listeners[eventID] = listeners - callback;
        }

        public void PostEvent(EventID eventID, object param)
        {
            Action<object> listeners;
            if (m_Listeners.TryGetValue(eventID, out listeners) && listeners != null)
                listeners(param);
        }
    }
}
