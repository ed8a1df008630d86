/*
 * Holds one tile of the upgrade menu. It shows the tile's arrow for sub-menu tiles and for the
 * rigs and traps states, and hides the star image while that image has no sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class upgrade_menu_tile : MonoBehaviour
{
    public GameObject arrow;
    public Image stars;
    public RectTransform rt;

    public upgrade_menu_state menu_state;
    public gear_type gear_type;
    public TextMeshProUGUI title;
    public bool sub_menu;

    /// <summary>
    /// Only ever turns the arrow on. turn_off_arrow is the way to hide it, and other menu states
    /// leave it as it was.
    /// </summary>
    public void toggle_menu_tile()
    {
        if (sub_menu == true)
        {
            arrow.SetActive(true);
        }
        else
        {
            switch (menu_state)
            {
                case upgrade_menu_state.rigs: arrow.SetActive(true); break;
                case upgrade_menu_state.traps: arrow.SetActive(true); break;
            }
        }
    }

    public void set_sprite()
    {
        if (sub_menu == true)
        {
            stars.sprite = null;
        }
        else
        {
            stars.sprite = null;
        }

        if (stars.sprite == null)
            stars.gameObject.SetActive(false);
        else
            stars.gameObject.SetActive(true);
    }

    public void turn_off_arrow()
    {
        arrow.SetActive(false);
    }
}
