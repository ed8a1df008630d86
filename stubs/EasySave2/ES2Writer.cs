// Stands in for Easy Save 2's ES2Writer: buffers tagged values and writes them to the save file on Save().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

public class ES2Writer : IDisposable
{
    private readonly string path;
    private readonly Dictionary<string, JsonObject> pending = new Dictionary<string, JsonObject>();
    private bool disposed;

    private ES2Writer(string path) { this.path = path; }

    public static ES2Writer Create(string file)
    {
        return new ES2Writer(ES2File.path_of(file));
    }

    /// <summary>Buffers the value under the tag; a later write of the same tag replaces it.</summary>
    public void Write<T>(T value, string tag)
    {
        if (disposed) throw new ObjectDisposedException("ES2Writer");
        if (tag == null) throw new ArgumentNullException(nameof(tag));
        pending[tag] = new JsonObject { ["type"] = ES2File.type_name(typeof(T)), ["value"] = ES2File.to_node(value, typeof(T)) };
    }

    /// <summary>Writes the buffered tags into the file: they replace tags of the same name, other tags stay; a file that cannot
    /// be read is replaced whole.</summary>
    public void Save()
    {
        if (disposed) throw new ObjectDisposedException("ES2Writer");
        JsonObject tags = new JsonObject();
        try { if (File.Exists(path)) tags = ES2File.load(path); }
        catch (Exception e) when (e is System.Text.Json.JsonException || e is InvalidDataException) { }
        foreach (KeyValuePair<string, JsonObject> e in pending) tags[e.Key] = e.Value.DeepClone();
        ES2File.save(path, tags);
    }

    /// <summary>Drops whatever was not saved.</summary>
    public void Dispose()
    {
        disposed = true;
        pending.Clear();
    }
}
