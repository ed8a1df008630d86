// Stand-in for the Unity engine's UnityEngine.Events.UnityEventBase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> runtime_listeners;

        protected List<Delegate> listeners => runtime_listeners ??= new List<Delegate>();

        protected void add(Delegate d) { if (d != null) listeners.Add(d); }
        protected void remove(Delegate d) { if (runtime_listeners != null) runtime_listeners.Remove(d); }
        protected Delegate[] snapshot() => runtime_listeners == null ? Array.Empty<Delegate>() : runtime_listeners.ToArray();

        public void RemoveAllListeners() { runtime_listeners?.Clear(); }
        public int GetPersistentEventCount() => 0;
    }
}
