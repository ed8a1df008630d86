/*
 * Trigger volume at a boat slot that offers docking. When the player's current boat enters, it
 * shows a dock prompt and records its slot as GameManager's current_boat_point. Leaving closes the
 * prompt and clears both.
 */
using UnityEngine;

public class sensor_dock : MonoBehaviour
{
    public boat_point boat_point;
    public MeshRenderer mesh_renderer;
    public boat boat;

    public void reset()
    {
        mesh_renderer.enabled = true;
        gameObject.SetActive(true);
        boat = null;
    }

    public void turn_on()
    {
        gameObject.SetActive(true);
    }
    public void turn_off()
    {
        gameObject.SetActive(false);
    }

    public void OnTriggerExit(Collider other)
    {
        // Any boat-layer collider leaving clears the prompt and slot, even one from a different
        // boat than the one recorded.
        if (other.gameObject.layer == GameManager.layer_boat)
        { 
            ui_hud.instance.boat_controls.close_notification();
            GameManager.instance.current_boat_point = null;
            boat = null;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == GameManager.layer_boat)
        {
            // Only the first boat-layer collider to enter is handled, until an exit clears boat
            // again.
            if (boat == null)
            {
                // attachedRigidbody leads a child collider back to the boat object. A boat other
                // than the current one is recorded but gets no prompt.
                boat = other.attachedRigidbody.gameObject.GetComponent<boat>();

                if (GameManager.instance.current_boat == boat)
                {
                    ui_hud.instance.boat_controls.open_notification(notification_type.dock, "Tap to dock boat.");
                    GameManager.instance.current_boat_point = boat_point;
                }
            }
        }
    }
}
