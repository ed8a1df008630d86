// Stand-in for the Unity engine's player loop (not an engine API): the host runs frames with a fixed step,
// sends the engine's messages by reflection, runs coroutines and Invoke, clones and destroys objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances all clocks by exactly this value, so runs repeat exactly. Unity
        /// measures real elapsed time, but here realtimeSinceStartup also follows these fixed steps
        /// rather than the wall clock.
        /// </summary>
        public static float frame_time = 1f / 30f;
        internal static bool loading;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<invoke_entry> invokes = new List<invoke_entry>();
        internal static readonly List<KeyValuePair<float, Object>> pending_destroys = new List<KeyValuePair<float, Object>>();
        internal class invoke_entry { public MonoBehaviour owner; public string method; public float due, repeat; }

        // ---- the host's part ----
        public static void begin_load() { loading = true; }
        public static void end_load()
        {
            loading = false;
            foreach (var go in roots.ToArray()) if (go.activeInHierarchy) activation_changed(go, true);
        }
        /// Removes every object, coroutine and pending call, sets the clock back to zero and the screen to the device's resolution.
        public static void reset()
        {
            foreach (var go in roots.ToArray()) mark_destroyed(go);
            Resources.clear_cache();
            Physics.reset_contacts();
            Screen.reset();
            roots.Clear(); coroutines.Clear(); invokes.Clear(); pending_destroys.Clear(); seen.Clear();
            Time.time = Time.unscaledTime = Time.fixedTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0; Time.timeScale = 1f; fixed_accumulator = 0f; last_event_frame = int.MinValue / 2;
        }
        static float fixed_accumulator;
        /// The coroutines still running that were started more than `frames` frames ago.
        public static int running_coroutines(int frames) { return coroutines.Count(c => !c.m_done && c.m_owner && Time.frameCount - c.m_start_frame > frames); }
        /// Whether an animator still has a clip event to fire, or fired one in the last half second.
        public static bool animating() { return Time.frameCount - last_event_frame <= 15 || animators().Any(a => a.pending); }
        internal static int last_event_frame = int.MinValue / 2;
        static List<Animator> animators() { return all_objects(false).SelectMany(g => g.m_components.OfType<Animator>()).Where(a => !a.m_destroyed).ToList(); }
        public static void run_frames(int count) { for (int i = 0; i < count; i++) frame(); }
        public static void run_seconds(float seconds) { run_frames(Mathf.CeilToInt(seconds / frame_time)); }

        public static void frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = frame_time;
            Time.deltaTime = frame_time * Time.timeScale;
            Time.unscaledTime += frame_time;
            Time.realtimeSinceStartup += frame_time;
            Time.time += Time.deltaTime;
            var behaviours = live_behaviours();
            fixed_accumulator += Time.deltaTime;
            float dt = Time.deltaTime;
            // The number of fixed steps in one frame has no cap here, while Unity limits it
            // through Time.maximumDeltaTime.
            while (fixed_accumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixed_accumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Only behaviours whose Start has already run get FixedUpdate. A behaviour first
                // started in this frame gets FixedUpdate only from the next frame on, whereas
                // Unity runs Start before a script's first FixedUpdate.
                foreach (var b in behaviours) if (b.m_started && b.isActiveAndEnabled) call(b, "FixedUpdate");
                Physics.simulate_step();
                step_coroutines(w => w is WaitForFixedUpdate);
                Time.deltaTime = dt;
            }
            foreach (var b in live_behaviours())
                if (!b.m_started && b.m_awoken && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    var r = call(b, "Start");
                    if (r is IEnumerator e) b.StartCoroutine(e);
                }
            draw();
            foreach (var b in behaviours) if (b.m_started && b.isActiveAndEnabled) call(b, "Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (i.owner) call(i.owner, i.method);
            }
            step_coroutines(w => w == null || w is WaitForSeconds || w is IEnumerator || w is Coroutine);
            foreach (var a in animators()) if (a.isActiveAndEnabled) a.step(Time.deltaTime);
            foreach (var b in behaviours) if (b.m_started && b.isActiveAndEnabled) call(b, "LateUpdate");
            step_coroutines(w => w is WaitForEndOfFrame);
            foreach (var d in pending_destroys.ToArray())
                if (d.Key <= Time.time) { pending_destroys.Remove(d); destroy_now(d.Value); }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> method_cache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo find_method(Type type, string name)
        {
            if (method_cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return method_cache[(type, name)] = m;
        }
        internal static object call(Component c, string name, object arg = null)
        {
            var m = find_method(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        internal static bool send(Component c, string name, object arg)
        {
            if (find_method(c.GetType(), name) == null) return false;
            call(c, name, arg);
            return true;
        }

        internal static void awaken(Component c)
        {
            if (loading || c.m_destroyed) return;
            if (!c.m_awoken) { c.m_awoken = true; call(c, "Awake"); }
            if (c is Behaviour b && b.m_enabled && !b.m_enable_sent && c.m_game_object.activeInHierarchy) { b.m_enable_sent = true; call(b, "OnEnable"); }
        }
        internal static void enabled_changed(Behaviour b)
        {
            if (loading) return;
            if (b.m_enabled && !b.m_enable_sent) awaken(b);
            else if (!b.m_enabled && b.m_enable_sent) { b.m_enable_sent = false; call(b, "OnDisable"); }
        }
        internal static void activation_changed(GameObject go, bool now)
        {
            if (loading) return;
            if (now && !go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToArray())
            {
                if (c.m_destroyed) continue;
                if (now) { if (go.activeInHierarchy) awaken(c); }
                else if (c is Behaviour b && b.m_enable_sent) { b.m_enable_sent = false; call(b, "OnDisable"); }
                if (!now && c is MonoBehaviour mb) stop_coroutines(mb, r => true);
            }
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_game_object.m_active) activation_changed(child.m_game_object, now);
        }

        // ---- traversal ----
        internal static IEnumerable<GameObject> all_objects(bool include_inactive)
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                if (go.m_destroyed || (!include_inactive && !go.m_active)) continue;
                yield return go;
                for (int i = go.m_transform.m_children.Count - 1; i >= 0; i--) stack.Push(go.m_transform.m_children[i].m_game_object);
            }
        }
        internal static IEnumerable<Component> in_children(GameObject go, Type type, bool include_inactive)
        {
            if (go.m_destroyed || (!include_inactive && !go.activeInHierarchy)) yield break;
            foreach (var c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in go.m_transform.m_children.ToArray())
                foreach (var c in in_children(child.m_game_object, type, include_inactive)) yield return c;
        }
        internal static string path_of(GameObject go)
        {
            var p = go.m_transform.m_parent;
            return p == null ? go.m_name : path_of(p.m_game_object) + "/" + go.m_name;
        }
        static List<MonoBehaviour> live_behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in all_objects(false))
                foreach (var c in go.m_components) if (c is MonoBehaviour b && !b.m_destroyed) list.Add(b);
            return list;
        }

        // ---- drawing: a renderer is seen while it is enabled on an active object and an enabled, active camera's culling
        // mask holds its layer; the scripts on its object hear OnBecameVisible/OnBecameInvisible when that starts or stops.
        // The frame before is drawn once this frame's Start calls are done, so what a tap showed is seen before Update. ----
        static readonly List<Renderer> seen = new List<Renderer>();
        /// <summary>
        /// Position, bounds and the camera's view are never looked at. Unlike Unity, a renderer far
        /// off screen therefore counts as seen whenever its layer is in some enabled camera's mask.
        /// </summary>
        static void draw()
        {
            var objects = all_objects(false).ToList();
            int mask = 0;
            foreach (var go in objects) foreach (var c in go.m_components) if (c is Camera cam && cam.enabled && !cam.m_destroyed) mask |= cam.cullingMask;
            var now = new List<Renderer>();
            foreach (var go in objects)
                if ((mask & (1 << go.layer)) != 0)
                    foreach (var c in go.m_components) if (c is Renderer r && r.enabled && !r.m_destroyed) now.Add(r);
            var now_set = new HashSet<Renderer>(now, ReferenceEqualityComparer.Instance);
            var gone = seen.Where(r => !now_set.Contains(r)).ToList();
            seen.RemoveAll(r => !now_set.Contains(r));
            foreach (var r in gone) if (!r.m_destroyed) r.m_game_object.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            var seen_set = new HashSet<Renderer>(seen, ReferenceEqualityComparer.Instance);
            foreach (var r in now) if (!seen_set.Contains(r)) { seen.Add(r); r.m_game_object.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver); }
        }

        // ---- coroutines ----
        internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_start_frame = Time.frameCount };
            c.m_stack.Add(routine);
            coroutines.Add(c);
            advance(c);
            return c;
        }
        internal static void stop_coroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.m_owner == (object)owner && which(c)) c.m_done = true;
        }
        static bool waiting(Coroutine c)
        {
            switch (c.m_wait)
            {
                case WaitForSeconds w: return Time.time < c.m_wait_until;
                case Coroutine other: return !other.m_done;
                case CustomYieldInstruction y: return y.keepWaiting;
                default: return false;
            }
        }
        static void step_coroutines(Func<object, bool> phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.m_done || !phase(c.m_wait) || !c.m_owner || waiting(c)) continue;
                if (c.m_frame == Time.frameCount && !(c.m_wait is WaitForEndOfFrame)) continue;
                advance(c);
            }
            coroutines.RemoveAll(c => c.m_done);
        }
        static void advance(Coroutine c)
        {
            while (!c.m_done && c.m_stack.Count > 0)
            {
                var top = c.m_stack[c.m_stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
                if (c.m_done) return;
                if (!more) { c.m_stack.RemoveAt(c.m_stack.Count - 1); c.m_wait = null; continue; }
                var w = top.Current;
                if (w is IEnumerator nested && !(w is CustomYieldInstruction)) { c.m_stack.Add(nested); continue; }
                c.m_wait = w;
                c.m_frame = Time.frameCount;
                if (w is WaitForSeconds s) c.m_wait_until = Time.time + s.m_seconds;
                if (w is CustomYieldInstruction y && !y.keepWaiting) { c.m_wait = null; }
                return;
            }
            c.m_done = true;
        }

        // ---- destruction ----
        internal static void destroy_now(Object obj)
        {
            if (!obj) return;
            // A Transform given here destroys its whole object. Unity instead refuses to destroy a
            // Transform component and logs an error.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) activation_changed(go, false);
                send_destroy(go);
                var p = go.m_transform.m_parent;
                if (p != null) p.m_children.Remove(go.m_transform); else roots.Remove(go);
                mark_destroyed(go);
            }
            else if (obj is Transform t) destroy_now(t.m_game_object);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.m_enable_sent) { b.m_enable_sent = false; call(b, "OnDisable"); }
                if (c.m_awoken) call(c, "OnDestroy");
                if (c is MonoBehaviour mb) { stop_coroutines(mb, r => true); invokes.RemoveAll(i => i.owner == (object)mb); }
                c.m_game_object.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else obj.m_destroyed = true;
        }
        static void send_destroy(GameObject go)
        {
            foreach (var c in go.m_components.ToArray()) if (c.m_awoken && !c.m_destroyed) call(c, "OnDestroy");
            foreach (var child in go.m_transform.m_children.ToArray()) send_destroy(child.m_game_object);
        }
        static void mark_destroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var c in go.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) { stop_coroutines(mb, r => true); invokes.RemoveAll(i => i.owner == (object)mb); }
            }
            foreach (var child in go.m_transform.m_children) mark_destroyed(child.m_game_object);
        }

        // ---- serialisation: which fields the engine keeps, their defaults, and cloning ----
        static readonly Dictionary<Type, FieldInfo[]> field_cache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engine_bases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject), typeof(object), typeof(ValueType) };
        internal static FieldInfo[] serialized_fields(Type type)
        {
            if (field_cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !engine_bases.Contains(t); t = t.BaseType)
                foreach (var x in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!x.IsInitOnly && !x.IsNotSerialized && (x.IsPublic || x.IsDefined(typeof(SerializeField), true)) && serializable(x.FieldType))
                        list.Add(x);
            return field_cache[type] = list.ToArray();
        }
        static bool serializable_class(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !t.IsGenericTypeDefinition && (t.IsClass || !t.IsPrimitive) && !t.IsEnum && !(t.Namespace ?? "").StartsWith("System");
        }
        static bool serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && element_ok(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return element_ok(t.GetGenericArguments()[0]);
            return serializable_class(t) || (t.IsValueType && t.Namespace == "UnityEngine");
        }
        static bool element_ok(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && serializable(t); }
        static bool deep_class(Type t) { return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && serializable_class(t); }
        static object create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void fill_defaults(Object o) { fill_defaults_object(o, 0); }
        internal static void fill_defaults_object(object o, int depth)
        {
            if (depth > 7) return;
            foreach (var f in serialized_fields(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) f.SetValue(o, "");
                    else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                    else if (deep_class(t) && depth < 7) { v = create(t); f.SetValue(o, v); fill_defaults_object(v, depth + 1); }
                }
                else if (deep_class(t) || (t.IsValueType && !t.IsPrimitive && !t.IsEnum && serializable_class(t)))
                {
                    fill_defaults_object(v, depth + 1);
                    if (t.IsValueType) f.SetValue(o, v);
                }
            }
        }

        internal static Object clone(Object original, Transform parent, bool world_stays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : (original as Component)?.m_game_object;
            if (source == null)
            {
                var copy = (Object)create(original.GetType());
                foreach (var f in serialized_fields(original.GetType())) f.SetValue(copy, clone_value(f.GetValue(original), null, 0));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            bool was_loading = loading;
            loading = true;
            var root = clone_tree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                {
                    foreach (var f in serialized_fields(c.GetType())) f.SetValue(pair.Value, clone_value(f.GetValue(c), map, 0));
                    if (c is Behaviour b) ((Behaviour)pair.Value).m_enabled = b.m_enabled;
                }
                else if (pair.Key is RectTransform rt)
                    foreach (var f in serialized_fields(typeof(RectTransform))) f.SetValue(pair.Value, f.GetValue(rt));
            root.m_name = source.m_name + "(Clone)";
            if (parent != null) root.m_transform.SetParent(parent, world_stays);
            if (position.HasValue) root.m_transform.position = position.Value;
            if (rotation.HasValue) root.m_transform.rotation = rotation.Value;
            loading = was_loading;
            if (root.activeInHierarchy) activation_changed(root, true);
            return original is GameObject ? root : (Object)map[original];
        }
        static GameObject clone_tree(GameObject source, Dictionary<object, object> map)
        {
            // Only the active flag, tag, layer and local pose are copied. isStatic keeps its
            // default on the clone, while Unity's Instantiate copies the object's whole state.
            var go = new GameObject(source.m_name) { m_active = source.m_active, tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.m_transform] = go.m_transform;
            var st = source.m_transform;
            go.m_transform.m_local_position = st.m_local_position;
            go.m_transform.m_local_rotation = st.m_local_rotation;
            go.m_transform.m_local_scale = st.m_local_scale;
            foreach (var c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.m_game_object = go;
                go.m_components.Add(n);
                map[c] = n;
            }
            foreach (var child in st.m_children)
            {
                var cg = clone_tree(child.m_game_object, map);
                roots.Remove(cg);
                cg.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cg.m_transform);
            }
            return go;
        }
        static object clone_value(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : v;
            var t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(clone_value(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in list) n.Add(clone_value(x, map, depth + 1));
                return n;
            }
            if (depth > 9 || !serializable_class(t)) return v;
            var copy = create(t);
            foreach (var f in serialized_fields(t)) f.SetValue(copy, clone_value(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
