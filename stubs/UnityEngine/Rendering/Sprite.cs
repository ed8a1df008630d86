// Stand-in for the Unity engine's UnityEngine.Sprite.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture texture;
    }
}
