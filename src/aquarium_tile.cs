/*
 * Represents one aquarium record in the list: it shows the fish's icon and name, with a lock
 * overlay until the record is discovered. Toggling it opens that record in the aquarium window and
 * switches to the fish camera.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using TMPro;

public class aquarium_tile : MonoBehaviour
{
    public RectTransform rt;
    public Image icon;
    public TextMeshProUGUI title;

    public Image locked;

    public aquarium_data data;

    public void load_metadata(aquarium_data d)
    {
        // The lock is shown first, so it stays on if the lookup throws or the record is
        // undiscovered.
        locked.gameObject.SetActive(true);

        data = d;
        try
        {
            metadata fish_metadata = DataManager.instance.fish_dictionary[d.fish_id];
            icon.sprite = fish_metadata.sprite;
            title.text = fish_metadata.name;

            if (d.discovered) { locked.gameObject.SetActive(false); }
        }
        catch { }
    }

    public void refresh()
    {
        if (data.discovered) { locked.gameObject.SetActive(false); }
    }

    public void toggle()
    {
        ui_hud.instance.aquarium.load_window(data);
        ui_hud.instance.aquarium.vcam.gameObject.SetActive(false);
        ui_hud.instance.aquarium.vcam_fish.gameObject.SetActive(true);
    }
}
