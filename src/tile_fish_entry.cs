/*
 * Holds one fish_data row; tapping it logs a message and opens the info stripe's dump-fish prompt
 * for that data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class tile_fish_entry : MonoBehaviour
{
    public RectTransform rt;
    public TextMeshProUGUI title;
    public TextMeshProUGUI amount;
    public Image icon;
    public fish_data data;

    public void load_metadata()
    {

    }

    public void dump_fish()
    {
        Debug.Log("tap");
        ui_hud.instance.info_stripe.open_dump_fish(data);
    }
}
