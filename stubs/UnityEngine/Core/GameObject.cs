// Stand-in for the Unity engine's UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal bool m_active = true;
        internal List<Component> m_components = new List<Component>();
        internal RectTransform m_transform;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            // Every object gets a RectTransform here, so GetComponent<RectTransform>() never gives
            // null. In Unity only UI objects have one, and others have a plain Transform.
            m_transform = new RectTransform();
            m_transform.m_game_object = this;
            m_components.Add(m_transform);
            EngineHost.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return !m_destroyed && m_active && (m_transform.m_parent == null || m_transform.m_parent.m_game_object.activeInHierarchy); }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed) return;
            bool was = activeInHierarchy;
            m_active = value;
            bool now = activeInHierarchy;
            if (was != now) EngineHost.activation_changed(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
            var c = (Component)Activator.CreateInstance(type);
            c.m_game_object = this;
            m_components.Add(c);
            EngineHost.fill_defaults(c);
            if (activeInHierarchy) EngineHost.awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool include_inactive) { return GetComponentsInChildren<T>(include_inactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return (Component)EngineHost.in_children(this, type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool include_inactive) { return EngineHost.in_children(this, typeof(T), include_inactive).Cast<T>().ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform as Transform; t != null; t = t.m_parent)
            {
                var c = t.m_game_object.GetComponent<T>();
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (var t = m_transform as Transform; t != null; t = t.m_parent) found.AddRange(t.m_game_object.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_components.ToArray())
                if (!c.m_destroyed) received |= EngineHost.send(c, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        /// <summary>
        /// The options argument is never applied, here and in BroadcastMessage, so a message with
        /// no receiver logs no error. With Unity's RequireReceiver default it does.
        /// </summary>
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = m_transform as Transform; t != null; t = t.m_parent) t.m_game_object.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_transform) child.m_game_object.BroadcastMessage(method, value, options);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in EngineHost.all_objects(false))
                if (go.m_name == name || (name.Contains('/') && EngineHost.path_of(go).EndsWith(name))) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return EngineHost.all_objects(false).FirstOrDefault(g => g.tag == tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.all_objects(false).Where(g => g.tag == tag).ToArray(); }
    }
}
