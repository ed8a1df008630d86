/*
 * Represents one docking slot at a marina. It holds the boat parked there, works out a display
 * state from its lock flag and whether a boat is present, and moves a parked boat onto the slot's
 * transform. The owning marina sets marina and index and then calls load_metadata. load_boat puts
 * a saved boat back into the slot. dock moves the player's current boat in, saves it and opens the
 * dock menu. Awake gives the paired sensor_dock a reference back to this slot, so its trigger can
 * report which slot the boat entered.
 */
using UnityEngine;
using UnityEngine.UI;

public class boat_point : MonoBehaviour
{
    [HideInInspector]
    public marina marina;

    [HideInInspector]
    public int index;

    public boat boat;

    public boat_point_state boat_point_state;

    public sensor_dock sensor_dock;
    public GameObject pier;

    public bool locked;
    public int cost_cash;
    public int cost_gold;

    public bool invert_index_increment;

    // for side boatpoints that need to be flipped in size for auto_soak and dock alerts 
    public bool side_switch_front_facing = false;
    public float side_switch_min_angle;
    public float side_switch_max_angle;

    /// <summary>
    /// Runs before the marina sets marina and index, so the sensor already points at this slot when
    /// its trigger first fires.
    /// </summary>
    public void Awake()
    {
        sensor_dock.boat_point = this;
    }

    public void load_metadata()
    {
        // With an index of -1 the slot is left untouched, and pier visibility and state keep their
        // previous values.
        if (index == -1)
        {
            return;
        }

        if (locked)
        {
            pier.gameObject.SetActive(false);
        }
        else
        {
            pier.gameObject.SetActive(true);
        }

        // A boat takes priority: it makes the state docked even when locked is set. Without a
        // boat, locked chooses between locked and empty. The auto-soak states are never set here,
        // so this call overwrites them.
        if (boat == null)
        {
            if (locked == false)
            {
                boat_point_state = boat_point_state.empty;
            }
            else
            {
                boat_point_state = boat_point_state.locked;
            }
        }
        else
        {
            boat_point_state = boat_point_state.docked;
        }
    }

    public void reposition_boat()
    {
        if (boat != null)
        {
            // The dock trigger is switched off while a boat occupies the slot.
            // marina.enable_dock_sensors turns it back on only for empty, unlocked slots.
            sensor_dock.gameObject.SetActive(false);

            Vector3 zero = Vector3.zero;

            // Velocities are cleared before the teleport so the boat carries no motion into its
            // new pose.
            boat.rb.angularVelocity = zero;
            boat.rb.velocity = zero;

            boat.transform.position = transform.position;
            boat.transform.rotation = transform.rotation;

            if (boat.controller.ShipRigidbody != null)
            {
                //dont nullify the angular velocity of the ship because it throws an exception in BuoyancyPhysics.cs line 237
                boat.controller.ShipRigidbody.velocity = Vector3.zero;
            }

            // Called after the pose and velocities change, so the control rig restarts from the
            // new position.
            GameManager.instance.rig_boat_controls.reset_physics();
        }
    }

    public void load_boat(boat b)
    {
        // Both sides of the boat and slot link are set before repositioning. load_metadata then
        // sees a boat and reports docked.
        boat = b;
        boat.boat_point = this;

        reposition_boat();
        load_metadata();
    }

    public void dock()
    {
        // The steps run in a set order. The boat and slot are linked and the engine is stopped
        // before reposition and load_metadata. The save runs only after the inventory is flushed
        // and any repair is done, so the saved boat is in its docked condition.
        ui_hud.instance.overlay.black_flash();

        GameManager.instance.player_avatar.turn_off();

        boat = GameManager.instance.current_boat;
        GameManager.instance.current_boat.boat_point = this;

        ui_hud.instance.boat_controls.force_throttle(0);
        GameManager.instance.current_boat.stop_engine();
        GameManager.instance.current_boat.driving = false;
        GameManager.instance.current_boat.deployed = false;
        GameManager.instance.current_marina = marina;
        GameManager.instance.current_boat_point = this;

        reposition_boat();
        load_metadata();

        GameManager.instance.current_boat.flush_inventory();

        // A boat is repaired on docking only if it has insurance gear, and the repair plays a
        // drill sound.
        if (GameManager.instance.current_boat.gear_equipped(gear_type.insurance))
        {
            AudioManager.instance.Play("fx_power_drill");
            GameManager.instance.current_boat.repair();
        }

        GameManager.instance.current_boat.gameObject.SetActive(true);

        SaveManager.instance.save_boat(boat);
        SaveManager.instance.save_user_data();

        // open dock menu
        ui_hud.instance.switch_menu(menu_state.dock);
    }

    /// <summary>
    /// Maps the current state to a HUD icon. A state with no case here leaves the image's sprite
    /// unchanged.
    /// </summary>
    public void load_state(Image image)
    {
        switch (boat_point_state)
        {
            case boat_point_state.locked:
                image.sprite = ui_hud.instance.icon_boat_point_locked;
                break;
            case boat_point_state.empty:
                image.sprite = ui_hud.instance.icon_boat_point_empty;
                break;
            case boat_point_state.docked:
                image.sprite = ui_hud.instance.icon_boat_point_docked;
                break;
            case boat_point_state.auto_soak:
                image.sprite = ui_hud.instance.icon_boat_point_auto_soak;
                break;
            case boat_point_state.auto_soak_finished:
                image.sprite = ui_hud.instance.icon_boat_point_auto_soak_finished;
                break;
            default:
                break;
        }
    }
}
