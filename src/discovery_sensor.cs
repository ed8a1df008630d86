/*
 * While anything stays in the trigger, unlocks this pin's discovery if it is still undiscovered
 * and the player is driving the current boat with the boat menu open.
 */
using UnityEngine;
using DG.Tweening;

public class discovery_sensor : MonoBehaviour
{
    public pin pin;
    
    public void OnTriggerStay()
    {
        if (!this.pin.discovered && GameManager.instance.current_boat != null && GameManager.instance.current_boat.driving && ui_hud.instance.menu_state == menu_state.boat)
        {
            CareerManager.instance.unlock_discovery(this.pin);
        }
    }
    public void OnTriggerExit()
    {
    }
    
}
