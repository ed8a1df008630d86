/*
 * Drives the gear panel on the boat HUD. It shows one item from the current boat's gear inventory,
 * lets the player cycle through gear, depth and bait, and deploys the item when confirmed.
 * load_metadata reads the item at gear_index and rebuilds the panel. It maps the gear's stored
 * depth_type and bait_type onto depth_index and bait_index, then calls update_depth and
 * update_bait. Those two methods write the chosen option back onto selected_gear, so the toggles
 * change the gear item itself, not only the labels. toggle_gear_selection charges for bait when
 * the bait button is visible, spawns a pooled pin (plus a floater prop for traps and lines), hands
 * it to the boat and reloads the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class tools : MonoBehaviour
{
    public Image icon;
    public Image stars;
    public Button button_depth;
    public TextMeshProUGUI depth;
    public Button button_bait;
    public TextMeshProUGUI bait;
    public TextMeshProUGUI bait_cost;
    /// <summary>
    /// Bait slot 0..3, mapped in update_bait to fish, squid, shrimp and crab in that order.
    /// </summary>
    public int bait_index;
    /// <summary>
    /// Depth slot 0..2, mapped in update_depth to top, mid and bottom.
    /// </summary>
    public int depth_index;
    /// <summary>
    /// Position in the current boat's gear_inventory; toggle_left and toggle_right wrap it at both
    /// ends.
    /// </summary>
    public int gear_index;
    public GameObject gear_window;
    public TextMeshProUGUI title;
    public TextMeshProUGUI value;
    public GameObject arrow_left;
    public GameObject arrow_right;

    /// <summary>
    /// Null while the inventory is empty; every method below except load_metadata and the arrow
    /// toggles reads it without a null check.
    /// </summary>
    public gear_data selected_gear;
    /// <summary>
    /// Cost from the most recent update_bait call; toggle_gear_selection charges exactly this
    /// amount.
    /// </summary>
    public int bait_cost_value;

    /// <summary>
    /// Everything is reset to hidden or default first, so a gear type whose case below does not
    /// switch a button on leaves it hidden.
    /// </summary>
    public void load_metadata(){
        selected_gear = null;
        gear_window.SetActive(true);
        arrow_left.SetActive(false);
        arrow_right.SetActive(false);
        value.gameObject.SetActive(true);
        button_bait.gameObject.SetActive(false);
        button_depth.gameObject.SetActive(false);

        // With no gear the window is hidden and the method stops, leaving selected_gear null.
        if(GameManager.instance.current_boat.gear_inventory.Count == 0){
            gear_window.SetActive(false);
            return;
        }
        // Pulls the index back after an item was removed: deploying index 2 of three items leaves
        // Count 2, so the index becomes 1.
        if(gear_index >= GameManager.instance.current_boat.gear_inventory.Count){
            gear_index--;
        }
        selected_gear = GameManager.instance.current_boat.gear_inventory[gear_index];

        // The arrows only show when there is something to cycle to.
        if(GameManager.instance.current_boat.gear_inventory.Count > 1){
            arrow_left.SetActive(true);
            arrow_right.SetActive(true);
        }
        // health is a fraction; the cast truncates, so 0.755 shows "75%".
        value.text = ((int)(selected_gear.health*100)).ToString()+"%";
        title.text = selected_gear.get_title();

        // Above 0.618 is green, below 0.33 red, anything between (0.618 itself included) yellow;
        // each colour is averaged with white to lighten it.
        if(selected_gear.health> 0.618f){
            value.color = (Color.green+Color.white)/2;
        }else if(selected_gear.health < 0.33f){
            value.color = (Color.red+Color.white)/2;
        }else{
            value.color = (Color.yellow+Color.white)/2;
        }

        switch(selected_gear.metadata_gear.type){
            case gear_type.gill_net:
                button_bait.gameObject.SetActive(false);
                button_depth.gameObject.SetActive(true);
                break;
            case gear_type.long_line:
                button_bait.gameObject.SetActive(true);
                button_depth.gameObject.SetActive(true);
                depth_index = 0;
                break;
            case gear_type.net:
                button_bait.gameObject.SetActive(false);
                button_depth.gameObject.SetActive(true);
                // Nets and dredges are loaded onto the primary rig's prop only when a rig is
                // equipped.
                if(GameManager.instance.current_boat.primary_rig_equipped){
                    GameManager.instance.current_boat.primary_rig.rig.load_prop(selected_gear);
                }
                break;
            case gear_type.dredge:
                button_bait.gameObject.SetActive(false);
                button_depth.gameObject.SetActive(false);
                if(GameManager.instance.current_boat.primary_rig_equipped){
                    GameManager.instance.current_boat.primary_rig.rig.load_prop(selected_gear);
                }
                // Dredges are forced to the bottom, so the depth switch below always yields index
                // 2 for them.
                selected_gear.depth_type = depth_profile.bottom;
                break;
            case gear_type.trap:
                button_bait.gameObject.SetActive(false);
                button_depth.gameObject.SetActive(false);
                break;
        }
        // Turns the stored depth into an index; update_depth then writes it back and sets the
        // label.
        switch(selected_gear.depth_type){
            case depth_profile.top:
                depth_index = 0;
                break;
            case depth_profile.mid:
                depth_index = 1;
                break;
            case depth_profile.bottom:
                depth_index = 2;
                break;
        }
        update_depth();
        icon.sprite = selected_gear.metadata_gear.icon;
        stars.sprite = ui_hud.instance.get_star(selected_gear.metadata_gear.star_rating);

        // Bait is mapped and update_bait runs for every gear type, so bait_cost_value is
        // recomputed even while the bait button is hidden.
        switch(selected_gear.bait_type){
            case bait_type.fish:
                bait_index = 0;
                break;
            case bait_type.squid:
                bait_index = 1;
                break;
            case bait_type.shrimp:
                bait_index = 2;
                break;
            case bait_type.crab:
                bait_index = 3;
                break;
        }
        update_bait();
    }

    /// <summary>
    /// Gill nets and long lines cycle 0, 1, 2, 0; nets wrap from 2 to 1, so once past the top they
    /// alternate between mid and bottom.
    /// </summary>
    public void toggle_depth(){
        depth_index++;
        switch(selected_gear.metadata_gear.type){
            case gear_type.gill_net:
                if(depth_index > 2){
                    depth_index = 0;
                }
                break;
            case gear_type.long_line:
                if(depth_index > 2){
                    depth_index = 0;
                }
                break;
            case gear_type.net:
                if(depth_index > 2){
                    depth_index = 1;
                }
                break;
        }
        update_depth();
    }

    /// <summary>
    /// Sets the label and stores the depth on selected_gear; an index outside 0..2 changes neither.
    /// </summary>
    public void update_depth(){
        switch(depth_index){
            case 0:
                depth.text = "TOP";
                selected_gear.depth_type = depth_profile.top;
                break;
            case 1:
                depth.text = "PELAGRIC";
                selected_gear.depth_type = depth_profile.mid;
                break;
            case 2:
                depth.text = "BOTTOM";
                selected_gear.depth_type = depth_profile.bottom;
                break;
        }
    }

    /// <summary>
    /// Cycles 0, 1, 2, 3 and back to 0.
    /// </summary>
    public void toggle_bait(){
        bait_index++;
        if(bait_index > 3){
            bait_index = 0;
        }
        update_bait();
    }

    /// <summary>
    /// Cost is flag_int / 5 times a bait factor (0.85, 1.5, 2, 3), truncated. With flag_int 100
    /// that gives fish 17, squid 30, shrimp 40, crab 60.
    /// </summary>
    public void update_bait(){
        switch(bait_index){
            case 0:
                bait.text = "FISH";
                selected_gear.bait_type = bait_type.fish;
                bait_cost_value = (int)((float)selected_gear.profile.flag_int / 5f * 0.85f);
                bait_cost.text = "($"+bait_cost_value.ToString()+")";
                break;
            case 1:
                bait.text = "SQUID";
                selected_gear.bait_type = bait_type.squid;
                bait_cost_value = (int)((float)selected_gear.profile.flag_int / 5f * 1.5f);
                bait_cost.text = "($"+bait_cost_value.ToString()+")";
                break;
            case 2:
                bait.text = "SHRIMP";
                selected_gear.bait_type = bait_type.shrimp;
                bait_cost_value = (int)((float)selected_gear.profile.flag_int / 5f * 2f);
                bait_cost.text = "($"+bait_cost_value.ToString()+")";
                break;
            case 3:
                bait.text = "CRAB";
                selected_gear.bait_type = bait_type.crab;
                bait_cost_value = (int)((float)selected_gear.profile.flag_int / 5f * 3f);
                bait_cost.text = "($"+bait_cost_value.ToString()+")";
                break;
        }
    }

    /// <summary>
    /// In the auto soak menu this only shows the map's place-pin button with a label for the gear
    /// type and returns, with no charge and no deployment.
    /// </summary>
    public void toggle_gear_selection(){
        if(ui_hud.instance.menu_state == menu_state.auto_soak){
            ui_hud.instance.map_menu.button_place_pin.SetActive(true);
            switch(selected_gear.metadata_gear.type){
                case gear_type.gill_net:
                    ui_hud.instance.map_menu.button_place_pin_message.text = "TAP TO PLACE GILL NET";
                    break;
                case gear_type.trap:
                    ui_hud.instance.map_menu.button_place_pin_message.text = "TAP TO PLACE TRAP";
                    break;
                case gear_type.long_line:
                    ui_hud.instance.map_menu.button_place_pin_message.text = "TAP TO PLACE LONG LINE";
                    break;
                case gear_type.rig_net:
                case gear_type.rig_dredge:
                case gear_type.rig_long_line:
                    ui_hud.instance.map_menu.button_place_pin_message.text = "TAP TO DEPLOY RIG";
                    break;
            }
            return;
        }
        // Bait is charged only while its button is visible. Cash is tried first; failing that,
        // gold at one per 200 cash rounded up, so a cost of 17 needs 1 gold and 450 needs 3. The
        // penalty call follows only a successful purchase.
        if(button_bait.gameObject.activeSelf){
            if(GameManager.instance.attempt_purchase_cash(bait_cost_value) == false){
                int g_cost = Mathf.CeilToInt((float)bait_cost_value/200);
                if(GameManager.instance.attempt_purchase_gold(g_cost) == false){
                    ui_hud.instance.info_stripe.send_message("Not enough cash to bait the longline. Purchase gold or sell fish to afford bait.");
                    return;
                }else{
                    GameManager.instance.apply_gold_penalty(g_cost, true);
                }
            }else{
                GameManager.instance.apply_cash_penalty(bait_cost_value, true);
            }
        }        

        // A trap whose profile is marked is_longline is deployed through the long line branch.
        gear_type slot_type = selected_gear.metadata_gear.type;
        if(slot_type == gear_type.trap){
            if(selected_gear.profile.is_longline){
                slot_type = gear_type.long_line;
            }
        }

        pin pin = null;
        prop prop = null;
        switch(slot_type){
            case gear_type.trap:
                // The trap pin is tagged "trap" and placed at the boat, its floater at the trap
                // spawn point. It is paid out, added to the boat's pin list and removed from the
                // inventory before load_metadata, so the panel moves on to the next item.
                AudioManager.instance.Random("fx_splash_large");

                pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                pin.tag = "trap";
                prop = ObjectManager.instance.floater_trap.GetPooledObject().GetComponent<prop>();

                pin.transform.SetParent(GameManager.instance.pins.transform);
                prop.transform.SetParent(GameManager.instance.extras.transform);

                pin.transform.position = GameManager.instance.current_boat.transform.position;
                prop.transform.position = GameManager.instance.current_boat.trap_spawnpoint.transform.position;

                pin.load_metadata(selected_gear, prop);
                ui_hud.instance.overlay.fade("TRAP DEPLOYED");
                ZoneManager.instance.payout(pin);
                GameManager.instance.current_boat.pin_list.Add(pin);
                GameManager.instance.current_boat.gear_inventory.Remove(selected_gear);
                load_metadata();

                // After the panel reload, both the pin and the floater are parented under the pins
                // container, moving the floater out of extras.
                pin.transform.SetParent(GameManager.instance.pins.transform);
                prop.transform.SetParent(GameManager.instance.pins.transform);
                DataManager.instance.floaters.Add(prop.gameObject);
                break;
            // Long lines and gill nets stay in the inventory: the pin goes to the boat through
            // load_longline_pin, the tools are disabled and the drop line control is shown.
            case gear_type.long_line:
            case gear_type.gill_net:
                AudioManager.instance.Random("fx_splash_large");

                pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                pin.tag = "Untagged";
                prop = ObjectManager.instance.floater_longline.GetPooledObject().GetComponent<prop>();

                pin.transform.SetParent(GameManager.instance.pins.transform);
                prop.transform.SetParent(GameManager.instance.extras.transform);

                pin.transform.position = GameManager.instance.current_boat.transform.position;
                prop.transform.position = GameManager.instance.current_boat.trap_spawnpoint.transform.position;

                pin.load_metadata(selected_gear, prop);
                GameManager.instance.current_boat.load_longline_pin(pin);

                ui_hud.instance.overlay.fade("GEAR SET");
                ui_hud.instance.boat_controls.disable_tools();
                ui_hud.instance.boat_controls.drop_line.SetActive(true);
                load_metadata();

                pin.transform.SetParent(GameManager.instance.pins.transform);
                prop.transform.SetParent(GameManager.instance.pins.transform);
                // The new pin is taken out of the pickup sensor's list.
                GameManager.instance.current_boat.pickup_sensor.pin_list.Remove(pin);

                DataManager.instance.floaters.Add(prop.gameObject);

                GameManager.instance.current_boat.selected_gear = selected_gear;
                break;
            // Nets and dredges get no floater. The rig is lowered, the pickup sensor and this
            // panel are deactivated, and the pin (with a null prop) goes to load_rig_pin before
            // retrieve is toggled.
            case gear_type.net:
            case gear_type.dredge:
                ui_hud.instance.boat_controls.disable_tools();
                GameManager.instance.current_boat.primary_rig.rig.lower();
                GameManager.instance.current_boat.pickup_sensor.gameObject.SetActive(false);
                gameObject.SetActive(false);

                pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                pin.tag = "Untagged";

                pin.load_metadata(selected_gear, null);
                GameManager.instance.current_boat.load_rig_pin(pin);

                ui_hud.instance.boat_controls.toggle_retrieve();
                GameManager.instance.current_boat.selected_gear = selected_gear;
                break;
        }
    }

    /// <summary>
    /// Stepping left from 0 wraps to the last item; with an empty inventory the index becomes -1
    /// and load_metadata hides the window before it would index.
    /// </summary>
    public void toggle_left(){
        gear_index--;
        int length = GameManager.instance.current_boat.gear_inventory.Count;
        if(gear_index < 0){
            gear_index = length - 1;
        }
        load_metadata();
    }

    /// <summary>
    /// Stepping right past the last item wraps to 0.
    /// </summary>
    public void toggle_right(){
        gear_index++;
        int length = GameManager.instance.current_boat.gear_inventory.Count;
        if(gear_index >= length){
            gear_index = 0;
        }
        load_metadata();
    }
}
