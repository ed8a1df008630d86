/*
 * Drives a boat shop screen that previews one catalogue boat at a time, indexed by shop_index into
 * DataManager.instance.boat_list. load_metadata activates and stages that catalogue boat, points
 * the camera at it, picks which purchase button applies, and fills the description, gauges and
 * gear icons. The arrow handlers hide the current preview, move the index and reload. The cash and
 * gold handlers charge the player only when the owned-boat limit allows, then run add_boat, which
 * instantiates a copy of the catalogue boat, docks it, adds it to owned_boats and saves.
 * toggle_claim grants the exclusive chest boat through the same coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class shop : MonoBehaviour
{

    public TextMeshProUGUI boat_title;
    public TextMeshProUGUI boat_class;
    public TextMeshProUGUI boat_description;
    public TextMeshProUGUI boat_perks;
    public Image boat_stars;
    public shop_guage guage_fuel;
    public shop_guage guage_fish;
    public shop_guage guage_gear;

    public GameObject button_buy_cash;
    public TextMeshProUGUI price_cash;
    public GameObject button_unlock_level;
    public TextMeshProUGUI level;
    public GameObject button_buy_gold;
    public TextMeshProUGUI price_gold;
    public GameObject button_upgrade_membership;
    public GameObject button_membership;

    public GameObject button_left;
    public GameObject button_right;

    public GameObject button_buy_chest;
    public GameObject button_claim;

    /// <summary>
    /// Index of the previewed boat in DataManager.instance.boat_list. toggle_left and toggle_right
    /// change it without a range check and rely on load_metadata hiding the arrow at each end.
    /// </summary>
    public int shop_index;

    public touchbox touchbox;

    public Image icon_trap;
    public Image icon_rope;
    public Image icon_net;
    public Image icon_spool;
    public Image icon_fishing;
    public Image icon_boat;

    public void load_metadata()
    {

        // Index 0 hides the left arrow, and any index at or past the last entry hides the right
        // one. With 5 boats, index 4 shows only left and index 2 shows both.
        if (shop_index == 0) // First boat
        {
            button_left.gameObject.SetActive(false);
            button_right.gameObject.SetActive(true);
        }
        else if (shop_index >= DataManager.instance.boat_list.Count - 1) // Last boat
        {
            button_left.gameObject.SetActive(true);
            button_right.gameObject.SetActive(false);
        }
        else // between
        {
            button_left.gameObject.SetActive(true);
            button_right.gameObject.SetActive(true);
        }


        ui_hud.instance.overlay.black_flash();
        // The catalogue boat itself is loaded, stopped, given a dredge and paravene rig and shown
        // as the preview; a purchase later instantiates a copy of it.
        DataManager.instance.boat_list[shop_index].load();
        DataManager.instance.boat_list[shop_index].stop_engine();

        DataManager.instance.boat_list[shop_index].force_load_primary_rig(gear_type.rig_dredge);
        DataManager.instance.boat_list[shop_index].force_load_secondary_rig(gear_type.paravene);

        DataManager.instance.boat_list[shop_index].gameObject.SetActive(true);

        GameManager.instance.rig_camera.orbit_target(DataManager.instance.boat_list[shop_index].min_camera_zoom);

        // All purchase buttons are hidden first so that only the branches below decide which ones
        // appear.
        button_buy_cash.SetActive(false);
        button_unlock_level.SetActive(false);
        button_buy_gold.SetActive(false);
        button_buy_chest.SetActive(false);
        button_upgrade_membership.SetActive(false);
        button_membership.SetActive(false);
        button_claim.SetActive(false);


        // The membership badge does not depend on the purchase branch below and can appear
        // alongside it.
        if (DataManager.instance.boat_list[shop_index].members_only)
        {
            button_membership.SetActive(true);
        }

        // Branches are checked in order: chest-only, gold-only, members-only without
        // boats_unlocked, then a normal sale. A chest-only boat offers Claim only when its name
        // equals claim_exclusive_boat_id and the claim flag is set.
        if (DataManager.instance.boat_list[shop_index].chest_only)
        {
            if (DataManager.instance.boat_list[shop_index].name == GameManager.instance.claim_exclusive_boat_id && GameManager.instance.claim_exclusive_boat)
            {
                button_claim.SetActive(true);
            }
            else
            {
                button_buy_chest.SetActive(true);
            }
        }
        else if (DataManager.instance.boat_list[shop_index].gold_only)
        {
            button_buy_gold.SetActive(true);
            price_gold.text = DataManager.instance.boat_list[shop_index].gold_value.ToString();
        }
        else if (DataManager.instance.boat_list[shop_index].members_only && !GameManager.instance.boats_unlocked)
        {
            button_upgrade_membership.SetActive(true);
        }
        else
        {
            // A normal sale offers cash once the player's level meets the requirement, otherwise a
            // level-unlock button; gold is offered either way.
            if (GameManager.instance.level >= DataManager.instance.boat_list[shop_index].level_requirement)
            {
                button_buy_cash.SetActive(true);
            }
            else
            {
                button_unlock_level.SetActive(true);
                level.text = "Lvl." + DataManager.instance.boat_list[shop_index].level_requirement.ToString();
            }

            button_buy_gold.SetActive(true);
            // The n0 format adds group separators and no decimals, so 125000 shows as "$125,000"
            // under a culture that groups with commas.
            price_cash.text = "$" + string.Format("{0:n0}", DataManager.instance.boat_list[shop_index].cash_value);
            price_gold.text = DataManager.instance.boat_list[shop_index].gold_value.ToString();
        }

        DataManager.instance.boat_list[shop_index].load_ui(boat_title, boat_stars, boat_class);
        boat_description.text = DataManager.instance.boat_list[shop_index].description;
        boat_perks.text = DataManager.instance.boat_list[shop_index].get_perk_list();

        // Fuel is shown in thousands and filled against 150000, so 30500 units shows 30 with a
        // fill of about 0.2. Fish storage fills against 10000 and gear against 500, both shown
        // unscaled.
        guage_fuel.load((int)(DataManager.instance.boat_list[shop_index].min_fuel_storage / 1000f), DataManager.instance.boat_list[shop_index].min_fuel_storage / 150000f);
        guage_fish.load((int)DataManager.instance.boat_list[shop_index].min_fish_storage, DataManager.instance.boat_list[shop_index].min_fish_storage / 10000f);
        guage_gear.load((int)DataManager.instance.boat_list[shop_index].min_gear_storage, DataManager.instance.boat_list[shop_index].min_gear_storage / 500f);


        // Each capability icon is white when the boat has it and dimmed otherwise. Color.grey *
        // 0.75 also scales alpha, giving (0.375, 0.375, 0.375, 0.75).
        if (DataManager.instance.boat_list[shop_index].contains_gear(gear_type.trap))
        {
            icon_trap.color = Color.white;
        }
        else
        {
            icon_trap.color = Color.grey * 0.75f;
        }

        if (DataManager.instance.boat_list[shop_index].contains_gear(gear_type.rig_long_line))
        {
            icon_rope.color = Color.white;
        }
        else
        {
            icon_rope.color = Color.grey * 0.75f;
        }

        // The net icon covers three gear types: net, dredge and micro dragger.
        if (DataManager.instance.boat_list[shop_index].contains_gear(gear_type.rig_net) 
            || DataManager.instance.boat_list[shop_index].contains_gear(gear_type.rig_dredge)
            || DataManager.instance.boat_list[shop_index].contains_gear(gear_type.rig_micro_dragger))
        {
            icon_net.color = Color.white;
        }
        else
        {
            icon_net.color = Color.grey * 0.75f;
        }

        if (DataManager.instance.boat_list[shop_index].contains_gear(gear_type.rig_gill_net))
        {
            icon_spool.color = Color.white;
        }
        else
        {
            icon_spool.color = Color.grey * 0.75f;
        }

        if (DataManager.instance.boat_list[shop_index].fishing_spots.Length > 0)
        {
            icon_fishing.color = Color.white;
        }
        else
        {
            icon_fishing.color = Color.grey * 0.75f;
        }

        // The boat icon lights up for a davit or for either dinghy flag.
        if (DataManager.instance.boat_list[shop_index].contains_gear(gear_type.davit) || DataManager.instance.boat_list[shop_index].dinghy || DataManager.instance.boat_list[shop_index].super_dinghy)
        {
            icon_boat.color = Color.white;
        }
        else
        {
            icon_boat.color = Color.grey * 0.75f;
        }

        GameManager.instance.rig_camera.register_touchbox(touchbox);

    }

    public void toggle_left()
    {
        // The current preview is hidden before the index moves; otherwise it would stay active
        // beside the next boat.
        DataManager.instance.boat_list[shop_index].gameObject.SetActive(false);
        shop_index -= 1;
        load_metadata();
    }

    public void toggle_right()
    {
        DataManager.instance.boat_list[shop_index].gameObject.SetActive(false);
        shop_index += 1;
        load_metadata();
    }

    public void toggle_unlock_level()
    {
        ui_hud.instance.info_stripe.open_unlock_level_dialog(DataManager.instance.boat_list[shop_index].level_requirement);
    }

    public void toggle_buy_cash()
    {
        // When attempt_purchase_cash returns false, the handler falls through to the gold purchase
        // path instead.
        if (GameManager.instance.attempt_purchase_cash(DataManager.instance.boat_list[shop_index].cash_value))
        {

            // The owned-boat limit is checked before charging, so at the limit only a message is
            // sent and nothing is deducted.
            if (DataManager.instance.owned_boats.Count < DataManager.instance.get_boat_limit())
            {
                GameManager.instance.apply_cash_penalty(DataManager.instance.boat_list[shop_index].cash_value);
                StartCoroutine(add_boat());
            }
            else
            {
                ui_hud.instance.info_stripe.send_message("You have reached the maximum amount of boats you can purchase. Buy pier space or sell your boat to make more room!");
            }
        }
        else
        {
            toggle_buy_gold();
        }
    }

    public void toggle_buy_gold()
    {
        if (GameManager.instance.attempt_purchase_gold(DataManager.instance.boat_list[shop_index].gold_value))
        {
            if (DataManager.instance.owned_boats.Count < DataManager.instance.get_boat_limit())
            {
                GameManager.instance.apply_gold_penalty(DataManager.instance.boat_list[shop_index].gold_value);
                StartCoroutine(add_boat());
            }
            else
            {
                ui_hud.instance.info_stripe.send_message("You have reached the maximum amount of boats you can purchase. Buy pier space or sell your boat to make more room!");
            }
        }
        else
        {
            // The current menu is stored before switching to the gold store; toggle_subscription
            // does the same for the subscription screen.
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }
    }

    public void toggle_subscription()
    {
        ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
        ui_hud.instance.switch_menu(menu_state.purchase_subscription);
        ui_hud.instance.info_stripe.send_message("Boat only available for Platinum Gold Members. Subscribe now!");
    }

    public IEnumerator add_boat()
    {

        // The flag and boat controls are detached from the current boat, then the coroutine waits
        // for the end of the frame before creating the new boat.
        GameManager.instance.flag.detach();
        GameManager.instance.rig_boat_controls.unload();
        yield return new WaitForEndOfFrame();

        // A copy of the previewed catalogue boat is created. sale_index takes the current
        // sale_count, which is incremented only afterwards, so each purchase gets the next count.
        GameManager.instance.current_boat_point.boat = Instantiate(DataManager.instance.boat_list[shop_index]).GetComponent<boat>();
        GameManager.instance.current_boat_point.boat.sale_index = GameManager.instance.sale_count;
        GameManager.instance.current_boat_point.reposition_boat();
        GameManager.instance.set_current_boat(GameManager.instance.current_boat_point.boat);


        GameManager.instance.current_boat.load_local_references();
        // New boats start fully fuelled and repaired.
        GameManager.instance.current_boat.refuel();
        GameManager.instance.current_boat.repair();

        GameManager.instance.current_boat.transform.SetParent(GameManager.instance.boat_group.transform);

        DataManager.instance.owned_boats.Add(GameManager.instance.current_boat);
        GameManager.instance.current_boat_point.dock();
        GameManager.instance.current_boat.deactivate();

        ui_hud.instance.switch_menu(menu_state.dock);
        // sale_count is advanced before save_user_data, so the saved counter already includes this
        // boat.
        GameManager.instance.sale_count += 1;
        SaveManager.instance.save_user_data();
        SaveManager.instance.save_boat(GameManager.instance.current_boat_point.boat);
        // The career total is overwritten with the owned count rather than incremented.
        CareerManager.instance.overwrite("total_boat_count", DataManager.instance.owned_boats.Count);
        
        CareerManager.instance.add_log("You purchased the " + GameManager.instance.current_boat.title + ".");
    }

    public void toggle_claim()
    {
        // The claim flag and id are cleared first. StartCoroutine runs add_boat up to its first
        // yield at once, and the reload below then finds the claim cleared, so a chest-only boat
        // shows its chest button instead of Claim.
        GameManager.instance.claim_exclusive_boat = false;
        GameManager.instance.claim_exclusive_boat_id = string.Empty;
        StartCoroutine(add_boat());
        AudioManager.instance.Play("fx_cash_register");
        load_metadata();
    }


}
