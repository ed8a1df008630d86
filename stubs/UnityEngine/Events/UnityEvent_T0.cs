// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent<T0>.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => add(call);
        public void RemoveListener(UnityAction<T0> call) => remove(call);
        /// <summary>
        /// Persistent listeners are skipped in this stub, unlike Unity, which also runs them.
        /// </summary>
        public void Invoke(T0 arg0) { foreach (var d in snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}
