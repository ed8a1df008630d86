// Stand-in for the Unity engine's UnityEngine.Events.UnityEventBase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> runtime_listeners;

        // Listeners set in the editor: saved with the object, so Instantiate copies them; called before the runtime ones.
        [Serializable] public class PersistentCall { public Object target; public string methodName; }
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected List<Delegate> listeners => runtime_listeners ??= new List<Delegate>();

        protected void add(Delegate d) { if (d != null) listeners.Add(d); }
        protected void remove(Delegate d) { if (runtime_listeners != null) runtime_listeners.Remove(d); }
        protected Delegate[] snapshot() => runtime_listeners == null ? Array.Empty<Delegate>() : runtime_listeners.ToArray();

        public void RemoveAllListeners() { runtime_listeners?.Clear(); }
        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        /// For the host, as the editor wires a scene: a public no-argument method of target, called by name.
        public void add_persistent(Object target, string method) { m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method }); }

        protected void invoke_persistent()
        {
            foreach (var c in m_PersistentCalls.ToArray())
                if (c.target)
                    try { c.target.GetType().GetMethod(c.methodName, Type.EmptyTypes).Invoke(c.target, null); }
                    catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
