// Stand-in for the Unity engine's UnityEngine.Collision.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Collision, this one carries no contact points and no impulse.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;

        public Collision(Collider other, Vector3 relative_velocity) { collider = other; relativeVelocity = relative_velocity; }
    }
}
