// Stand-in for the Unity engine's UnityEngine.Renderer.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [System.NonSerialized] Material[] own_copies;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Unity sets isVisible only when some camera renders the renderer; here it only needs the
        /// renderer enabled and its object active.
        /// </summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])(value ?? new Material[0]).Clone(); }

        // Like the engine, reading material(s) gives this renderer its own copies of the shared materials.
        public Material material { get => materials.Length > 0 ? m_Materials[0] : null; set => sharedMaterial = value; }
        public Material[] materials
        {
            get
            {
                if (own_copies == null || own_copies.Length != m_Materials.Length) own_copies = new Material[m_Materials.Length];
                for (int i = 0; i < m_Materials.Length; i++)
                    if (m_Materials[i] != null && !ReferenceEquals(m_Materials[i], own_copies[i]))
                        m_Materials[i] = own_copies[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                return (Material[])m_Materials.Clone();
            }
            set => sharedMaterials = value;
        }

        protected virtual Mesh bounds_mesh => null;

        // World-space box around the mesh, or a point at the transform without one.
        public Bounds bounds
        {
            get
            {
                Mesh m = bounds_mesh;
                if (m == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = m.bounds;
                Vector3 c = local.center, e = local.extents;
                var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
    }
}
