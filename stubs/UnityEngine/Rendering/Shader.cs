// Stand-in for the Unity engine's UnityEngine.Shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) { id = names.Count; ids[name] = id; names.Add(name); }
            return id;
        }

        internal static string property_name(int id) => id >= 0 && id < names.Count ? names[id] : "";
    }
}
