// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent<T0, T1>.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => remove(call);
        /// <summary>
        /// Persistent listeners are skipped in this stub, unlike Unity, which also runs them.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
