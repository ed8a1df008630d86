using UnityEngine;

/// <summary>
/// Marina info card opened from a port's map notice, with a barrier that blocks the map behind it.
/// </summary>
public class marina_selection : MonoBehaviour
{
    public marina_tile marina_tile;
    public GameObject barrier;

    public void load_metadata()
    {
        marina_tile.load_metadata();
    }

    public void unload()
    {
        barrier.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Closing the card returns to the map it was opened from.
    /// </summary>
    public void toggle_close()
    {
        unload();

        if (ui_hud.instance.menu_state == menu_state.map)
        {
            ui_hud.instance.map_menu.gameObject.SetActive(true);
        }
    }
}
