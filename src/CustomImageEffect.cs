/*
 * Runs the attached camera's image through a material on each render and, when depth_texture is
 * set, has the camera produce a depth texture.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CustomImageEffect : MonoBehaviour
{
    public bool depth_texture;
    public Material material;
    void OnValidate()
    {
        if (depth_texture == true)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }

    void Awake()
    {
        if (depth_texture == true)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }

    /// <summary>
    /// ImageEffectOpaque makes the blit run after opaque geometry and before transparent objects
    /// are drawn.
    /// </summary>
    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, material);
    }
}
