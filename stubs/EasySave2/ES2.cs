// Stands in for Easy Save 2's ES2 static class: file checks on real files under Application.persistentDataPath.
using System.IO;

public static class ES2
{
    /// <summary>True when the save file exists under the persistent data path.</summary>
    public static bool Exists(string file)
    {
        return File.Exists(ES2File.path_of(file));
    }

    /// <summary>Deletes the save file if it exists.</summary>
    public static void Delete(string file)
    {
        string path = ES2File.path_of(file);
        if (File.Exists(path)) File.Delete(path);
    }
}
