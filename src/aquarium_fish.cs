/*
 * Eases this object toward a target once set_target has been called, covering a frame-rate-scaled
 * share of the remaining gap each frame and snapping into place within 0.001 units. On arrival it
 * can also switch itself off, along with the fish parented under it.
 */
using UnityEngine;

public class aquarium_fish : MonoBehaviour
{
    public bool tracking;
    public Transform target;
    public bool turn_off;
    public float temp;
    public fish fish;

    public void set_target(Transform t, bool delete = false)
    {
        tracking = true;
        target = t;
        turn_off = delete;
    }

    private void Update()
    {
        if (tracking)
        {
            // target must already be set by set_target, because this is read every frame while
            // tracking is on.
            temp = Vector3.Distance(transform.position, target.position);
            fish.anim.speed = 0.5f + temp / 0.05f;

            if (temp < 0.001f)
            {
                transform.position = target.position;
                if (turn_off)
                {
                    // The fish is switched off in its own right, so it stays hidden even if this
                    // object is switched on again later.
                    gameObject.SetActive(false);
                    if (fish.transform.parent == transform)
                        fish.gameObject.SetActive(false);
                }
                tracking = false;
            }
            else
            {
                // Each frame moves the fraction deltaTime × 1.618 of the remaining distance, so
                // the approach slows down and never lands exactly; the 0.001 snap above ends it.
                transform.position = Vector3.Lerp(transform.position, target.position, GameManager.deltaTime * 1.618f);
                fish.anim.speed = 0.5f;
            }
        }
    }
}
