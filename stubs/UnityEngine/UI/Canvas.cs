// Stand-in for the Unity engine's UnityEngine.Canvas.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;

        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);
    }
}
