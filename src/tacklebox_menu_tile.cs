/*
 * One row in the gear list. load_metadata fills the title and stars from a gear record and stores
 * it. update_color greys the row unless its gear is tacklebox's current_gear. A click forwards the
 * row's index to set_submenu_index.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class tacklebox_menu_tile : MonoBehaviour {

    public int index;
    public RectTransform rt;

    public metadata_fishing_gear metadata;
    public TextMeshProUGUI title;
    public Image stars;

    public void load_metadata(metadata_fishing_gear data)
    {
        title.text = data.title;
        stars.sprite = ui_hud.instance.get_star(data.star_rating);

        metadata = data;

        update_color();
    }

    public void update_color()
    {
        if(metadata != ui_hud.instance.tacklebox.current_gear)
        {
            title.color = stars.color = Color.grey;
        }
        else
        {
            title.color = stars.color = Color.white;
        }
    }

    /// <summary>
    /// Selects by the index set at layout time, which matches the position in the tile list.
    /// </summary>
    public void toggle_tile()
    {
        ui_hud.instance.tacklebox.set_submenu_index(index);

        AudioManager.instance.Play("fx_click");
    }
}
