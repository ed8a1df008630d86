// Stand-in for the Unity engine's UnityEngine.Terrain.
namespace UnityEngine
{
    public class Terrain : Behaviour { }
}
