/*
 * Shows one fishing spot's state as an icon, with an arrow marking the active spot. A tap either
 * opens the purchase for a locked spot or switches the rig to that spot.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class rod_slot : MonoBehaviour
{
    public GameObject arrow;

    public Image icon;

    public fishing_profile fishing_profile;

    public void load_metadata(fishing_profile profile)
    {

        if (profile == GameManager.instance.current_fishing_profile)
        {
            arrow.SetActive(true);
        }
        else
        {
            arrow.SetActive(false);
        }
       

        // Locked takes priority over empty when picking the icon.
        if (profile.locked)
        {
            icon.sprite = ui_hud.instance.icon_locked;
        }
        else if (profile.isEmpty)
        {
            icon.sprite = ui_hud.instance.icon_plus;
        }
        else
        {
            icon.sprite = ui_hud.instance.icon_fishing;
        }

        fishing_profile = profile;
    }

    public void toggle()
    {
        // The icon set in load_metadata decides the action, so load_metadata must run before a
        // tap.
        if(icon.sprite == ui_hud.instance.icon_locked)
        {
            ui_hud.instance.info_stripe.open_purchase_fishing_slot(fishing_profile);
        }
        else
        {
            GameManager.instance.rig_fishing.switch_fishing_spot(fishing_profile);
        }
        
    }
}
