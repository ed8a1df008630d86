// Stand-in for the Unity engine's UnityEngine.Cubemap.
namespace UnityEngine
{
    public class Cubemap : Texture { }
}
