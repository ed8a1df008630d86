/*
 * Scrolls a compass strip each frame by shifting its UV x offset with the target's heading.
 */
using UnityEngine;
using UnityEngine.UI;

public class compass : MonoBehaviour
{
    public RawImage image;
    public Transform target;

    void Update()
    {
        // Example: a yaw of 270 gives an x of (270+90)/360 = 1, a full wrap.
        image.uvRect = new Rect((target.localEulerAngles.y + 90f) / 360f, 0f, 1f, 1f);
    }
}
