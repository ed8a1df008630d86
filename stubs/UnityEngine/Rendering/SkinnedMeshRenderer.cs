// Stand-in for the Unity engine's UnityEngine.SkinnedMeshRenderer.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        protected override Mesh bounds_mesh => m_Mesh;
    }
}
