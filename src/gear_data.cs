/*
 * Per-item state of a piece of gear: its id, tier, health, bait and depth. load_metadata resolves
 * gear_id into its asset and tier profile, and must run before repair costs, wear or titles are
 * used, because they read metadata_gear and profile.
 */
using System;
using UnityEngine;

[System.Serializable]
public class gear_data
{
    public string gear_id;
    public int tier_index;
    public bool unlocked;
    public metadata_gear metadata_gear;
    public gear_stat_profile profile;
    public rig rig;
    public bool equipped;
    public float health;

    public bait_type bait_type;
    public depth_profile depth_type;


    public gear_data()
    {

    }
    public gear_data(metadata_gear data)
    {
        gear_id = data.name;
        metadata_gear = data;
    }

    /// <summary>
    /// Copies only the listed fields. rig is left null and equipped is left false.
    /// </summary>
    public gear_data(gear_data data)
    {
        gear_id = data.gear_id;
        tier_index = data.tier_index;
        metadata_gear = data.metadata_gear;
        profile = data.profile;
        unlocked = data.unlocked;
        health = data.health;
        bait_type = data.bait_type;
        depth_type = data.depth_type;
    }

    public void load_metadata(boat boat)
    {
        // On a miss, TryGetValue sets metadata_gear to null, which is what the check below
        // catches.
        DataManager.instance.gear_dictionary.TryGetValue(gear_id, out metadata_gear);

        if (metadata_gear == null)
        {
            Debug.Log("gear_data error: " + gear_id + "DNE");
            return;
        }


        // tier_index must be a valid index into the asset's tier_list.
        profile = metadata_gear.tier_list[tier_index];
        // Any other gear type keeps the depth_type it already had.
        switch (metadata_gear.type)
        {
            case gear_type.net:
                depth_type = depth_profile.mid;
                break;
            case gear_type.gill_net:
            case gear_type.long_line:
                depth_type = depth_profile.top;
                break;
        }
    }

    public int calculate_repair_cost()
    {
        // The cost is the resale value times the missing health. For example, resale 650 with
        // health 0.4 gives (int)(650 × 0.6) = 390.
        return (int)(profile.get_resale_value() * (1f - health));
    }

    public void repair()
    {
        health = 1f;
    }

    public bool deteriorate()
    {
        // Returns false only when health falls below zero, and then clamps it to 0. Landing
        // exactly on 0 still returns true.
        health -= metadata_gear.deterioration_rate;
        if (health < 0f)
        {
            health = 0f;
            return false;
        }
        return true;
    }

    public string get_title()
    {
        string s = string.Empty;
        if (profile.prefix != string.Empty)
            s += profile.prefix.ToUpper() + " ";


        // The title is built uppercase as prefix, title, then a distance suffix in yards or metres
        // based on the imperial flag.
        s += metadata_gear.title.ToUpper();

        if (profile.has_measurement_postfix)
        {
            if (GameManager.instance.imperial)
                s += " (" + profile.flag_int + " yds)";
            else
                s += " (" + profile.flag_int + " m)";
        }


        return s;
    }

}
