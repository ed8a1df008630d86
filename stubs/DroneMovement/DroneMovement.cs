// Stands in for the drone asset's DroneMovement: each fixed step flies the drone by the customFeed_* inputs (0..1 each).
using UnityEngine;

public class DroneMovement : MonoBehaviour
{
    /// <summary>The drone's body, which the camera tracks.</summary>
    public Transform droneObject;

    public float customFeed_forward, customFeed_backward, customFeed_leftward, customFeed_rightward;
    public float customFeed_upward, customFeed_downward, customFeed_rotateLeft, customFeed_rotateRight;

    public float movementSpeed = 10f;
    public float verticalSpeed = 5f;
    /// <summary>Degrees per second at full rotate input.</summary>
    public float rotationSpeed = 90f;

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        float yaw = (customFeed_rotateRight - customFeed_rotateLeft) * rotationSpeed * dt;
        transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;
        Vector3 fwd = transform.forward; fwd.y = 0f;
        Vector3 right = transform.right; right.y = 0f;
        fwd = fwd.sqrMagnitude > 1e-8f ? fwd.normalized : Vector3.zero;
        right = right.sqrMagnitude > 1e-8f ? right.normalized : Vector3.zero;
        Vector3 move = fwd * (customFeed_forward - customFeed_backward) * movementSpeed
                     + right * (customFeed_rightward - customFeed_leftward) * movementSpeed
                     + Vector3.up * (customFeed_upward - customFeed_downward) * verticalSpeed;
        transform.position += move * dt;
    }
}
