// Stand-in for the Unity engine's UnityEngine.MonoBehaviour: coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke calls are queued in EngineHost, and stopping only marks or filters
    /// entries there; a coroutine started by method name is found by reflection and tagged with
    /// that name so StopCoroutine(string) can match it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.start_coroutine(this, routine); }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            var m = EngineHost.find_method(GetType(), method);
            if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var c = StartCoroutine(e);
            if (c != null) c.m_method = method;
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine) { EngineHost.stop_coroutines(this, r => r.m_stack.Count > 0 && r.m_stack[0] == routine); }
        public void StopCoroutine(string method) { EngineHost.stop_coroutines(this, r => r.m_method == method); }
        public void StopAllCoroutines() { EngineHost.stop_coroutines(this, r => true); }

        public void Invoke(string method, float time) { EngineHost.invokes.Add(new EngineHost.invoke_entry { owner = this, method = method, due = Time.time + time, repeat = -1f }); }
        public void InvokeRepeating(string method, float time, float repeat_rate) { EngineHost.invokes.Add(new EngineHost.invoke_entry { owner = this, method = method, due = Time.time + time, repeat = repeat_rate }); }
        public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string method) { EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == method); }
        public bool IsInvoking() { return EngineHost.invokes.Exists(i => i.owner == (object)this); }
        public bool IsInvoking(string method) { return EngineHost.invokes.Exists(i => i.owner == (object)this && i.method == method); }
        public static void print(object message) { Debug.Log(message); }
    }
}
