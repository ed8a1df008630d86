// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => add(call);
        public void RemoveListener(UnityAction call) => remove(call);
        public void Invoke() { invoke_persistent(); foreach (var d in snapshot()) ((UnityAction)d)(); }
    }
}
