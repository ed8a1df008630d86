/*
 * Turns a finger dragged around a ring into a drag setting for the current fishing profile's reel.
 * load_metadata uses the reel's value to pick one of three ring images and turns the stored drag
 * back into a 0 to 1 fill. While a hold is active, Update turns the touch into a clockwise angle
 * from the top, and update_fill_value snaps it to a step table, clicks on a step change and writes
 * drag back as drag_value times fill. hold_down and hold_up bracket the tracking and tie it to one
 * pointer id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class drag_controller : MonoBehaviour
{
    public RectTransform rt;

    public Image circle;

    public Image circle_6;

    public float[] drag_table_6;

    public Image circle_8;

    public float[] drag_table_8;

    public float drag_value;

    public bool hold;

    public Touch[] touches;

    public int count;

    public int finger_id;

    public Vector2 target;

    public float fill_value;

    public float angle;

    public float prev_fill_value;

    public void load_metadata()
    {
        hold = false;

        if (GameManager.instance.current_fishing_profile.isEmpty)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        circle.gameObject.SetActive(false);
        circle_6.gameObject.SetActive(false);
        circle_8.gameObject.SetActive(false);

        if (GameManager.instance.current_fishing_profile.metadata_reel.value == 1)
        {
            circle.gameObject.SetActive(true);
        }
        else if (GameManager.instance.current_fishing_profile.metadata_reel.value == 6)
        {
            circle_6.gameObject.SetActive(true);
        }
        else if (GameManager.instance.current_fishing_profile.metadata_reel.value == 8)
        {
            circle_8.gameObject.SetActive(true);
        }

        drag_value = GameManager.instance.current_fishing_profile.metadata_reel.value_float;
        // Inverse of the write at the end of update_fill_value, capped at a full ring: with
        // value_float 10 and a stored drag of 4 the fill starts at 0.4.
        fill_value = Mathf.Min(1f, GameManager.instance.current_fishing_profile.drag / drag_value);
        // Passes false so setting up the ring plays no click.
        update_fill_value(false);
    }

    public void Update()
    {
        if (hold)
        {
            touches = Input.touches;
            count = touches.Length;
            for (int i = 0; i < count; i++)
            {
                // Only the finger that started the hold moves the ring; other touches are skipped.
                if (touches[i].fingerId == finger_id)
                {
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, touches[i].position, null, out target);
                    angle = Vector2.SignedAngle(new Vector2(0f, 1f), (target - rt.anchoredPosition).normalized);
                    // SignedAngle from straight up is negative clockwise and positive
                    // counter-clockwise, and this maps both onto 0 to 360 clockwise: a point to
                    // the right gives -90, then 90 and fill 0.25, and a point to the left gives
                    // 90, then 270 and fill 0.75.
                    if (angle > 0f)
                    {
                        angle = 180f + (180f - angle);
                    }
                    else
                    {
                        angle = Mathf.Abs(angle);
                    }
                    fill_value = angle / 360f;
                    break;
                }
            }
            update_fill_value(true);
            // Stored after the snap so the next frame clicks only when the snapped step changes.
            prev_fill_value = fill_value;
        }
    }

    public void update_fill_value(bool sound_enabled = true)
    {
        switch (GameManager.instance.current_fishing_profile.metadata_reel.value)
        {
            case 1:
                circle.fillAmount = fill_value;
                break;
            case 6:
                // Snaps up to the first entry, in array order, that is at or above the raw fill;
                // if no entry is, the raw fill is kept.
                for (int i = 0; i < 6; i++)
                {
                    if (drag_table_6[i] >= fill_value)
                    {
                        fill_value = drag_table_6[i];
                        break;
                    }
                }
                if (prev_fill_value != fill_value && sound_enabled)
                {
                    // Pitch rises with the fill, from 0.8 when empty to 1.2 when full.
                    AudioManager.instance.Play("fx_click", .8f + .4f * fill_value);
                }
                circle_6.fillAmount = fill_value;
                break;
            case 8:
                for (int i = 0; i < 8; i++)
                {
                    if (drag_table_8[i] >= fill_value)
                    {
                        fill_value = drag_table_8[i];
                        break;
                    }
                }
                if (prev_fill_value != fill_value && sound_enabled)
                {
                    AudioManager.instance.Play("fx_click", .8f + .4f * fill_value);
                }
                circle_8.fillAmount = fill_value;
                break;
        }

        // A reel value other than 1, 6 or 8 matches no case but still writes drag here.
        GameManager.instance.current_fishing_profile.drag = drag_value * fill_value;
    }

    public void hold_down(BaseEventData data)
    {
        finger_id = ((PointerEventData)data).pointerId;
        hold = true;
        AudioManager.instance.Play("fx_click", .9f);
    }

    public void hold_up(BaseEventData data)
    {
        // Releases from other pointers are ignored, so a second finger lifting does not end the
        // hold.
        if (finger_id == ((PointerEventData)data).pointerId)
        {
            hold = false;
            AudioManager.instance.Play("fx_click", 1f);
        }
    }
}
