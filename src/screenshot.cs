/*
 * Toggles screenshot mode. Entering fades in a label, shows the touchbox and content and switches
 * the menu; leaving hides them and steps the menu back.
 */
using UnityEngine;

public class screenshot : MonoBehaviour
{
    public GameObject content;
    public touchbox touchbox;

    public void toggle_screenshot()
    {
        if (ui_hud.instance.menu_state == menu_state.screenshot)
        {
            touchbox.gameObject.SetActive(false);
            ui_hud.instance.back();
            content.SetActive(false);
        }
        else
        {
            ui_hud.instance.overlay.fade("SCREENSHOT MODE");
            touchbox.gameObject.SetActive(true);
            content.SetActive(true);
            ui_hud.instance.switch_menu(menu_state.screenshot);
        }
    }
}
