// Stand-in for the Unity engine's UnityEngine.Texture (no pixel data).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
