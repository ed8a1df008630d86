// Stand-in for the Unity engine's UnityEngine.Resources: assets are files under Resources/ beside the build.
// A .json file is a ScriptableObject whose fields are set by name; any other file is a blank asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Finds a file by its name without extension in the folder under root, builds the asset
    /// through load_file and caches it by full path, so repeated loads return the same instance.
    /// read converts each JSON value by the target field's type. It recurses into arrays, lists and
    /// nested objects. Asset references are loaded by path, or created blank when they are missing.
    /// </summary>
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void clear_cache() { cache.Clear(); }

        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => load_file(f, type)).Where(o => o != null).ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            var f = Directory.GetFiles(dir).FirstOrDefault(x => Path.GetFileNameWithoutExtension(x) == Path.GetFileName(path));
            return f == null ? null : load_file(f, type);
        }

        static Object load_file(string file, Type type)
        {
            if (cache.TryGetValue(file, out var hit)) return type.IsInstanceOfType(hit) ? hit : null;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (file.EndsWith(".json"))
            {
                if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
                asset = ScriptableObject.CreateInstance(type);
                asset.name = name;
                using (var doc = JsonDocument.Parse(File.ReadAllText(file))) set_fields(asset, doc.RootElement);
            }
            else
            {
                if (type.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
                // The TextAsset made here keeps empty text, whereas Unity's holds the file's
                // contents.
                asset = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(TextAsset) : type);
                asset.name = name;
            }
            cache[file] = asset;
            return asset;
        }

        static void set_fields(object target, JsonElement json)
        {
            foreach (var p in json.EnumerateObject())
            {
                var f = EngineHost.serialized_fields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
                if (f == null) throw new InvalidDataException(target.GetType().Name + " has no field " + p.Name);
                f.SetValue(target, read(p.Value, f.FieldType));
            }
        }

        static object read(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = Load(v.GetString(), t);
                if (o == null && !t.IsAbstract && !typeof(Component).IsAssignableFrom(t))
                {
                    o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t);
                    o.name = Path.GetFileName(v.GetString());
                }
                return o;
            }
            if (t.IsArray)
            {
                var items = v.EnumerateArray().ToList();
                var a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(read(items[i], t.GetElementType()), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var item in v.EnumerateArray()) l.Add(read(item, t.GetGenericArguments()[0]));
                return l;
            }
            object o2 = Activator.CreateInstance(t);
            EngineHost.fill_defaults_object(o2, 0);
            set_fields(o2, v);
            return o2;
        }
    }

    public class TextAsset : Object
    {
        public string text = "";
    }
}
