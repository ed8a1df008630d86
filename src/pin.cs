/*
 * Map pin for traps, auto-soak gear and chests. It registers with the HUD map menu while its
 * renderer is visible and loads gear data that sets payout caps. It records caught fish up to
 * max_payout, and works out fill and payout from the time since drop_time. A load method must run
 * before add_fish or free_resources, because it creates fish_inventory. super_soak and soak also
 * apply to the child pin.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class pin : MonoBehaviour
{
    public pin_type type;
    public string title;
    [TextArea]
    public string description;
    public bool discovered = false;
    [Header("References")]
    public pop_up_pin pop_up;
    public marina marina;
    public boat boat;
    public waypoint waypoint;
    [Header("Gear Related Attributes")]
    public gear_data gear_data;
    public prop prop;
    public System.DateTime drop_time;
    public bool super_soaked;
    public int max_payout;
    public int max_interval_payout;
    public int total;
    public Dictionary<string, fish_data> fish_inventory;

    //Auto-soak pin
    public pin child;

    /// <summary>
    /// Unity calls this and OnBecameInvisible as the renderer enters or leaves any camera view, so
    /// the map menu only tracks pins that are on screen.
    /// </summary>
    public void OnBecameVisible()
    {
        ui_hud.instance.map_menu.register(this);
    }

    public void OnBecameInvisible()
    {
        ui_hud.instance.map_menu.deregister(this);
    }

    public void OnDisable()
    {
        // Clearing here means a pin that is reactivated later starts without the triple payout
        // from calculate_payout_modifier.
        super_soaked = false;
    }

    public void load_metadata(metadata_gear metadata_gear, prop p = null)
    {
        type = pin_type.trap;
        gear_data = new gear_data(metadata_gear);
        this.prop = p;

        if (fish_inventory == null)
        {
            this.fish_inventory = new Dictionary<string, fish_data>();
        }
    }

    public void load_metadata(gear_data data, prop p = null)
    {
        type = pin_type.trap;
        gear_data = new gear_data(data);
        this.prop = p;
        boat = GameManager.instance.current_boat;
        max_payout = data.profile.max_yield;
        // The cast truncates, so a 0.25 percentage of a max_yield of 42 gives 10.
        this.max_interval_payout = (int)(data.profile.interval_yield_percentage * data.profile.max_yield);

        if (fish_inventory == null)
        {
            this.fish_inventory = new Dictionary<string, fish_data>();
        }
    }

    public void load_auto_soak_metadata(gear_data data)
    {
        this.type = pin_type.auto_soak;
        // Unlike the trap overloads, this keeps the caller's gear_data reference. A null data
        // leaves max_payout and max_interval_payout at their earlier values.
        this.gear_data = data;
        this.prop = null;
        boat = GameManager.instance.current_boat;

        if (data != null)
        {
            this.max_payout = data.profile.max_yield;
            this.max_interval_payout = (int)(data.profile.interval_yield_percentage * data.profile.max_yield);
        }

        if (fish_inventory == null)
        {
            this.fish_inventory = new Dictionary<string, fish_data>();
        }
    }

    public void free_resources()
    {
        child = null;
        // fish_inventory is assumed to have been created by a load method.
        fish_inventory.Clear();
        if (prop != null)
        {
            prop.gameObject.SetActive(false);
            DataManager.instance.floaters.Remove(prop.gameObject);
        }
        if (pop_up != null)
        {
            ui_hud.instance.map_menu.deregister(this);
            pop_up = null;
        }
        gameObject.SetActive(false);
    }

    public void add_fish(string id, int amount)
    {
        List<fish_data> data_list = new List<fish_data>(this.fish_inventory.Values);
        int count = data_list.Count;

        // The running total is rebuilt from every inventory entry on each call, not kept between
        // calls.
        total = 0;
        for (int i = 0; i < count; i++)
        {
            total += data_list[i].quantity;
        }

        //If we will exceed the max trap payout, subtract the remainder before recording
        if ((total + amount) >= this.max_payout)
        {
            // With max_payout 20, total 15 and amount 8, the sum 23 trims amount to 5. If total
            // already reaches the cap, amount drops to zero or below and nothing is recorded.
            amount -= (total + amount) - this.max_payout;
        }

        if (amount > 0)
        {
            fish_data catch_data = null;
            metadata metadata_fish = null;
            this.fish_inventory.TryGetValue(id, out catch_data);
            if (catch_data != null)
            {
                catch_data.quantity += amount;
            }
            else
            {
                // If the id is unknown, metadata_fish stays null and is still passed to the new
                // fish_data.
                DataManager.instance.fish_dictionary.TryGetValue(id, out metadata_fish);
                fish_inventory.Add(id, new fish_data(metadata_fish, amount));
            }
        }
    }

    public float calculate_fill()
    {
        if (type == pin_type.chest)
            return 1.0f;

        float fill = 0.0f;
        System.TimeSpan time_elapsed = System.DateTime.Now - drop_time;
        // The first 75% tracks soak time, so 30 of 60 minutes gives 0.375.
        fill += 0.75f * Mathf.Min(1.0f, (float)time_elapsed.TotalMinutes / gear_data.metadata_gear.soak_time_minutes);
        // This is exactly 0.75 only once the ratio is clamped at 1. The last 25% then fills over
        // super_soak_time.
        if (fill == 0.75f)
        {
            fill += 0.25f * Mathf.Min(1.0f, ((float)time_elapsed.TotalMinutes - gear_data.metadata_gear.soak_time_minutes) / GameManager.instance.super_soak_time);
        }

        return fill;
    }

    public float calculate_payout_modifier()
    {
        if (super_soaked)
            return 3.0f;

        System.TimeSpan time_elapsed = System.DateTime.Now - drop_time;
        // Time past super_soak_time is checked before soak time, so a long wait returns 1.5 even
        // when soak_time_minutes is longer.
        float modifier = Mathf.Min(1.0f, (float)time_elapsed.TotalMinutes / GameManager.instance.super_soak_time);
        if (modifier == 1.0f)
        {
            return 1.5f;
        }

        modifier = (float)time_elapsed.TotalMinutes / gear_data.metadata_gear.soak_time_minutes;
        // Before 10% of the soak time has passed, the pin pays nothing.
        if (modifier < 0.1f)
        {
            return 0.0f;
        }

        return Mathf.Min(1.0f, modifier);
    }

    public void super_soak()
    {
        this.super_soaked = true;
        if (child != null)
        {
            child.super_soaked = true;
        }
    }

    public void soak()
    {
        // Moving drop_time back an hour adds 60 minutes to the elapsed time used by the fill and
        // payout calculations.
        this.drop_time = this.drop_time.AddHours(-1);
        if (child != null)
        {
            child.drop_time = child.drop_time.AddHours(-1);
        }
    }

    public void aggregate_auto_soak_total()
    {
        List<fish_data> data_list = new List<fish_data>(this.fish_inventory.Values);
        int count = data_list.Count;
        float payout_modifier = calculate_payout_modifier();

        for (int i = 0; i < count; i++)
        {
            // Quantities are scaled in place and truncated, so 5 fish at 1.5 become 7.
            data_list[i].quantity = (int)(data_list[i].quantity * payout_modifier);
        }
    }
}
