// Stands in for the Springy asset: a spring that pulls springObj toward springTarget with stiffness and damping.
using UnityEngine;

public class Springy : MonoBehaviour
{
    public Transform springObj;
    public Transform springTarget;
    public float stiffness = 60f;
    /// <summary>Share of the spring's velocity lost per second.</summary>
    public float damping = 6f;
    [SerializeField] private Vector3 velocity;

    /// <summary>Stops the spring and puts the object back on its target.</summary>
    public void Reset()
    {
        velocity = Vector3.zero;
        if (springObj != null && springTarget != null) springObj.position = springTarget.position;
    }

    void FixedUpdate()
    {
        if (springObj == null || springTarget == null) return;
        float dt = Time.fixedDeltaTime;
        velocity += (springTarget.position - springObj.position) * (stiffness * dt);
        velocity -= velocity * Mathf.Clamp01(damping * dt);
        springObj.position += velocity * dt;
    }
}
