// Stand-in for the Unity engine's UnityEngine.Object: names, cloning, destruction and look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives every object a running id and mimics Unity's fake null: a destroyed object equals null
    /// under ==, Equals and the bool conversion. Destroy queues the object with a due time in
    /// EngineHost, every Instantiate overload goes through EngineHost.clone, and the Find methods
    /// scan EngineHost's objects and their live components.
    /// </summary>
    public class Object
    {
        internal string m_name = "";
        internal bool m_destroyed;
        static int next_id;
        readonly int m_id = ++next_id;

        public string name
        {
            get { return this is Component c && c.m_game_object != null ? c.m_game_object.m_name : m_name; }
            set { if (this is Component c && c.m_game_object != null) c.m_game_object.m_name = value; else m_name = value; }
        }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
        public override int GetHashCode() { return m_id; }

        static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (!alive(a) || !alive(b)) return !alive(a) && !alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return alive(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool world_position_stays) where T : Object { return (T)EngineHost.clone(original, parent, world_position_stays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineHost.clone(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)EngineHost.clone(original, parent, false, position, rotation); }
        public static Object Instantiate(Object original) { return EngineHost.clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return EngineHost.clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.clone(original, null, false, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (alive(obj)) EngineHost.pending_destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }
        public static void DestroyImmediate(Object obj) { EngineHost.destroy_now(obj); }
        public static void DestroyImmediate(Object obj, bool allow_assets) { EngineHost.destroy_now(obj); }
        /// <summary>
        /// Does nothing here, whereas Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T FindObjectOfType<T>(bool include_inactive) where T : Object { return (T)FindObjectsOfType(typeof(T), include_inactive).FirstOrDefault(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type, false).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool include_inactive) where T : Object { return FindObjectsOfType(typeof(T), include_inactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static Object[] FindObjectsOfType(Type type, bool include_inactive)
        {
            var found = new List<Object>();
            foreach (var go in EngineHost.all_objects(include_inactive))
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_components)
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
            }
            return found.ToArray();
        }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
}
