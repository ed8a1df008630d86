// Stand-in for the Unity engine's UnityEngine.Component and Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_game_object;
        internal bool m_awoken;

        public GameObject gameObject { get { return m_game_object; } }
        public Transform transform { get { return m_game_object.m_transform; } }
        public string tag { get { return m_game_object.tag; } set { m_game_object.tag = value; } }
        public bool CompareTag(string t) { return m_game_object.tag == t; }
        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
        public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return m_game_object.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool include_inactive) { return m_game_object.GetComponentInChildren<T>(include_inactive); }
        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool include_inactive) { return m_game_object.GetComponentsInChildren<T>(include_inactive); }
        public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return m_game_object.GetComponentsInParent<T>(); }
        public void SendMessage(string method) { m_game_object.SendMessage(method); }
        public void SendMessage(string method, object value) { m_game_object.SendMessage(method, value); }
        public void SendMessage(string method, object value, SendMessageOptions options) { m_game_object.SendMessage(method, value, options); }
        public void SendMessage(string method, SendMessageOptions options) { m_game_object.SendMessage(method, options); }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_game_object.BroadcastMessage(method, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_enable_sent;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                // Unity runs OnEnable or OnDisable when this flag changes on an active object,
                // while this stub hands the change to EngineHost.enabled_changed.
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_game_object != null && m_game_object.activeInHierarchy) EngineHost.enabled_changed(this);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_game_object != null && m_game_object.activeInHierarchy; } }
    }
}
