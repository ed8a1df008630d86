// Stand-in for the Unity engine's UnityEngine.RenderSettings.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static Color ambientLight = Color.gray;
        public static Texture customReflection;
        public static Material skybox;
    }
}
