// Stand-in for a scene the engine would load (not an engine API): builds an object of a component type and gives
// each null serialised reference a placeholder: a child GameObject, a component on its own child object, a blank
// asset. A type with a static `instance` field is built once; a reference back to an object being built reuses it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// build first returns a live singleton or an instance already under construction, which stops
    /// reference cycles from recursing without end. Otherwise it creates a GameObject, adds the
    /// component, gives an empty Renderer a material, then fills the component. fill walks
    /// serialised fields to depth 8, skipping hidden or host-skipped fields and live references,
    /// and recurses into serialisable classes and list items. A component must be added to building
    /// before fill and removed after it, as both build and add do.
    /// </summary>
    public static class SceneBuilder
    {
        static readonly Dictionary<Type, Component> singletons = new Dictionary<Type, Component>();
        static readonly List<Component> building = new List<Component>();
        // The host names the fields that hold runtime state rather than scene content; they stay null.
        public static Func<FieldInfo, bool> skip = f => false;

        public static void clear() { singletons.Clear(); building.Clear(); }

        public static T build<T>() where T : Component { return (T)build(typeof(T), null, typeof(T).Name); }
        public static Component build(Type type, Transform parent, string name)
        {
            var existing = reuse(type);
            if (existing != null) return existing;
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            var c = go.AddComponent(type);
            if (c is Renderer r && r.sharedMaterials.Length == 0) r.sharedMaterial = new Material { name = name };
            if (has_instance_field(type)) singletons[type] = c;
            building.Add(c);
            fill(c, c.gameObject, 0);
            building.Remove(c);
            return c;
        }

        /// Adds a component of the given type to an object and fills its references.
        public static Component add(GameObject go, Type type)
        {
            var c = go.GetComponent(type) ?? go.AddComponent(type);
            building.Add(c);
            fill(c, go, 0);
            building.Remove(c);
            return c;
        }

        static bool has_instance_field(Type type)
        {
            var f = type.GetField("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return f != null && f.FieldType.IsAssignableFrom(type);
        }
        static Component reuse(Type type)
        {
            var f = type.GetField("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null && f.GetValue(null) is Component live && live) return live;
            if (singletons.TryGetValue(type, out var s) && s) return s;
            return building.LastOrDefault(b => b.GetType() == type);
        }

        static void fill(object target, GameObject owner, int depth)
        {
            if (depth > 8) return;
            foreach (var f in EngineHost.serialized_fields(target.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (f.IsDefined(typeof(HideInInspector), true) || skip(f)) continue;
                    if (v is Object o && o) continue;
                    var p = placeholder(t, owner, f.Name, depth);
                    if (p != null) f.SetValue(target, p);
                }
                else if (v is System.Collections.IList list && !(v is string))
                {
                    foreach (var item in list)
                        if (item != null && !(item is Object) && item.GetType().IsClass && item.GetType().IsDefined(typeof(SerializableAttribute), false)) fill(item, owner, depth + 1);
                }
                else if (v != null && t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false))
                    fill(v, owner, depth + 1);
            }
        }

        static Object placeholder(Type t, GameObject owner, string name, int depth)
        {
            if (t == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                var go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                return go.transform;
            }
            if (t.IsAbstract || t == typeof(Object) || t == typeof(Component)) return null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                var existing = reuse(t);
                if (existing != null) return existing;
                return build(t, owner.transform, name);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var so = ScriptableObject.CreateInstance(t);
                so.name = name;
                return so;
            }
            if (t.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
    }
}
