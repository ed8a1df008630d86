// Stands in for Easy Save 2's file format: one JSON file of tagged, typed values per save name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// File layout: { "tag": { "type": "int", "value": 5 }, ... }. Structs (Vector2/3/4, Quaternion,
/// Color...) are stored as objects of their public fields (x, y, z / r, g, b, a); arrays and lists
/// as JSON arrays; dictionaries as arrays of { "key", "value" }; enums as their number.
/// </summary>
internal static class ES2File
{
    public static string path_of(string file)
    {
        if (string.IsNullOrEmpty(file)) throw new ArgumentException("ES2: empty file name");
        return Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
    }

    public static JsonObject load(string path)
    {
        if (!File.Exists(path)) throw new FileNotFoundException("ES2: file does not exist", path);
        JsonObject obj = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
        if (obj == null) throw new InvalidDataException("ES2: not a save file: " + path);
        return obj;
    }

    public static void save(string path, JsonObject tags)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        string tmp = path + ".tmp";
        // This writes indented JSON text; Easy Save 2 itself writes a binary format, which this
        // stub can neither read nor write.
        File.WriteAllText(tmp, tags.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        File.Move(tmp, path, true);
    }

    public static string type_name(Type t)
    {
        if (t == typeof(int)) return "int";
        if (t == typeof(float)) return "float";
        if (t == typeof(bool)) return "bool";
        if (t == typeof(string)) return "string";
        if (t == typeof(double)) return "double";
        if (t == typeof(long)) return "long";
        if (t.IsArray) return type_name(t.GetElementType()) + "[]";
        if (t.IsGenericType)
        {
            string n = t.Name.Substring(0, t.Name.IndexOf('`'));
            return n + "<" + string.Join(",", Array.ConvertAll(t.GetGenericArguments(), type_name)) + ">";
        }
        return t.Name;
    }

    public static JsonNode to_node(object v, Type t)
    {
        if (v == null) return null;
        if (t == typeof(string)) return JsonValue.Create((string)v);
        if (t == typeof(bool)) return JsonValue.Create((bool)v);
        if (t == typeof(char)) return JsonValue.Create(v.ToString());
        if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
        if (t == typeof(float) || t == typeof(double))
        {
            double d = Convert.ToDouble(v);
            if (double.IsFinite(d)) return t == typeof(float) ? JsonValue.Create((float)v) : JsonValue.Create(d);
            return JsonValue.Create(t == typeof(float) ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture));
        }
        if (t.IsPrimitive || t == typeof(decimal)) return JsonValue.Create(Convert.ToDecimal(v));
        if (t == typeof(DateTime)) return JsonValue.Create(((DateTime)v).ToString("o", CultureInfo.InvariantCulture));
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            JsonArray arr = new JsonArray();
            foreach (object e in (IEnumerable)v) arr.Add(to_node(e, et));
            return arr;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type[] kv = t.GetGenericArguments();
            JsonArray arr = new JsonArray();
            foreach (DictionaryEntry e in (IDictionary)v)
                arr.Add(new JsonObject { ["key"] = to_node(e.Key, kv[0]), ["value"] = to_node(e.Value, kv[1]) });
            return arr;
        }
        if (t.IsValueType)
        {
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                obj[f.Name] = to_node(f.GetValue(v), f.FieldType);
            return obj;
        }
        throw new NotSupportedException("ES2: cannot save values of type " + t.FullName);
    }

    public static object from_node(JsonNode n, Type t)
    {
        if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return n.GetValue<string>();
        if (t == typeof(bool)) return n.GetValue<bool>();
        if (t == typeof(char)) return n.GetValue<string>()[0];
        if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
        if (t == typeof(float) || t == typeof(double))
        {
            double d = n.GetValueKind() == JsonValueKind.String
                ? double.Parse(n.GetValue<string>(), CultureInfo.InvariantCulture) : n.GetValue<double>();
            return t == typeof(float) ? (object)(float)d : d;
        }
        if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(n.GetValue<decimal>(), t, CultureInfo.InvariantCulture);
        if (t == typeof(DateTime)) return DateTime.Parse(n.GetValue<string>(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        if (t.IsArray)
        {
            JsonArray src = n.AsArray();
            Array arr = Array.CreateInstance(t.GetElementType(), src.Count);
            for (int i = 0; i < src.Count; i++) arr.SetValue(from_node(src[i], t.GetElementType()), i);
            return arr;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList list = (IList)Activator.CreateInstance(t);
            foreach (JsonNode e in n.AsArray()) list.Add(from_node(e, t.GetGenericArguments()[0]));
            return list;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type[] kv = t.GetGenericArguments();
            IDictionary dict = (IDictionary)Activator.CreateInstance(t);
            foreach (JsonNode e in n.AsArray()) dict[from_node(e["key"], kv[0])] = from_node(e["value"], kv[1]);
            return dict;
        }
        if (t.IsValueType)
        {
            object boxed = Activator.CreateInstance(t);
            JsonObject obj = n.AsObject();
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (obj.ContainsKey(f.Name)) f.SetValue(boxed, from_node(obj[f.Name], f.FieldType));
            return boxed;
        }
        throw new NotSupportedException("ES2: cannot load values of type " + t.FullName);
    }
}
