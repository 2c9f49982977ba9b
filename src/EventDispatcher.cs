/*
 * Routes events by EventID. The listeners registered for an id are combined into one multicast
 * delegate, and posting that id calls them in registration order with the given parameter. Awake
 * sets Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dorteDex
{
    public class EventDispatcher : MonoBehaviour
    {
        public static EventDispatcher Instance;
        private Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

        private void Awake()
        {
            Instance = this;
        }

        public void RegisterListener(EventID id, Action<object> callback)
        {
            listeners.TryGetValue(id, out var current);
            // For a new id, TryGetValue leaves current null, and null + callback is just callback.
            listeners[id] = current + callback;
        }

        /// <summary>
        /// Calls the listeners registered when it starts; a listener may post another event meanwhile.
        /// </summary>
        public void PostEvent(EventID id, object param = null)
        {
            if (listeners.TryGetValue(id, out var callback))
            {
                callback(param);
            }
        }
    }
}
