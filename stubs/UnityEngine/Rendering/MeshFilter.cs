// Stand-in for the Unity engine's UnityEngine.MeshFilter.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        [System.NonSerialized] Mesh own_copy;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }

        // Like the engine, reading mesh gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = own_copy = new Mesh();
                else if (!ReferenceEquals(m_Mesh, own_copy)) m_Mesh = own_copy = new Mesh(m_Mesh) { name = m_Mesh.name + " Instance" };
                return m_Mesh;
            }
            set => m_Mesh = own_copy = value;
        }
    }
}
