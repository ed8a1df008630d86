/*
 * Gives the main menu's buttons their handlers. Each toggle takes no argument and only passes the
 * matching menu_state to ui_hud.instance.switch_menu, so this class enables or hides no page
 * itself. The fields hold the pages and the overlay images of the button bar.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's pages and its button bar; each toggle opens one page through ui_hud.
/// </summary>
public class main_menu : MonoBehaviour
{
    public home home;
    public career career;
    public settings settings;
    public journal journal;
    public GameObject store;
    public GameObject multiplayer;
    public GameObject contract_selection;
    public market_prices market_prices;

    [Header("Menu Overlays")]
    public Image button_store_quad;
    public Image button_marinas_quad;
    public Image button_home_quad;
    public Image button_multiplayer_quad;
    public Image button_career_quad;

    public void toggle_home()
    {
        ui_hud.instance.switch_menu(menu_state.main_menu_home);
    }

    public void toggle_store()
    {
        ui_hud.instance.switch_menu(menu_state.main_menu_store);
    }

    public void toggle_journal()
    {
        ui_hud.instance.switch_menu(menu_state.main_menu_journal);
    }

    public void toggle_multiplayer()
    {
        ui_hud.instance.switch_menu(menu_state.main_menu_multiplayer);
    }

    public void toggle_career()
    {
        ui_hud.instance.switch_menu(menu_state.main_menu_career);
    }
}
