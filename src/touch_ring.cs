/*
 * Drives a Lean Touch circle joystick from a UI pointer. register latches onto a pointer only
 * while the ring is inactive, and Update then follows that finger's touch each frame until it
 * ends. On release the joystick handle can snap back to center.
 */
using UnityEngine;
using Lean.Touch;
using UnityEngine.EventSystems;
/// <summary>
/// Places the on-screen joystick ring under a finger and hides it when that finger lifts or the
/// system cancels its touch.
/// </summary>
public class touch_ring : MonoBehaviour
{
    public LeanCircleJoystick joystick;
    public RectTransform rt;
    public int finger_id;
    public bool reset_on_touch_up;
    public Touch touch;
    /// <summary>
    /// Ignored while already active, so a second finger cannot move the ring; the first press also
    /// goes to the joystick as a drag.
    /// </summary>
    public void register(PointerEventData eventData)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            rt.position = eventData.position;
            joystick.OnDrag(eventData);
            finger_id = eventData.pointerId;
        }
    }
    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].fingerId == finger_id)
            {
                touch = Input.touches[i];
                break;
            }
        }
        // If no current touch has finger_id, touch keeps its value from an earlier frame, and that
        // stored phase decides.
        switch (touch.phase)
        {
            case TouchPhase.Canceled:
            case TouchPhase.Ended:
                Debug.Log("ENDED");
                gameObject.SetActive(false);
                if (reset_on_touch_up)
                {
                    joystick.TargetTransform.anchoredPosition = Vector2.zero;
                    joystick.UpdateScaledValue();
                }

                break;
        }
    }
}
