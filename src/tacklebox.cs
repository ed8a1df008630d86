/*
 * Runs the tackle box screen. load_metadata shows either the main menu or the gear selection
 * sub-menu, depending on ui_hud's menu_state. Each category button loads that category's gear and
 * switches to selection. It then rebuilds the pooled tiles under the compatible filter and snaps
 * the selection, which sets current_gear and sub_menu_index. Every buy, sell, install or repair
 * action changes FishingManager.gear_inventory or the profile, then calls load_gear_window to
 * redraw the buttons. Separately, load_spawnpoints raises a flag that FixedUpdate uses to place
 * the rod and lure targets once.
 */
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class tacklebox : MonoBehaviour
{
    public GameObject main_menu;
    public GameObject sub_menu;
    /// <summary>
    /// Scroll content that parents the tiles; load_sub_menu resizes its height and shifts its
    /// anchored y from the number of tiles laid out.
    /// </summary>
    public RectTransform sub_menu_content;

    /// <summary>
    /// Anchors for the displayed rod and lure; FixedUpdate moves them in front of the camera and
    /// load_metadata parents the rig's pole and lure to them.
    /// </summary>
    public Transform rod_target;
    public Transform lure_target;
    public LayerMask rod_raycast;

    /// <summary>
    /// Set by each category button; toggle_uninstall passes it to uninstall_gear, so it must name
    /// the category being browsed.
    /// </summary>
    public tacklebox_menu category;

    public part_info[] part_info_list;

    /// <summary>
    /// One-shot request flag consumed by the next FixedUpdate.
    /// </summary>
    public bool update_spawnpoint = false;

    public TextMeshProUGUI repair_price;

    public metadata_fishing_gear current_gear;
    public GameObject window_gear;
    public GameObject window_arrow_right;
    public GameObject window_arrow_left;
    public GameObject button_buy_cash;
    public TextMeshProUGUI cash;
    public TextMeshProUGUI inventory;
    public GameObject button_buy_gold;
    public TextMeshProUGUI gold;
    public GameObject button_unlock_level;
    public TextMeshProUGUI unlock;
    public GameObject button_buy_install;
    public GameObject button_buy_installed;
    public GameObject button_sell;
    public TextMeshProUGUI sell_amount;
    public GameObject button_repair_part;
    public TextMeshProUGUI repair_part_price;
    public TextMeshProUGUI gear_description;
    public TextMeshProUGUI gear_title;
    public Image gear_stars;
    public GameObject incompatible;
    public GameObject perks;
    public TextMeshProUGUI header_title;
    public GameObject header_arrow_right; 
    public GameObject header_arrow_left; 
    /// <summary>
    /// Unfiltered gear of the chosen category from get_category; load_sub_menu filters it into
    /// tiles.
    /// </summary>
    public List<metadata_fishing_gear> fishing_gear_list;
    /// <summary>
    /// Tiles on screen in display order; each tile's index equals its position here, and
    /// sub_menu_index points into this list.
    /// </summary>
    public List<tacklebox_menu_tile> tacklebox_menu_tiles;

    public int sub_menu_index;
    /// <summary>
    /// When true, only gear passing check_compatibility gets a tile and the header reads
    /// COMPATIBLE.
    /// </summary>
    public bool compatible;

    /// <summary>
    /// Lock overlays, one per loadout slot A to D, shown while that slot is still locked.
    /// </summary>
    public GameObject lock_loadout_A;
    public GameObject lock_loadout_B;
    public GameObject lock_loadout_C;
    public GameObject lock_loadout_D;

    public void load_metadata()
    {
        // Both panels are hidden first, so only the one matching menu_state ends up visible; any
        // other state leaves both hidden.
        gameObject.SetActive(true);
        main_menu.SetActive(false);
        sub_menu.SetActive(false);

        // Locks are cleared and then re-shown one by one, so a slot unlocked since the last call
        // loses its overlay.
        lock_loadout_A.SetActive(false);
        lock_loadout_B.SetActive(false);
        lock_loadout_C.SetActive(false);
        lock_loadout_D.SetActive(false);

        if(!FishingManager.instance.loadout_A_unlocked)
        {
            lock_loadout_A.SetActive(true);
        }
        if (!FishingManager.instance.loadout_B_unlocked)
        {
            lock_loadout_B.SetActive(true);
        }
        if (!FishingManager.instance.loadout_C_unlocked)
        {
            lock_loadout_C.SetActive(true);
        }
        if (!FishingManager.instance.loadout_D_unlocked)
        {
            lock_loadout_D.SetActive(true);
        }

        if (compatible)
        {
            header_title.text = "COMPATIBLE";
        }
        else
        {
            header_title.text = "ALL";
        }

        int l = 0;
        int i = 0;
        switch (ui_hud.instance.menu_state)
        {
            case menu_state.tacklebox:

                ui_hud.instance.overlay.open_tacklebox_menu();

                main_menu.SetActive(true);

                GameManager.instance.current_fishing_profile.load_props();

                // The pole and static lure are parented to the targets and zeroed so they sit
                // where FixedUpdate last placed them, tilted for display; the lure is made
                // kinematic so physics leaves it in place.
                GameManager.instance.rig_fishing.fishing_pole.transform.SetParent(rod_target);
                GameManager.instance.rig_fishing.fishing_pole.transform.localPosition = Vector3.zero;
                GameManager.instance.rig_fishing.fishing_pole.transform.localEulerAngles = new Vector3(40f, 0, 0);
                GameManager.instance.rig_fishing.rb_lure_static.transform.SetParent(lure_target);
                GameManager.instance.rig_fishing.rb_lure_static.transform.localPosition = Vector3.zero;
                GameManager.instance.rig_fishing.rb_lure_static.transform.localEulerAngles = new Vector3(-90f, 0, 0);
                GameManager.instance.rig_fishing.rb_lure_static.isKinematic = true;

                l = part_info_list.Length;
                for (i = 0; i < l; i++)
                {
                    part_info_list[i].load_metadata(GameManager.instance.current_fishing_profile);
                }

                // The whole-rig repair cost picks the overlay toggle: above zero shows repair with
                // its price, otherwise trash. For example, 0 shows trash only.
                int price = GameManager.instance.current_fishing_profile.get_repair_cost();

                if (price > 0)
                {
                    ui_hud.instance.overlay.tacklebox_toggle_repair.gameObject.SetActive(true);
                    ui_hud.instance.overlay.tacklebox_toggle_trash.gameObject.SetActive(false);
                    repair_price.text = "$" + price.ToString();
                }
                else
                {
                    ui_hud.instance.overlay.tacklebox_toggle_repair.gameObject.SetActive(false);
                    ui_hud.instance.overlay.tacklebox_toggle_trash.gameObject.SetActive(true);
                }

                break;

            case menu_state.tacklebox_selection:

                // current_gear must already be set here, since load_gear_window reads it at once.
                sub_menu.SetActive(true);
                load_gear_window();

                break;
        }
    }

    public void FixedUpdate()
    {
        if (update_spawnpoint)
        {
            // Rays go through viewport points one-third and two-thirds across at mid-height.
            // Adding each ray's direction to the camera position puts the rod target left and the
            // lure target right, in front of the camera.
            Ray r = GameManager.instance.rig_camera.root_cam.ViewportPointToRay(new Vector3(0.33f, 0.5f, 0));
            rod_target.transform.position = GameManager.instance.rig_camera.root_cam.transform.position + r.direction;

            r = GameManager.instance.rig_camera.root_cam.ViewportPointToRay(new Vector3(0.66f, 0.5f, 0));
            lure_target.transform.position = GameManager.instance.rig_camera.root_cam.transform.position + r.direction;

            // Cleared so the placement runs once per load_spawnpoints call.
            update_spawnpoint = false;
        }
    }

    public void load_spawnpoints()
    {
        update_spawnpoint = true;
    }

    /// <summary>
    /// Passes current_gear to load_prop_temp, then hides every conditional button and re-enables
    /// each one from level, stock, compatibility and check_metadata, so no button from the previous
    /// gear survives.
    /// </summary>
    public void load_gear_window()
    {
        GameManager.instance.current_fishing_profile.load_prop_temp(current_gear);

        button_sell.gameObject.SetActive(false);
        button_buy_install.SetActive(false);
        button_buy_installed.SetActive(false);
        button_sell.SetActive(false);
        inventory.gameObject.SetActive(false);
        incompatible.SetActive(false);
        button_repair_part.SetActive(false);
        button_unlock_level.SetActive(false);

        cash.text = "$" + current_gear.cash.ToString();
        // The unlock button appears only while the player's level is below the requirement; for
        // example, level 3 against a requirement of 5 shows "Lvl.5".
        if(GameManager.instance.level < current_gear.level_requirement)
        {
            button_unlock_level.SetActive(true);
            unlock.text = "Lvl." + current_gear.level_requirement.ToString();
        }
        gold.text = current_gear.gold.ToString();
        gear_description.text = current_gear.description;
        gear_title.text = current_gear.title;
        gear_stars.sprite = ui_hud.instance.get_star(current_gear.star_rating);

        // Sell and install appear only when the gear's name is a key with a count above zero; a
        // missing key keeps them hidden.
        if(FishingManager.instance.gear_inventory.ContainsKey(current_gear.name))
        {
            if (FishingManager.instance.gear_inventory[current_gear.name] > 0)
            {
                button_sell.SetActive(true);
                button_buy_install.SetActive(true);
                // The sell price is 66% of the cash price rounded down; for example, 100 shows
                // $66, matching what toggle_sell pays before rounding.
                sell_amount.text = "$" + Mathf.FloorToInt(current_gear.cash * 0.66f).ToString();

                inventory.gameObject.SetActive(true);
                inventory.text = FishingManager.instance.gear_inventory[current_gear.name].ToString();
            }
        }

        if(!GameManager.instance.current_fishing_profile.check_compatibility(current_gear))
        {
            incompatible.SetActive(true);
        }

        // When check_metadata passes, a positive repair cost shows the repair button with its
        // price; otherwise the installed marker shows.
        if(GameManager.instance.current_fishing_profile.check_metadata(current_gear))
        {
            int price = GameManager.instance.current_fishing_profile.get_repair_cost(current_gear);

            if(price > 0)
            {
                button_repair_part.gameObject.SetActive(true);

                repair_part_price.text = "$" + price.ToString();
            }
            else
            {
                button_buy_installed.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns the old tiles to the pool and lays out one tile per gear entry that passes the
    /// COMPATIBLE filter; each tile's index is its position in the tile list.
    /// </summary>
    public void load_sub_menu()
    {
        if (compatible)
        {
            header_title.text = "COMPATIBLE";
        }
        else
        {
            header_title.text = "ALL";
        }

        // Old tiles are deactivated and the list is cleared, so stale tiles neither show nor keep
        // indices.
        int l = tacklebox_menu_tiles.Count;

        for(int i = 0; i < l; i++)
        {
            tacklebox_menu_tiles[i].gameObject.SetActive(false);
        }
        tacklebox_menu_tiles.Clear();

        tacklebox_menu_tile tile = null;
        Vector2 pos = Vector2.zero;
        // The first tile is placed at y -37.5, and each later tile sits 73 lower.
        float y = -37.5f;
        bool active = false;
        l = fishing_gear_list.Count;
        for (int i = 0; i < l; i++)
        {
            if (compatible)
            {
                if (GameManager.instance.current_fishing_profile.check_compatibility(fishing_gear_list[i]))
                {
                    active = true;
                }
                else
                {
                    active = false;
                }
            }
            else
            {
                active = true;
            }

            if (!active)
            {
                continue;
            }

            tile = ObjectManager.instance.tacklebox_menu_tile.GetPooledObject().GetComponent<tacklebox_menu_tile>();
            // The index counts tiles already added rather than the position in fishing_gear_list,
            // so filtered-out gear leaves no gaps.
            tile.index = tacklebox_menu_tiles.Count;
            tile.load_metadata(fishing_gear_list[i]);
            tile.transform.SetParent(sub_menu_content.transform);
            pos = tile.rt.anchoredPosition;
            pos.x = 0;
            pos.y = y;
            y -= 73f;
            tile.rt.anchoredPosition = pos;
            // The scale is reset after reparenting so tiles show at unit size under the content.
            tile.rt.localScale = Vector3.one;
            tacklebox_menu_tiles.Add(tile);
        }

        // After n tiles, y is -37.5 - 73n, so adding 35 gives a height of 2.5 + 73n with a floor
        // of 525. For example, 10 tiles give 732.5 and an anchored y of -366.25, while 3 tiles
        // stay at 525.
        y += 35f;
        pos = sub_menu_content.sizeDelta;
        pos.y = Mathf.Max(525f, Mathf.Abs(y));
        sub_menu_content.sizeDelta = pos;
        pos = sub_menu_content.anchoredPosition;
        pos.y = Mathf.Max(525f, Mathf.Abs(y)) / -2f;
        sub_menu_content.anchoredPosition = pos;
    }

    /// <summary>
    /// Recolors every tile so only the one holding current_gear is white.
    /// </summary>
    public void update_tiles()
    {
        int l = tacklebox_menu_tiles.Count;
        for (int i = 0; i < l; i++)
        {
            tacklebox_menu_tiles[i].update_color();
        }
    }

    /// <summary>
    /// Picks the last tile whose gear passes check_metadata, or tile 0 if none does, then makes it
    /// current and redraws; it expects at least one tile.
    /// </summary>
    public void snap_sub_menu_index()
    {
        sub_menu_index = 0;
        int l = tacklebox_menu_tiles.Count;
        for (int i = 0; i < l; i++)
        {
            if (GameManager.instance.current_fishing_profile.check_metadata(tacklebox_menu_tiles[i].metadata))
            {
                sub_menu_index = i;
            }
        }

        current_gear = tacklebox_menu_tiles[sub_menu_index].metadata;
        update_tiles();
        load_gear_window();
    }

    /// <summary>
    /// value must be a valid tile index; tile clicks and the wrapping arrows supply it.
    /// </summary>
    public void set_submenu_index(int value)
    {
        sub_menu_index = value;
        current_gear = tacklebox_menu_tiles[sub_menu_index].metadata;

        update_tiles();
        load_gear_window();
    }

    /// <summary>
    /// The order matters: set the list, switch state, rebuild the tiles, then snap, which is what
    /// sets current_gear and redraws the window.
    /// </summary>
    public void toggle_reel()
    {
        category = tacklebox_menu.reel;
        fishing_gear_list = FishingManager.instance.get_category(category);

        ui_hud.instance.switch_menu(menu_state.tacklebox_selection);
        load_sub_menu();
        snap_sub_menu_index();
    }

    public void toggle_rod()
    {
        category = tacklebox_menu.rod;
        fishing_gear_list = FishingManager.instance.get_category(category);

        ui_hud.instance.switch_menu(menu_state.tacklebox_selection);
        load_sub_menu();
        snap_sub_menu_index();
    }

    public void toggle_lure()
    {
        category = tacklebox_menu.lure;
        fishing_gear_list = FishingManager.instance.get_category(category);

        ui_hud.instance.switch_menu(menu_state.tacklebox_selection);
        load_sub_menu();
        snap_sub_menu_index();
    }

    public void toggle_line()
    {
        category = tacklebox_menu.line;
        fishing_gear_list = FishingManager.instance.get_category(category);

        ui_hud.instance.switch_menu(menu_state.tacklebox_selection);
        load_sub_menu();
        snap_sub_menu_index();
        load_gear_window();
    }

    public void toggle_buy_cash()
    {
        // Tries cash first, then gold. Only if both fail does it store the current menu state and
        // open the gold purchase menu.
        if(GameManager.instance.attempt_purchase_cash(current_gear.cash))
        {
            GameManager.instance.apply_cash_penalty(current_gear.cash, true);
            FishingManager.instance.gear_inventory[current_gear.name] = FishingManager.instance.gear_inventory[current_gear.name] + 1;

            load_gear_window();
        }
        else if (GameManager.instance.attempt_purchase_gold(current_gear.gold))
        {
            GameManager.instance.apply_gold_penalty(current_gear.gold, true);
            FishingManager.instance.gear_inventory[current_gear.name] = FishingManager.instance.gear_inventory[current_gear.name] + 1;

            load_gear_window();
        }
        else
        {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }
    }

    /// <summary>
    /// Buys with gold only, using the same failure path as toggle_buy_cash.
    /// </summary>
    public void toggle_buy_gold()
    {
        if (GameManager.instance.attempt_purchase_gold(current_gear.gold))
        {
            GameManager.instance.apply_gold_penalty(current_gear.gold, true);
            FishingManager.instance.gear_inventory[current_gear.name] = FishingManager.instance.gear_inventory[current_gear.name] + 1;

            load_gear_window();
        }
        else
        {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }
    }

    /// <summary>
    /// Uses one owned unit; the install button shows only while the count is above zero.
    /// </summary>
    public void toggle_install()
    {
        GameManager.instance.current_fishing_profile.install_gear(current_gear);
        FishingManager.instance.gear_inventory[current_gear.name] = FishingManager.instance.gear_inventory[current_gear.name] - 1;
        load_gear_window();

        AudioManager.instance.Play("fx_power_drill");
    }

    /// <summary>
    /// Returns one unit to current_gear's count, so current_gear must be the installed piece of
    /// this category.
    /// </summary>
    public void toggle_uninstall()
    {
        GameManager.instance.current_fishing_profile.uninstall_gear(category);
        FishingManager.instance.gear_inventory[current_gear.name] = FishingManager.instance.gear_inventory[current_gear.name] + 1;
        load_gear_window();

        AudioManager.instance.Play("fx_click");
    }

    /// <summary>
    /// Takes one unit off the stock and credits 66% of the cash price.
    /// </summary>
    public void toggle_sell()
    {
        FishingManager.instance.gear_inventory[current_gear.name] = FishingManager.instance.gear_inventory[current_gear.name] - 1;
        GameManager.instance.apply_cash_profit(current_gear.cash * 0.66f, false);
        load_gear_window();

        AudioManager.instance.Play("fx_click");
    }

    public void toggle_repair_part()
    {
        int price = GameManager.instance.current_fishing_profile.get_repair_cost(current_gear);
        // The gold fallback is the price divided by 200, rounded up; for example, $450 costs 3
        // gold and $0 costs 0.
        int gold = Mathf.CeilToInt(price / 200f);

        if(GameManager.instance.attempt_purchase_cash(price))
        {
            GameManager.instance.apply_cash_penalty(price, true);
            GameManager.instance.current_fishing_profile.repair(current_gear);

            load_gear_window();

            AudioManager.instance.Play("fx_power_drill");
        }
        else if(GameManager.instance.attempt_purchase_gold(gold))
        {
            GameManager.instance.apply_gold_penalty(gold, true);
            GameManager.instance.current_fishing_profile.repair(current_gear);

            load_gear_window();

            AudioManager.instance.Play("fx_power_drill");
        }
        else
        {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }
    }

    /// <summary>
    /// Wraps around: stepping left from the first tile selects the last.
    /// </summary>
    public void toggle_gear_left()
    {
        sub_menu_index--;
        if(sub_menu_index < 0)
        {
            sub_menu_index = tacklebox_menu_tiles.Count - 1;
        }

        set_submenu_index(sub_menu_index);

        AudioManager.instance.Play("fx_click");
    }

    public void toggle_gear_right()
    {
        sub_menu_index++;
        // Stepping right from the last tile wraps to the first.
        if(sub_menu_index > tacklebox_menu_tiles.Count - 1)
        {
            sub_menu_index = 0;
        }

        set_submenu_index(sub_menu_index);

        AudioManager.instance.Play("fx_click");
    }

    /// <summary>
    /// Both header arrows just flip between ALL and COMPATIBLE, then rebuild the tiles for that
    /// filter and re-snap the selection.
    /// </summary>
    public void toggle_header_left()
    {
        compatible = !compatible;
        if(compatible)
        {
            header_title.text = "COMPATIBLE";
        }
        else
        {
            header_title.text = "ALL";
        }

        load_sub_menu();
        snap_sub_menu_index();

        load_gear_window();
    }

    /// <summary>
    /// Same as toggle_header_left: flips the filter, rebuilds the tiles and re-snaps.
    /// </summary>
    public void toggle_header_right()
    {
        compatible = !compatible;
        if (compatible)
        {
            header_title.text = "COMPATIBLE";
        }
        else
        {
            header_title.text = "ALL";
        }

        load_sub_menu();
        snap_sub_menu_index();

        load_gear_window();
    }

    /// <summary>
    /// Slots 0 to 3 map to loadouts A to D. An unlocked slot opens its loadout menu; a locked one
    /// opens the purchase dialog.
    /// </summary>
    public void toggle_loadout_1()
    {
        if(FishingManager.instance.loadout_A_unlocked)
        {
            ui_hud.instance.info_stripe.open_fishing_loadout_menu(0);
        }
        else
        {
            ui_hud.instance.info_stripe.open_purchase_fishing_loadout(0);
        }
    }

    public void toggle_loadout_2()
    {
        if (FishingManager.instance.loadout_B_unlocked)
        {
            ui_hud.instance.info_stripe.open_fishing_loadout_menu(1);
        }
        else
        {
            ui_hud.instance.info_stripe.open_purchase_fishing_loadout(1);
        }
    }

    public void toggle_loadout_3()
    {
        if (FishingManager.instance.loadout_C_unlocked)
        {
            ui_hud.instance.info_stripe.open_fishing_loadout_menu(2);
        }
        else
        {
            ui_hud.instance.info_stripe.open_purchase_fishing_loadout(2);
        }
    }

    public void toggle_loadout_4()
    {
        if (FishingManager.instance.loadout_D_unlocked)
        {
            ui_hud.instance.info_stripe.open_fishing_loadout_menu(3);
        }
        else
        {
            ui_hud.instance.info_stripe.open_purchase_fishing_loadout(3);
        }
    }

    /// <summary>
    /// Dismantles the rig, then reruns load_metadata to refresh the part panels and the
    /// repair/trash toggle.
    /// </summary>
    public void toggle_trash()
    {
        GameManager.instance.current_fishing_profile.dismantle();
        load_metadata();

        AudioManager.instance.Play("fx_click");
    }

    /// <summary>
    /// Repairs the whole rig using the same cash-then-gold fallback and price/200 gold rate as
    /// toggle_repair_part, then reloads everything via load_metadata.
    /// </summary>
    public void toggle_repair()
    {
        int price = GameManager.instance.current_fishing_profile.get_repair_cost();
        int gold = Mathf.CeilToInt(price / 200f);

        if (GameManager.instance.attempt_purchase_cash(price))
        {
            GameManager.instance.apply_cash_penalty(price, true);
            GameManager.instance.current_fishing_profile.repair();
            load_metadata();
            AudioManager.instance.Play("fx_power_drill");
        }
        else if (GameManager.instance.attempt_purchase_gold(gold))
        {
            GameManager.instance.apply_gold_penalty(gold, true);
            GameManager.instance.current_fishing_profile.repair();
            load_metadata();
            AudioManager.instance.Play("fx_power_drill");
        }
        else
        {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }
    }

    /// <summary>
    /// Opens the unlock dialog with current_gear's required level.
    /// </summary>
    public void toggle_unlock_level()
    {
        ui_hud.instance.info_stripe.open_unlock_level_dialog(current_gear.level_requirement);
    }
}
