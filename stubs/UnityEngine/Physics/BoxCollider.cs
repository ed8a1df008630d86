// Stand-in for the Unity engine's UnityEngine.BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>
        /// Given even when the collider is disabled or inactive, unlike Unity, which returns an
        /// empty box then.
        /// </summary>
        public override Bounds bounds => world_box(m_Center, m_Size);
    }
}
