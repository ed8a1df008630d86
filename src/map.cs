/*
 * Drives the overhead map camera. A cursor transform is eased toward target_position, and one zoom
 * value blends camera height, clip planes and pan speed between their min and max settings (zoom 0
 * gives the min, zoom 1 the max). Update eases the cursor's rotation and reads drag-to-pan input
 * from touch or mouse, but only while the map touchbox reports the pointer inside and tracking is
 * off. FixedUpdate eases zoom toward zoom_target and the cursor toward its target. snap jumps
 * there directly, and tracking switches the cursor to a slower follow rate.
 */
using UnityEngine;
using Cinemachine;

public class map : MonoBehaviour
{
    [Header("Config")]
    public float zoom;
    /// <summary>
    /// zoom eases toward this value in FixedUpdate with a factor of fixed delta times 6.18. At a
    /// 0.02 s step the remaining gap shrinks by about 12% each step.
    /// </summary>
    public float zoom_target;
    public float near_clip_min;
    public float near_clip_max;

    public float far_clip_min;
    public float far_clip_max;

    public float y_min;
    public float y_max;

    public Vector3 y_offset;

    public float pan_speed_min;
    public float pan_speed_max;

    [Header("References")]
    public Transform cursor;
    public Transform cursor_rotation_target;
    public CinemachineVirtualCamera vcam_overhead;
    public CinemachineTransposer vcam_transposer;

    public Camera camera_map;
    public MeshRenderer sky_dome;
    public Light sun;

    public bool tracking;
    float y_delta;
    [Header("Variables")]
    Vector3 last_position;
    int panFingerId;
    Vector3 move_vector;
    public Vector3 target_position;
    float pan_speed_delta;
    float near_clip_delta;
    float far_clip_delta;
    public float calculated_pan_speed;

    public void Awake()
    {
        // Ranges are cached here. The clip ranges are recomputed in every Update, but y_delta and
        // pan_speed_delta are not, so changes to the y or pan limits after Awake have no effect.
        y_delta = y_max - y_min;
        near_clip_delta = near_clip_max - near_clip_min;
        far_clip_delta = far_clip_max - far_clip_min;

        pan_speed_delta = pan_speed_max - pan_speed_min;

        // The overhead vcam needs a Transposer body component for the follow offset writes; with
        // any other body the cast throws.
        vcam_transposer = (CinemachineTransposer)vcam_overhead.GetCinemachineComponent(CinemachineCore.Stage.Body);
    }

    public void snap(Vector3 pos)
    {
        // Sets the cursor and its target together, so FixedUpdate has no gap to ease across.
        target_position = cursor.transform.position = pos;
    }

    // Update is called once per frame
    public void Update()
    {
        cursor.rotation = Quaternion.Lerp(cursor.rotation, cursor_rotation_target.rotation, 6.18f * GameManager.deltaTime);

        update_zoom();

        near_clip_delta = near_clip_max - near_clip_min;
        far_clip_delta = far_clip_max - far_clip_min;

        if (ui_hud.instance.map_menu.touchbox.inside && tracking == false)
        {

            if (GameManager.platform == RuntimePlatform.Android
            || GameManager.platform == RuntimePlatform.IPhonePlayer)
            {
                handle_touch();
            }
            else
            {
                handle_mouse();
            }
        }
        else
        {
            // Outside the touchbox, or while tracking, the finger id is set to a value no Unity
            // touch uses. A touch that began elsewhere therefore can't pan. last_position keeps
            // following the mouse so the next drag starts without a jump.
            panFingerId = -100;
            last_position = Input.mousePosition;
        }

        sky_dome.transform.position = cursor.position;
    }

    public void FixedUpdate()
    {
        zoom = Mathf.Lerp(zoom, zoom_target, GameManager.fixedDeltaTime * 6.18f);
        // Example: with y_min 20, y_max 120 and zoom 0.5, the follow height is 20 + 100 × 0.5 =
        // 70.
        vcam_transposer.m_FollowOffset.y = y_min + y_delta * zoom;

        vcam_overhead.m_Lens.NearClipPlane = near_clip_min + near_clip_delta * zoom;
        camera_map.farClipPlane = far_clip_min + far_clip_delta * zoom;

        if (tracking)
        {
            // Tracking follows at a rate of 16.18 per second and free panning at 32, so panned
            // moves settle about twice as fast.
            cursor.position = Vector3.Lerp(cursor.position, target_position + y_offset, GameManager.fixedDeltaTime * 16.18f);
        }
        else
        {
            cursor.position = Vector3.Lerp(cursor.position, target_position + y_offset, GameManager.fixedDeltaTime * 32.00f);
        }
    }

    public void update_zoom()
    {
        calculated_pan_speed = pan_speed_min + pan_speed_delta * zoom;

        vcam_transposer.m_FollowOffset.y = y_min + y_delta * zoom;
    }

    public void handle_touch()
    {
        switch (Input.touchCount)
        {
            // Only a single touch pans. Two or more touches fall through and do nothing.
            case 1: // Panning
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    last_position = touch.position;
                    panFingerId = touch.fingerId;
                }
                else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
                {
                    PanCamera(touch.position);
                }
                break;
        }
    }

    public void handle_mouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            last_position = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            PanCamera(Input.mousePosition);
        }
    }

    void PanCamera(Vector3 new_position)
    {
        // The drag is converted to a fraction of the screen, so pan distance doesn't depend on
        // resolution. The sign flip makes the map follow the finger. Example: a 0.1-screen
        // horizontal drag at pan speed 50 moves the target 5 units along the cursor's negative
        // right axis.
        Vector3 offset = camera_map.ScreenToViewportPoint(new_position - last_position);
        move_vector = cursor.transform.right * -offset.x * calculated_pan_speed + cursor.transform.forward * -offset.y * calculated_pan_speed;
        target_position = target_position + move_vector;
        last_position = new_position;
    }
}
