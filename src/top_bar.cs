/*
 * Refreshes the top HUD bar: currency counts, a level readout split into star tiers, the
 * experience bar, a rank title, boat info and which navigation buttons show. load_metadata first
 * sets every button to a default, then narrows them by ui_hud's menu_state and again by
 * pre_purchase_menu_state, so the second switch can hide buttons the first left on.
 * toggle_purchase stores the current menu in pre_purchase_menu_state before opening the gold
 * store, and toggle_map stores it in gameplay_menu_state before opening the map.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class top_bar : MonoBehaviour
{
    public GameObject button_back;
    public Button button_purchase;
    public TextMeshProUGUI title;
    public TextMeshProUGUI level;
    public Image exp_bar;
    public GameObject stars_1;
    public GameObject stars_2;
    public GameObject stars_3;
    public GameObject stars_4;
    public GameObject stars_5;
    public TextMeshProUGUI cash;
    public TextMeshProUGUI gold;
    public TextMeshProUGUI blue_chip;

    public GameObject boat_info;
    public Image boat_star;
    public TextMeshProUGUI boat_class;
    public TextMeshProUGUI boat_title;

    public GameObject button_home;
    public GameObject button_settings;

    public GameObject button_map;

    public void load_metadata(){
        // The "n0" format adds group separators and drops decimals, so 12345 shows as "12,345"
        // under a culture that uses commas.
        cash.text = string.Format("{0:n0}",GameManager.instance.cash);
        gold.text = string.Format("{0:n0}",GameManager.instance.gold);
        blue_chip.text = string.Format("{0:n0}",GameManager.instance.auto_soaks_remaining);

        stars_1.SetActive(false);
        stars_2.SetActive(false);
        stars_3.SetActive(false);
        stars_4.SetActive(false);
        stars_5.SetActive(false);

        // Levels over 100 show as a remainder plus a star tier: 250 shows stars_2 and 50, exactly
        // 200 shows stars_1 and 100, and 100 or below shows no stars.
        int level = GameManager.instance.level;
        if(level > 500){
            level = level - 500;
            stars_5.SetActive(true);
        }else if(level > 400){
            level = level - 400;
            stars_4.SetActive(true);
        }else if(level > 300){
            level = level - 300;
            stars_3.SetActive(true);
        }else if(level > 200){
            level = level - 200;
            stars_2.SetActive(true);
        }else if(level > 100){
            level = level - 100;
            stars_1.SetActive(true);
        }

        // "MAX" needs the top tier and a remainder over 99, that is a level of 600 or more.
        if(level > 99 && stars_5.activeSelf){
            this.level.text = "MAX";
        }else{
            this.level.text = level.ToString();
        }
        title.text = "Greenhorn";

        // The level or its remainder is padded to two digits: level 7 shows "07".
        if(this.level.text != "MAX") this.level.text = string.Format("{0:00}",level);
        // The bar fills by the ratio of current experience to the cap from exp_manager.
        exp_bar.fillAmount = (float) GameManager.instance.exp / (float)exp_manager.instance.get_exp_cap();

        // Titles use the full level, and each later check overrides the earlier ones: level 40
        // ends as "Deckboss".
        if(GameManager.instance.level >= 5){
            title.text = "Deckhand";
        }
        if(GameManager.instance.level >= 15){
            title.text = "Waterman";
        }
        if(GameManager.instance.level >= 35){
            title.text = "Deckboss";
        }
        if(GameManager.instance.level >= 50){
            title.text = "Captain";
        }

        if(GameManager.instance.current_boat != null){
            boat_info.SetActive(true);
            GameManager.instance.current_boat.load_ui(boat_title, boat_star, boat_class);
        }else{
            boat_info.SetActive(false);
        }

        button_back.SetActive(true);
        button_home.SetActive(true);
        button_settings.SetActive(true);

        button_map.SetActive(false);
        button_purchase.interactable = true;
        // Auto soak disables purchasing and hides home and settings; the dock swaps the back
        // button for the map button.
        switch(ui_hud.instance.menu_state){
            case menu_state.auto_soak:
                button_purchase.interactable = false;
                button_home.SetActive(false);
                button_settings.SetActive(false);
                break;
            case menu_state.dock:
                button_map.SetActive(true);
                button_back.SetActive(false);
                break;
            case menu_state.tacklebox:
            case menu_state.tacklebox_selection:
                button_home.SetActive(false);
                button_settings.SetActive(false);
                break;
        }

        // The purchase screens keep the buttons as they are. The listed customize, tacklebox and
        // boat states hide home and settings, which covers a store opened from those menus.
        switch(ui_hud.instance.pre_purchase_menu_state){
            case menu_state.purchase_gold:
            case menu_state.purchase_chest:
            case menu_state.purchase_subscription:
            case menu_state.purchase_earn:
                break;
            case menu_state.dock_customize:
            case menu_state.dock_customize_selection:
            case menu_state.tacklebox:
            case menu_state.tacklebox_selection:
            case menu_state.boat:
                button_home.SetActive(false);
                button_settings.SetActive(false);
                break;
        }
    }

    public void toggle_home(){
        ui_hud.instance.switch_menu(menu_state.main_menu_home);
    }

    public void toggle_settings(){
        ui_hud.instance.switch_menu(menu_state.main_menu_settings);
    }

    public void toggle_purchase(){
        // Does nothing while a purchase screen is already open. Customize and tacklebox states
        // record themselves in pre_purchase_menu_state before the gold store opens; the customize
        // panel is reloaded first. Any other state reaches the final switch_menu without
        // recording.
        switch(ui_hud.instance.menu_state){
            case menu_state.purchase_gold:
            case menu_state.purchase_chest:
            case menu_state.purchase_subscription:
            case menu_state.purchase_earn:
                return;
            case menu_state.dock_customize:
            case menu_state.dock_customize_selection:
                ui_hud.instance.dock.customize.load_metadata();
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                button_home.SetActive(false);
                button_settings.SetActive(false);
                return;

            case menu_state.tacklebox:
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                button_home.SetActive(false);
                button_settings.SetActive(false);
                break;
            case menu_state.tacklebox_selection:
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                button_home.SetActive(false);
                button_settings.SetActive(false);
                break;
        }
        ui_hud.instance.switch_menu(menu_state.purchase_gold);
    }

    public void toggle_map(){
        // Remembers the menu the map was opened from.
        ui_hud.instance.gameplay_menu_state = ui_hud.instance.menu_state;
        ui_hud.instance.switch_menu(menu_state.map);
    }
}
