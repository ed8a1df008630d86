/*
 * Feeds two on-screen stick vectors into the drone controller's directional inputs and keeps the
 * drone's height between 22 and 65 on every physics step. Each stick setter first zeroes its four
 * inputs and then sets at most one of each opposing pair. An axis inside the ±0.01 dead zone
 * therefore leaves both inputs of its pair at zero.
 */
using UnityEngine;

public class drone_controls : MonoBehaviour
{
    public touchbox touchbox;
    public GameObject camera_pan_hitbox;
    public Vector3 temp;

    public void load_metadata()
    {

    }

    public void FixedUpdate()
    {
        temp = GameManager.instance.drone_controller.transform.position;
        // The position is written back only when the height is out of range, and only y changes; x
        // and z keep their values.
        if (GameManager.instance.drone_controller.transform.position.y < 22f)
        {
            temp.y = 22f;
            GameManager.instance.drone_controller.transform.position = temp;
        }
        else if (GameManager.instance.drone_controller.transform.position.y > 65f)
        {
            temp.y = 65f;
            GameManager.instance.drone_controller.transform.position = temp;
        }
    }

    public void set_left_stick(Vector2 vector)
    {
        // Clearing first means that releasing an axis stops that motion instead of keeping the
        // last value. For example, (-0.5, 0.3) gives forward 0.3 and leftward 0.5, with backward
        // and rightward at zero.
        GameManager.instance.drone_controller.customFeed_forward = 0f;
        GameManager.instance.drone_controller.customFeed_backward = 0f;
        GameManager.instance.drone_controller.customFeed_leftward = 0f;
        GameManager.instance.drone_controller.customFeed_rightward = 0f;

        if (vector.y > .01)
        {
            GameManager.instance.drone_controller.customFeed_forward = vector.y;
            GameManager.instance.drone_controller.customFeed_backward = 0f;
        }
        else if (vector.y < -.01)
        {
            GameManager.instance.drone_controller.customFeed_forward = 0f;
            GameManager.instance.drone_controller.customFeed_backward = -vector.y;
        }

        if (vector.x > .01)
        {
            GameManager.instance.drone_controller.customFeed_leftward = 0f;
            GameManager.instance.drone_controller.customFeed_rightward = vector.x;
        }
        else if (vector.x < -.01)
        {
            GameManager.instance.drone_controller.customFeed_leftward = -vector.x;
            GameManager.instance.drone_controller.customFeed_rightward = 0f;
        }
    }

    public void set_right_stick(Vector2 vector)
    {
        // Same scheme as the left stick: y drives climbing or descending and x drives rotation,
        // and a negative value is flipped to positive on the opposite input.
        GameManager.instance.drone_controller.customFeed_upward = 0f;
        GameManager.instance.drone_controller.customFeed_downward = 0f;
        GameManager.instance.drone_controller.customFeed_rotateLeft = 0f;
        GameManager.instance.drone_controller.customFeed_rotateRight = 0f;

        if (vector.y > .01)
        {
            GameManager.instance.drone_controller.customFeed_upward = vector.y;
            GameManager.instance.drone_controller.customFeed_downward = 0f;
        }
        else if (vector.y < -.01)
        {
            GameManager.instance.drone_controller.customFeed_upward = 0f;
            GameManager.instance.drone_controller.customFeed_downward = -vector.y;
        }

        if (vector.x > .01)
        {
            GameManager.instance.drone_controller.customFeed_rotateLeft = 0f;
            GameManager.instance.drone_controller.customFeed_rotateRight = vector.x;
        }
        else if (vector.x < -.01)
        {
            GameManager.instance.drone_controller.customFeed_rotateLeft = -vector.x;
            GameManager.instance.drone_controller.customFeed_rotateRight = 0f;
        }
    }
}
