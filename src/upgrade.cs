/*
 * Drives the dock upgrade screens for the current boat: a main menu, a level-upgrade menu, a
 * captains menu, a gear viewer and an inventory list. Each load_* method shows one of these
 * screens and hides the rest. The viewer pages through one gear_data array taken from the current
 * boat. It picks its layout by which of the boat's arrays that is, and shows buy, install or
 * requirement controls for the entry at gear_index. Purchases and installs change the boat through
 * GameManager, then redraw the viewer, rebuild the inventory tiles and capacity gauge in
 * update_gear_capacity, and save through SaveManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class upgrade : MonoBehaviour
{
    public AudioSource audio;
    public Animator audio_anim;
    public GameObject main_menu;
    public upgrade_menu upgrade_menu;
    public GameObject captain_menu;
    public GameObject viewer;
    public Button button_traps;
    public Button button_rigs;
    public Button button_extras;
    public Button button_upgrade;
    public Button button_engine;
    public Button button_captains;

    public Image gear_rating;
    public TextMeshProUGUI gear_title;
    public TextMeshProUGUI gear_description;
    public TextMeshProUGUI gear_price;
    public TextMeshProUGUI gear_perks;

    public GameObject button_left;
    public GameObject button_right;
    /// <summary>
    /// Position within gear_data of the entry being shown. The arrow buttons and
    /// load_requirement_rig move it, and load_viewer reads it without a bounds check.
    /// </summary>
    public int gear_index = 0;

    public GameObject button_buy_cash;
    public TextMeshProUGUI cash;
    public GameObject button_buy_gold;
    public TextMeshProUGUI gold;
    public GameObject button_install;
    public GameObject button_installed;
    public GameObject requirement;
    public TextMeshProUGUI requirement_text;
    public GameObject inventory;
    public RectTransform inventory_content;

    public touchbox touchbox;

    public GameObject prop_window_center;
    public GameObject prop_window_side;
    public GameObject info_gear;
    public guage guage_deterioration_rate;
    public guage guage_max_yield;
    public GameObject info_engine;
    public guage guage_speed;
    public guage guage_reliability;
    public guage guage_efficiency;

    /// <summary>
    /// Pooled tiles currently placed in inventory_content. Each rebuild and each unload deactivates
    /// them and empties the list.
    /// </summary>
    public List<inventory_tile> inventory_tiles;

    /// <summary>
    /// The array the viewer pages through. load_gear_menu points it at one of the current boat's
    /// arrays, and load_viewer compares it by reference to those arrays to choose a layout.
    /// </summary>
    public gear_data[] gear_data;
    /// <summary>
    /// Gauge of used against available gear capacity. It is filled by update_gear_capacity and
    /// snap_gear_capacity, and flashed when gear does not fit.
    /// </summary>
    public guage guage;

    /// <summary>
    /// Returns to the main menu with every sub-view hidden. Each category button whose array on the
    /// current boat is empty is greyed out, so the viewer cannot be opened on an empty array
    /// through those buttons.
    /// </summary>
    public void load_metadata()
    {
        // Gear Capacity Guage
        if (GameManager.instance.current_boat.gear_capacity > 0)
            guage.gameObject.SetActive(true);
        else
            guage.gameObject.SetActive(false);

        main_menu.SetActive(true);
        upgrade_menu.gameObject.SetActive(false);
        captain_menu.SetActive(false);
        viewer.SetActive(false);
        inventory.gameObject.SetActive(false);

        // Buttons for Equipment. Active if user owns at least one rig/trap of that category.
        if (GameManager.instance.current_boat.traps.Length > 0)
        { button_traps.interactable = true; } else { button_traps.interactable = false; }
        if (GameManager.instance.current_boat.rigs.Length > 0)
        { button_rigs.interactable = true; } else { button_rigs.interactable = false; }
        if (GameManager.instance.current_boat.engine.Length > 0)
        { button_engine.interactable = true; } else { button_engine.interactable = false; }
        if (GameManager.instance.current_boat.extras.Length > 0)
        { button_extras.interactable = true; } else { button_extras.interactable = false; }

        GameManager.instance.current_boat.load();
    }

    /// <summary>
    /// Opens the viewer on the category named by type: "traps", "rigs", "engine" or "extras". Rigs
    /// and engines start at their equipped entry, traps and extras at the first entry. Engine and
    /// extras also hide the capacity gauge. Any other string leaves gear_data as it was before
    /// load_viewer runs.
    /// </summary>
    public void load_gear_menu(string type)
    {
        ui_hud.instance.switch_menu(menu_state.dock_upgrade_selection);

        guage.gameObject.SetActive(GameManager.instance.current_boat.gear_capacity > 0);
        main_menu.SetActive(false);
        upgrade_menu.gameObject.SetActive(false);
        captain_menu.SetActive(false);
        viewer.SetActive(true);
        inventory.gameObject.SetActive(false);

        gear_index = 0;

        switch (type)
        {
            case "traps": gear_data = GameManager.instance.current_boat.traps; break;
            case "rigs":
                gear_data = GameManager.instance.current_boat.rigs;
                gear_index = get_equipped_index(gear_data);
                break;
            case "engine":
                gear_data = GameManager.instance.current_boat.engine;
                guage.gameObject.SetActive(false);
                gear_index = get_equipped_index(gear_data);
                break;
            case "extras": gear_data = GameManager.instance.current_boat.extras; guage.gameObject.SetActive(false); break;
        }

        // The viewer starts with the prop scene off and the orbit camera driven by the touchbox.
        // load_viewer may turn the prop scene on again for a specific prop.
        GameManager.instance.prop_scene.SetActive(false);
        inventory.gameObject.SetActive(false);
        GameManager.instance.rig_camera.enable_orbit_cam();
        GameManager.instance.rig_camera.register_touchbox(touchbox);

        load_viewer();
    }

    /// <summary>
    /// Returns the index of the first entry flagged equipped. When no entry is equipped it returns
    /// 0, so the viewer falls back to the first entry.
    /// </summary>
    public int get_equipped_index(gear_data[] data)
    {
        for (int g = 0; g < data.Length; g++)
        {
            if (data[g].equipped)
                return g;
        }

        return 0;
    }

    /// <summary>
    /// Switches to the level-upgrade menu, registering null with the camera in place of the
    /// touchbox. upgrade_menu then fills in its own values.
    /// </summary>
    public void load_upgrade_menu()
    {
        ui_hud.instance.switch_menu(menu_state.dock_upgrade_selection);

        guage.gameObject.SetActive(false);
        main_menu.SetActive(false);
        upgrade_menu.gameObject.SetActive(true);
        captain_menu.SetActive(false);
        viewer.SetActive(false);
        inventory.gameObject.SetActive(false);

        gear_index = 0;

        GameManager.instance.prop_scene.SetActive(false);
        GameManager.instance.rig_camera.enable_orbit_cam();
        GameManager.instance.rig_camera.register_touchbox(null);

        upgrade_menu.load_metadata();
    }

    /// <summary>
    /// Shows the inventory list. The boat is reloaded first so that update_gear_capacity rebuilds
    /// the tiles and gauge from its current state.
    /// </summary>
    public void load_inventory()
    {
        ui_hud.instance.switch_menu(menu_state.dock_upgrade_selection);

        guage.gameObject.SetActive(GameManager.instance.current_boat.gear_capacity > 0);
        main_menu.SetActive(false);
        upgrade_menu.gameObject.SetActive(false);
        captain_menu.SetActive(false);
        viewer.SetActive(false);
        inventory.gameObject.SetActive(false);
        inventory.SetActive(true);

        GameManager.instance.prop_scene.SetActive(false);
        GameManager.instance.rig_camera.enable_orbit_cam();
        GameManager.instance.rig_camera.register_touchbox(null);

        GameManager.instance.current_boat.load();
        update_gear_capacity();
    }

    /// <summary>
    /// Shows the captains menu. It resets gear_index but leaves gear_data unchanged.
    /// </summary>
    public void load_captains_menu()
    {
        ui_hud.instance.switch_menu(menu_state.dock_upgrade_selection);

        guage.gameObject.SetActive(false);
        main_menu.SetActive(false);
        upgrade_menu.gameObject.SetActive(false);
        captain_menu.SetActive(true);
        viewer.SetActive(false);
        inventory.gameObject.SetActive(false);

        GameManager.instance.prop_scene.SetActive(false);
        GameManager.instance.current_boat.load();
        gear_index = 0;

        GameManager.instance.rig_camera.enable_orbit_cam();
        GameManager.instance.rig_camera.register_touchbox(null);
    }

    /// <summary>
    /// Redraws the viewer for gear_data[gear_index]. Every optional control is hidden first, and
    /// only those that fit the entry's category and state are shown again. Expects gear_data to be
    /// non-empty and gear_index to lie within it.
    /// </summary>
    public void load_viewer()
    {
        // Housekeeping
        button_install.SetActive(false);
        button_installed.SetActive(false);
        gear_price.gameObject.SetActive(false);
        gear_rating.gameObject.SetActive(false);
        button_buy_gold.SetActive(false);
        button_buy_cash.SetActive(false);

        viewer.gameObject.SetActive(true);
        prop_window_center.SetActive(false);
        prop_window_side.SetActive(false);
        info_engine.SetActive(false);
        info_gear.SetActive(false);
        requirement.SetActive(false);
        DataManager.instance.turn_off_props();
        GameManager.instance.prop_scene.SetActive(false);
        GameManager.instance.rig_camera.enable_orbit_cam();
        GameManager.instance.rig_camera.register_touchbox(touchbox);


        GameManager.instance.current_boat.load();

        // Entries without metadata skip every category branch and fall through to the blank 'None'
        // layout at the bottom.
        if (gear_data[gear_index].metadata_gear != null) // Gear is not 'None' type
        {
            // Prop lookups for rigs is dynamic, depending upon what gear is loaded.
            if (gear_data == GameManager.instance.current_boat.extras)
                prop_window_center.SetActive(true);
            if (gear_data == GameManager.instance.current_boat.rigs)
            {
            }
            if (gear_data == GameManager.instance.current_boat.engine)
            {
                prop_window_side.SetActive(true);
                info_engine.SetActive(true);

                // Engine stats come from DataManager.engine_dictionary, looked up by the name of
                // the metadata object.
                engine_profile engine = DataManager.instance.engine_dictionary[gear_data[gear_index].metadata_gear.name];

                // Each time an engine is shown, its idle clip plays and the "rev" animation
                // restarts from time 0 on layer 0.
                audio.gameObject.SetActive(true);
                audio.clip = engine.fx_idle;
                audio.Play();
                audio_anim.Play("rev", 0, 0);

                // The engine gauges show no ratio text, only their bars.
                guage_speed.guage_ratio.text = string.Empty;
                guage_speed.set_target(engine.speed);
                guage_reliability.guage_ratio.text = string.Empty;
                guage_reliability.set_target(engine.reliability);
                guage_efficiency.guage_ratio.text = string.Empty;
                guage_efficiency.set_target(engine.efficiency);
            }

            // Traps are a special case for set_target, due to the list of gear needing to be calibrated against one-another as a whole
            if (gear_data == GameManager.instance.current_boat.traps)
            {
                prop_window_side.SetActive(true);
                info_gear.SetActive(true);


                // The rate is shown as a percentage and scaled against 5% as the worst rate. A
                // rate of 0.02 reads "2%" and sets the bar to 0.02 / 0.05 = 0.4.
                guage_deterioration_rate.guage_ratio.text = (gear_data[gear_index].metadata_gear.deterioration_rate * 100).ToString() + "%";
                guage_deterioration_rate.set_target(gear_data[gear_index].metadata_gear.deterioration_rate / .05f); // percent / value of worst deterioration_rate => 5%
                // Divisor that puts max yield on the gauge's scale for each gear type. For
                // example, a trap with a max yield of 125 fills the bar to 125 / 250 = 0.5.
                float max_yield_modifier = 0;
                switch (gear_data[gear_index].metadata_gear.type)
                {
                    case gear_type.long_line: case gear_type.gill_net: max_yield_modifier = 5000f; break;
                    case gear_type.net: case gear_type.dredge:
                        // For nets and dredges, the equipped primary rig is asked to show the
                        // browsed gear. A micro dragger rig takes either type; any other rig takes
                        // only gear whose required_gear_type matches the rig's own type.
                        if (GameManager.instance.current_boat.primary_rig_equipped)
                        {
                            if (GameManager.instance.current_boat.primary_rig.metadata_gear.type == gear_type.rig_micro_dragger)
                            {
                                if (gear_data[gear_index].metadata_gear.type == gear_type.dredge
                                    || gear_data[gear_index].metadata_gear.type == gear_type.net)
                                {
                                    GameManager.instance.current_boat.primary_rig.rig.load_prop(gear_data[gear_index]);
                                }
                            }
                            else
                            {
                                if (gear_data[gear_index].metadata_gear.required_gear_type == GameManager.instance.current_boat.primary_rig.metadata_gear.type)
                                {
                                    GameManager.instance.current_boat.primary_rig.rig.load_prop(gear_data[gear_index]);
                                }
                            }
                        }
                        max_yield_modifier = 10000f; break;
                    case gear_type.trap: max_yield_modifier = 250f; break;
                }
                // Yield is read from the tier the entry currently has, selected by tier_index.
                guage_max_yield.set_target(gear_data[gear_index].metadata_gear.tier_list[gear_data[gear_index].tier_index].max_yield / max_yield_modifier);
                guage_max_yield.guage_ratio.text = gear_data[gear_index].metadata_gear.tier_list[gear_data[gear_index].tier_index].max_yield + "lbs";

                // Trap-type gear can be bought only when the boat's equipment fits it. Otherwise a
                // requirement banner names the rig that is needed.
                if (GameManager.instance.current_boat.equipment_fit(gear_data[gear_index]))
                {
                    button_buy_gold.SetActive(true);
                    // For gold-only items, members see half the gold price rounded up, so 25 reads
                    // 13, and no cash button is shown. Other items show both prices.
                    gold.text = gear_data[gear_index].profile.get_gold_value().ToString();
                    if (gear_data[gear_index].profile.gold_only)
                    {
                        if (GameManager.instance.membership_active)
                            gold.text = Mathf.CeilToInt(gear_data[gear_index].profile.get_gold_value() * .5f).ToString();
                    }
                    else { button_buy_cash.SetActive(true); cash.text = "$" + string.Format("{0:0}", gear_data[gear_index].profile.get_cash_value()); }
                }
                else
                {
                    requirement.SetActive(true);
                    switch (gear_data[gear_index].metadata_gear.type)
                    {
                        case gear_type.gill_net: requirement_text.text = "GILL NET RIG REQUIRED"; break;
                        case gear_type.long_line: requirement_text.text = "LONG LINE RIG REQUIRED"; break;
                        case gear_type.trap: requirement_text.text = "CRAB RIG REQUIRED"; break;
                        case gear_type.net: requirement_text.text = "NET RIG REQUIRED"; break;
                        case gear_type.dredge: requirement_text.text = "DREDGE RIG REQUIRED"; break;
                    }
                }
            }
            else // Rig/Extra/Boat/Captain
            {
                // Non-trap gear is bought once and then installed. Unlocked entries get the
                // install or installed button, depending on whether the boat has the entry
                // equipped; locked entries get the purchase buttons.
                if (gear_data[gear_index].unlocked == true)
                {
                    if (GameManager.instance.current_boat.gear_equipped(gear_data[gear_index]))
                        button_installed.SetActive(true);
                    else button_install.SetActive(true);
                }
                else
                {
                    button_buy_gold.SetActive(true);
                    gold.text = gear_data[gear_index].profile.get_gold_value().ToString();
                    if (gear_data[gear_index].profile.gold_only)
                    {
                        if (GameManager.instance.membership_active)
                            gold.text = Mathf.CeilToInt(gear_data[gear_index].profile.get_gold_value() * .5f).ToString();
                    }
                    else { button_buy_cash.SetActive(true); cash.text = "$" + string.Format("{0:0}", gear_data[gear_index].profile.get_cash_value()); }
                }
            }

            gear_rating.gameObject.SetActive(true);
            gear_rating.sprite = ui_hud.instance.get_star(gear_data[gear_index].metadata_gear.star_rating);
            gear_title.text = gear_data[gear_index].get_title();
            // Descriptions store line breaks as "<br>" tags, which become newlines in the text
            // field.
            gear_description.text = gear_data[gear_index].metadata_gear.description.Replace("<br>", "\n");
            gear_price.text = "$" + string.Format("{0:0}", gear_data[gear_index].profile.get_cash_value());
            gear_perks.text = gear_data[gear_index].metadata_gear.get_perks();

            //Specific prop load.
            if (gear_data[gear_index].metadata_gear.tier_list[gear_data[gear_index].tier_index].prop_id != null)
            {
                prop gear_prop = null;

                DataManager.instance.turn_off_props();
                DataManager.instance.prop_dictionary.TryGetValue(gear_data[gear_index].metadata_gear.tier_list[gear_data[gear_index].tier_index].prop_id, out gear_prop);
                if (gear_prop != null)
                {
                    // While a prop is shown, the orbit camera is turned off and the prop scene
                    // enabled, reversing what the housekeeping at the top set.
                    GameManager.instance.rig_camera.disable_orbit_cam();
                    gear_prop.set_color(gear_data[gear_index].metadata_gear.tier_list[gear_data[gear_index].tier_index].prop_color);
                    gear_prop.gameObject.SetActive(true);
                    GameManager.instance.prop_scene.SetActive(true);
                }
                else
                {
                    prop_window_center.SetActive(false);
                    prop_window_side.SetActive(false);
                }
            }
            else
            {
                prop_window_center.SetActive(false);
                prop_window_side.SetActive(false);
            }
        }
        else
        {
            // First entry is nothing, set none
            gear_title.text = "None".ToUpper();
            gear_description.text = string.Empty;
            gear_price.text = string.Empty;
            gear_perks.text = string.Empty;
        }

        // Arrows appear only where there is an entry to move to. With three entries, index 0 shows
        // only the right arrow and index 2 only the left.
        button_left.SetActive(false);
        button_right.SetActive(false);

        if (gear_index > 0) { button_left.SetActive(true); }
        if (gear_index < gear_data.Length - 1) { button_right.SetActive(true); }
    }

    /// <summary>
    /// Jumps from the requirement banner to the rigs viewer, at the rig this gear needs. Does
    /// nothing on a 'None' entry.
    /// </summary>
    public void toggle_requirement()
    {
        if (gear_data[gear_index].metadata_gear != null)
        {
            load_requirement_rig(gear_data[gear_index].metadata_gear.required_gear_type);
        }
    }

    /// <summary>
    /// Opens the rigs category, then moves gear_index to the last rig whose type matches. If no rig
    /// matches, the index stays where load_gear_menu put it. The viewer is drawn once inside
    /// load_gear_menu and again here.
    /// </summary>
    public void load_requirement_rig(gear_type requirement)
    {
        load_gear_menu("rigs");
        for (int r = 0; r < GameManager.instance.current_boat.rigs.Length; r++)
        {
            if (GameManager.instance.current_boat.rigs[r].metadata_gear.type == requirement)
            { gear_index = r; }
        }
        load_viewer();
    }

    /// <summary>
    /// Tries cash first; if attempt_purchase_cash refuses, the same item is offered for gold
    /// instead. Cash is charged through apply_cash_penalty, and the save is written, only after
    /// add_gear accepts the item.
    /// </summary>
    public void toggle_buy_cash()
    {
        if (GameManager.instance.attempt_purchase_cash(gear_data[gear_index].profile.get_cash_value()))
        {
            if (add_gear())
            {
                GameManager.instance.apply_cash_penalty(gear_data[gear_index].profile.get_cash_value(), true);
                SaveManager.instance.save_user_data();
                SaveManager.instance.save_boat(GameManager.instance.current_boat);
            }
        }
        else
        {
            toggle_buy_gold();
        }
    }


    /// <summary>
    /// For members, the gold price is halved and rounded up before the check. When the player
    /// cannot pay, the current menu is remembered and the gold purchase menu opens with a message.
    /// </summary>
    public void toggle_buy_gold()
    {
        int value = gear_data[gear_index].profile.get_gold_value();
        if (GameManager.instance.membership_active)
            value = Mathf.CeilToInt(value * .5f);

        if (GameManager.instance.attempt_purchase_gold(value))
        {
            if (add_gear())
            {
                GameManager.instance.apply_gold_penalty(value, true);
                SaveManager.instance.save_user_data();
                SaveManager.instance.save_boat(GameManager.instance.current_boat);
            }
        }
        else
        {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }
    }

    /// <summary>
    /// Hands the browsed entry to the boat and reports whether it was taken. Trap-type gear goes
    /// into the boat's gear inventory, which holds one type at a time and may refuse the item.
    /// Other gear is simply marked unlocked. On success the viewer and the inventory are redrawn.
    /// </summary>
    public bool add_gear()
    {
        switch (gear_data[gear_index].metadata_gear.type)
        {
            case gear_type.trap:
            case gear_type.net:
            case gear_type.dredge:
            case gear_type.long_line:
            case gear_type.gill_net:
                // Special case; refuse gear of a different type than the traps already in inventory.
                if (GameManager.instance.current_boat.gear_inventory.Count > 0 && gear_data[gear_index].metadata_gear.type != GameManager.instance.current_boat.gear_inventory[0].metadata_gear.type)
                {
                    // The first inventory item sets the allowed type, so an empty inventory
                    // accepts any trap type.
                    ui_hud.instance.info_stripe.send_message("You can only carry one type of trap at a time.");
                    return false;
                }
                // If boat.add_gear refuses the item, the capacity gauge flashes, the error sound
                // plays and false is returned, so the callers charge nothing.
                if (GameManager.instance.current_boat.add_gear(gear_data[gear_index]))
                {
                    AudioManager.instance.Play("fx_metal");
                }
                else
                {
                    guage.flash();
                    AudioManager.instance.Play("fx_error");
                    return false;
                }
                break;
            default:
                gear_data[gear_index].unlocked = true;
                break;
        }

        load_viewer();
        update_gear_capacity();
        return true;
    }

    /// <summary>
    /// Equips the browsed entry once its type-specific checks pass. It then recalculates and
    /// reloads the boat, refreshes the capacity display, applies a zero-strength impulse at the
    /// boat's impulse point, and saves both boat and user data.
    /// </summary>
    public void toggle_install()
    {
        switch (gear_data[gear_index].metadata_gear.type)
        {
            case gear_type.rig_net:
            case gear_type.rig_dredge:
            case gear_type.rig_long_line:
            case gear_type.rig_crab_block:
            case gear_type.rig_micro_dragger:
            case gear_type.rig_gill_net:
                // Don't allow rig switching until inventory is clear of traps!
                if (GameManager.instance.current_boat.gear_inventory.Count > 0)
                {
                    ui_hud.instance.info_stripe.send_message("You must sell your traps/gear before installing this rig.");
                    return;
                }

                // Gear space availability.
                if (gear_data[gear_index].profile.storage_cost + GameManager.instance.current_boat.current_gear_value > GameManager.instance.current_boat.gear_capacity)
                {
                    // A rig is refused when its storage cost would exceed capacity. With capacity
                    // 100 and 80 in use, a rig costing 30 needs 110 and is rejected, while one
                    // costing 20 fits exactly.
                    guage.flash();
                    AudioManager.instance.Play("fx_error");
                    return;
                }
                break;
            // Davit and super davit cannot be installed while a dinghy is stored on the boat.
            case gear_type.davit:
                if (GameManager.instance.current_boat.stored_boat != null)
                {
                    ui_hud.instance.info_stripe.send_message("You must unload your dinghy before selling this boat.");
                    AudioManager.instance.Play("fx_error");
                    return;
                }
                break;
            case gear_type.super_davit:
                if (GameManager.instance.current_boat.stored_boat != null)
                {
                    ui_hud.instance.info_stripe.send_message("You must unload your dinghy before selling this boat.");
                    AudioManager.instance.Play("fx_error");
                    return;
                }
                break;
        }

        button_install.SetActive(false);
        GameManager.instance.current_boat.equip(gear_data[gear_index]);
        AudioManager.instance.Play("fx_power_drill");
        button_installed.SetActive(true);

        GameManager.instance.current_boat.calculate_metrics();
        GameManager.instance.current_boat.load();

        update_gear_capacity();

        GameManager.instance.current_boat.impulse(GameManager.instance.current_boat.impulse_point, 0.0f);
        SaveManager.instance.save_boat(GameManager.instance.current_boat);
        SaveManager.instance.save_user_data();
    }

    /// <summary>
    /// Makes the same equip call as install, with different checks first. Engine, insurance and tow
    /// service return at once and cannot be removed here, and rigs are blocked while traps are
    /// carried. Afterwards the install button is shown again.
    /// </summary>
    public void toggle_uninstall()
    {

        switch (gear_data[gear_index].metadata_gear.type)
        {
            case gear_type.rig_net:
            case gear_type.rig_dredge:
            case gear_type.rig_long_line:
            case gear_type.rig_crab_block:
            case gear_type.rig_micro_dragger:
            case gear_type.rig_gill_net:
                // Don't allow rig switching until inventory is clear of traps!
                if (GameManager.instance.current_boat.gear_inventory.Count > 0)
                {
                    ui_hud.instance.info_stripe.send_message("You must sell your traps/gear before uninstalling this rig.");
                    return;
                }
                break;
            case gear_type.engine: return;
            case gear_type.insurance: return;
            case gear_type.tow_service: return;

        }

        button_install.SetActive(false);
        button_installed.SetActive(false);
        GameManager.instance.current_boat.equip(gear_data[gear_index]);
        AudioManager.instance.Play("fx_power_drill");
        button_install.SetActive(true);

        GameManager.instance.current_boat.calculate_metrics();
        GameManager.instance.current_boat.load();

        update_gear_capacity();

        GameManager.instance.current_boat.impulse(GameManager.instance.current_boat.impulse_point, 0.0f);
        SaveManager.instance.save_boat(GameManager.instance.current_boat);
        SaveManager.instance.save_user_data();


    }

    /// <summary>
    /// Each arrow handler steps gear_index by one and redraws. load_viewer only shows an arrow when
    /// that step stays within range.
    /// </summary>
    public void toggle_gear_left()
    {
        gear_index--;
        load_viewer();
    }
    public void toggle_gear_right()
    {
        gear_index++;
        load_viewer();
    }

    /// <summary>
    /// Deactivates every listed tile, empties the list and hides this screen.
    /// </summary>
    public void unload()
    {
        for (int i = 0; i < inventory_tiles.Count; i++)
        {
            inventory_tiles[i].gameObject.SetActive(false);
        }

        inventory_tiles.Clear();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Recalculates the boat's gear totals and writes them to the gauge as "used/capacity". It then
    /// rebuilds the inventory list from pooled tiles: the primary rig first, with its modify
    /// button, then each stored item, then each deployed pin. The first row sits at y = -30 and
    /// each following row 55 units below the last.
    /// </summary>
    public void update_gear_capacity()
    {
        GameManager.instance.current_boat.calculate_gear();

        guage.guage_ratio.text = GameManager.instance.current_boat.current_gear_value.ToString() + "/" + GameManager.instance.current_boat.gear_capacity.ToString();
        // A zero gear_capacity makes this ratio infinite or NaN. The screens that show the gauge
        // hide it in that case.
        guage.set_target(GameManager.instance.current_boat.current_gear_value / (float)GameManager.instance.current_boat.gear_capacity);

        // Reset inventory list
        for (int i = 0; i < inventory_tiles.Count; i++)
        {
            inventory_tiles[i].gameObject.SetActive(false);
        }
        inventory_tiles.Clear();

        inventory_tile tile = null;
        Vector2 pos = new Vector2();
        // Running y position of the next row. After the loops it also gives the height of the
        // list.
        float height = -30f;

        // Main rig is separate.
        if (GameManager.instance.current_boat.primary_rig_equipped)
        {
            tile = ObjectManager.instance.inventory_tile.GetPooledObject().GetComponent<inventory_tile>();
            tile.transform.SetParent(inventory_content);
            tile.deployed = false;
            tile.load_metadata(GameManager.instance.current_boat.primary_rig);
            pos = tile.rt.anchoredPosition;
            pos.x = 0;
            pos.y = height;
            height -= 55;
            tile.button_modify.gameObject.SetActive(true);
            tile.rt.anchoredPosition = pos;
            tile.rt.localScale = Vector3.one;
            inventory_tiles.Add(tile);
        }

        int cnt = GameManager.instance.current_boat.gear_inventory.Count;
        for(int g = 0; g < cnt; g++)
        {
                tile = ObjectManager.instance.inventory_tile.GetPooledObject().GetComponent<inventory_tile>();
                tile.transform.SetParent(inventory_content);
                tile.deployed = false;
                tile.load_metadata(GameManager.instance.current_boat.gear_inventory[g]);
                // Stored tiles and deployed tiles each number from 0 within their own list.
                tile.index = g;
                pos = tile.rt.anchoredPosition;
                pos.x = 0;
                pos.y = height;
                height -= 55;
                tile.rt.anchoredPosition = pos;
                tile.rt.localScale = Vector3.one;
                inventory_tiles.Add(tile);
        }

        // handle deployed traps list (Designated by building_pin)
        cnt = GameManager.instance.current_boat.pin_list.Count;
        for(int b = 0; b < cnt; b++)
        {
                tile = ObjectManager.instance.inventory_tile.GetPooledObject().GetComponent<inventory_tile>();
                tile.transform.SetParent(inventory_content);
                tile.deployed = true;
                tile.load_metadata(GameManager.instance.current_boat.pin_list[b].gear_data);
                tile.index = b;
                tile.pin = GameManager.instance.current_boat.pin_list[b];
                pos = tile.rt.anchoredPosition;
                pos.x = 0;
                pos.y = height;
                height -= 55;
                tile.rt.anchoredPosition = pos;
                tile.rt.localScale = Vector3.one;
                inventory_tiles.Add(tile);
        }

        // The content is sized to fit the rows, with a floor of 500. With three tiles the height
        // ends at -195, and adding 25 gives 170, so the size stays 500. With twelve tiles it ends
        // at -690 and the size becomes 665.
        height += 25;
        pos = inventory_content.sizeDelta;
        pos.y = Mathf.Max(500, Mathf.Abs(height));
        inventory_content.sizeDelta = pos;

        pos = inventory_content.anchoredPosition;
        // The content sits half its height below the anchor, which is -250 for the 500 minimum.
        pos.y = Mathf.Max(500, Mathf.Abs(height)) / -2;
        inventory_content.anchoredPosition = pos;
    }

    /// <summary>
    /// Updates only the gauge, using snap_target rather than set_target, and leaves the inventory
    /// tiles as they are.
    /// </summary>
    public void snap_gear_capacity()
    {
        GameManager.instance.current_boat.calculate_gear();

        guage.guage_ratio.text = GameManager.instance.current_boat.current_gear_value.ToString() + "/" + GameManager.instance.current_boat.gear_capacity.ToString();
        guage.snap_target(GameManager.instance.current_boat.current_gear_value / (float)GameManager.instance.current_boat.gear_capacity);
    }
}
