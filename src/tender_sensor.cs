/*
 * Remembers the last floating object other than the player's current boat to enter and offers to
 * transfer fish from its boat; any exit closes the prompt but leaves obj set.
 */
using UnityEngine;
using DG.Tweening;

public class tender_sensor : MonoBehaviour
{
    public FloatingObject obj;
    
    public void OnTriggerEnter(Collider other)
    {
        FloatingObject o = other.GetComponent<FloatingObject>();
        if (o != null && o != GameManager.instance.current_boat.floatingObject)
        {
            obj = o;
            ui_hud.instance.boat_controls.open_notification(notification_type.tender, "Tap to transfer fish from " + this.obj.boat.boat_name + ".");
        }
    }
    public void OnTriggerExit(Collider other)
    {
        ui_hud.instance.boat_controls.close_notification();
    }
    
}
