/*
 * Collects trap-tagged pins inside the sensor that belong to this boat, or chests from any boat,
 * and turns on the gear control for each pin added. Exits drop pins from the list, and
 * queue_next_pin offers the first remaining pin or hides the gear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class pickup_sensor : MonoBehaviour
{
    public boat boat;
    public List<pin> pin_list;
    
    public void OnEnable()
    {
        StartCoroutine(reset_routine());
    }
    public IEnumerator reset_routine()
    {
        if(pin_list == null)
        {
            pin_list = new List<pin>();
        }
        pin_list.Clear();
        // Turning the sphere collider off for a frame and back on lets pins already in range
        // report OnTriggerEnter again, refilling the list that was just cleared.
        GetComponent<SphereCollider>().enabled = false;
        yield return null;
        GetComponent<SphereCollider>().enabled = true;
        yield return null;
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("trap"))
        {
            pin pin = other.GetComponent<pin>();
            if(pin != null)
            {
                if(this.boat == pin.boat)
                {
                    // The Contains check keeps a pin that re-enters from being added or announced
                    // twice.
                    if (!pin_list.Contains(pin))
                    {
                        pin_list.Add(pin);
                        ui_hud.instance.boat_controls.turn_on_gear(pin);
                    }
                }
                //Chests can be picked up even while deployed
                else if(pin.type == pin_type.chest)
                {
                    pin_list.Add(pin);
                    ui_hud.instance.boat_controls.turn_on_gear(pin);
                }
                
                
            }
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("trap"))
        {
            pin pin = other.GetComponent<pin>();
            if (pin != null)
            {
                if (this.boat == pin.boat)
                {
                    if (pin_list.Contains(pin))
                    {
                        pin_list.Remove(pin);
                    }
                }
                else if (pin.type == pin_type.chest)
                {
                    // Remove on a pin that is not in the list returns false and changes nothing.
                    pin_list.Remove(pin);
                }
                    
                
            }
        }
    }

    public void queue_next_pin()
    {
        if (pin_list.Count > 0)
        {
            // Only the first pin is offered; it stays in the list until its trigger exit.
            ui_hud.instance.boat_controls.turn_on_gear(pin_list[0]);
        }
        else
        {
            ui_hud.instance.boat_controls.gear.gameObject.SetActive(false);
        }
    }
}
