// Stand-in for the Unity engine's UnityEngine.Collider.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        [System.NonSerialized] internal int shape_version;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled && !value) shape_version++; m_Enabled = value; }
        }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World-space box around the shape; a plain collider is a point at its transform.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal bool live => this != null && m_Enabled && gameObject.activeInHierarchy;

        protected Bounds world_box(Vector3 local_center, Vector3 local_size)
        {
            Vector3 e = local_size * 0.5f;
            var b = new Bounds(transform.TransformPoint(local_center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(local_center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }
}
