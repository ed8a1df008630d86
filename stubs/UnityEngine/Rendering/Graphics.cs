// Stand-in for the Unity engine's UnityEngine.Graphics.
namespace UnityEngine
{
    public static class Graphics
    {
        // Textures here carry no pixels, so there is nothing to copy.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
