// Stands in for Easy Save 2's ES2Reader: reads tagged values back from a save file, throwing on a missing file or tag.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

public class ES2Reader : IDisposable
{
    private readonly string path;
    private JsonObject tags;

    private ES2Reader(string path, JsonObject tags) { this.path = path; this.tags = tags; }

    /// <summary>Opens and reads the file; throws FileNotFoundException when it does not exist.</summary>
    public static ES2Reader Create(string file)
    {
        string path = ES2File.path_of(file);
        return new ES2Reader(path, ES2File.load(path));
    }

    /// <summary>The value saved under the tag; throws when the tag is missing or was saved as another type.</summary>
    public T Read<T>(string tag)
    {
        if (tags == null) throw new ObjectDisposedException("ES2Reader");
        if (tag == null || !tags.TryGetPropertyValue(tag, out JsonNode entry) || entry == null)
            throw new KeyNotFoundException("ES2: tag '" + tag + "' not found in " + path);
        string type = (string)entry["type"];
        if (type != ES2File.type_name(typeof(T)))
            throw new InvalidCastException("ES2: tag '" + tag + "' holds " + type + ", not " + ES2File.type_name(typeof(T)));
        return (T)ES2File.from_node(entry["value"], typeof(T));
    }

    public void Dispose()
    {
        tags = null;
    }
}
