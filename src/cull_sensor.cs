/*
 * Keeps a terrain object active while anything stays in the trigger and hides it on exit, unless
 * the linked boat is stored; with no boat linked it always hides.
 */
using UnityEngine;
using DG.Tweening;

public class cull_sensor : MonoBehaviour
{
    public boat boat;
    public GameObject terrain;
    
    public void OnTriggerStay()
    {
        terrain.SetActive(true);
    }
    public void OnTriggerExit()
    {
        deactivate();
    }
    public void deactivate()
    {
        if(this.boat != null)
        {
            if (!this.boat.stored)
            {
                terrain.SetActive(false);
            }
        }
        else
        {
            terrain.SetActive(false);
        }
    }
}
