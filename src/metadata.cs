/*
 * Describes one catchable species. load_metadata derives abundance and surge cost from the star
 * rating and picks a size profile from FishingManager. The matching methods decide which gear and
 * depth can catch it. generate_fish rolls a random catch into handline data, and the layout
 * methods format values for the info panel. load_metadata must run before generate_fish, which
 * reads profile.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "metadata/metadata", order = 1)]
public class metadata : ScriptableObject
{
    [HideInInspector]
    public string id;
    public int star_rating;
    public bool rod;
    public bool catch_all;
    public float abundance;
    public float recovery_rate;
    public int fish_surge_cost;
    public new string name;
    public Sprite sprite;
    public fish_type type;
    public depth_profile depth;
    public bait_type preferred_bait;

    [TextArea] public string description;

    [HideInInspector]
    public string gear_description;

    public string[] marina_ids;
    public string[] trap_ids;

    // payout
    public float payout_conversion_rate;
    public float market_price_average;
    [HideInInspector]
    public float market_price_std;

    // statistics 
    [Header("Statistics")]
    public float length_modifier;
    public fish_size size;
    public fish_profile profile;


    public void load_metadata()
    {

        // Rarer ratings lower abundance and raise surge cost. For example, 3 stars gives abundance
        // 1 and cost 9. Ratings outside 1–5 keep their inspector values.
        switch (star_rating)
        {
            case 1:
                abundance = 3;
                fish_surge_cost = 5;
                break;
            case 2:
                abundance = 2;
                fish_surge_cost = 7;
                break;
            case 3:
                abundance = 1;
                fish_surge_cost = 9;
                break;
            case 4:
                abundance = 0.5f;
                fish_surge_cost = 12;
                break;
            case 5:
                abundance = 0.25f;
                fish_surge_cost = 15;
                break;
        }

        // The spread is fixed at 10% of the average. For example, an average of 4.00 gives 0.40.
        market_price_std = market_price_average * 0.1f;

        // A size with no case here leaves profile unchanged.
        switch ( size)
        {
            case fish_size.very_small:
                profile = FishingManager.instance.very_small;
                break;
            case fish_size.small:
                profile = FishingManager.instance.small;
                break;
            case fish_size.medium:
                profile = FishingManager.instance.medium;
                break;
            case fish_size.large:
                profile = FishingManager.instance.large;
                break;
            case fish_size.very_large:
                profile = FishingManager.instance.very_large;
                break;
        }


    }

    public void show_info()
    {
        ui_hud.instance.info_stripe.open_fish_info(this);
    }

    public bool match_trap(gear_data data)
    {
        // Every id is checked against the gear asset's name with no early exit. One match is
        // enough, and duplicate ids do no harm.
        int n = trap_ids.Length;
        bool catches = false;
        for (int i = 0; i < n; i++)
        {
            if (trap_ids[i] == data.metadata_gear.name)
                catches = true;
        }
        if (!catches)
            return false;

        // Crustaceans match at any depth. Fish and shellfish also need the gear's depth_type to
        // equal this species' depth. Any other type passes.
        switch (type)
        {
            case fish_type.crustaceans:
                return true;
            case fish_type.fish:
            case fish_type.shellfish:
                if (data.depth_type == depth)
                    return true;
                else
                    return false;
            default:
                return true;
        }
    }
    public float bait_modifier(gear_data data)
    {
        // Only long lines care about bait. A mismatch cuts the result to a third, and every other
        // gear type returns 1.
        if (data.metadata_gear.type == gear_type.long_line)
        {
            if (data.bait_type == preferred_bait)
                return 1f;
            else
                return 0.33f;
        }
        else
            return 1f;
    }

    public bool match_tackle(depth_profile profile)
    {

        // Only the fish type can match tackle. catch_all accepts any depth, rod needs an exact
        // depth match, and everything else returns false.
        if (type == fish_type.fish)
        {
            if (catch_all)
                return true;
            else if (rod)
                return (depth == profile);
        }
        return false;
    }

    public void generate_fish(float proximity, handline_fishing_data data)
    {

        // Proximity falls into bands. For example, 0.2 gives 0.1618, 0.5 gives 0.33, and 0.8 or
        // more gives 0.5.
        if (proximity < 0.25f)
            data.hook_chance = 0.1618f;
        else if (proximity < 0.75f)
            data.hook_chance = 0.33f;
        else
            data.hook_chance = 0.5f;


        // assign size
        int exp_base_amount = 0;
        data.category = size;
        float length_min = 0f,
        length_max = 0f,
        weight_min = 0f,
        weight_max = 0f;

        // A single roll is tested in order against the legendary, trophy and large chances from
        // data, then against the fixed cut-offs 0.618 and 0.95. With chances 0.01, 0.05 and 0.15,
        // a roll of 0.03 is a trophy, 0.5 is small, 0.7 is medium and 0.97 is large.
        float f = Random.Range(0f, 1f);
        if (f <= data.legendary_chance)
        {
            // legendary
            length_min = profile.length_max;
            length_max = profile.length_legendary;
            weight_min = profile.weight_max;
            weight_max = profile.weight_legendary;
            exp_base_amount = 1000;
            data.distribution_type = fish_distribution_type.legend;
        }
        else if (f <= data.trophy_chance)
        {
            // trophy
            length_min = profile.length_q3;
            length_max = profile.length_max;
            weight_min = profile.weight_q3;
            weight_max = profile.weight_max;
            exp_base_amount = 500;
            data.distribution_type = fish_distribution_type.trophy;
        }
        else if (f <= data.large_chance)
        {
            // large
            length_min = profile.length_median;
            length_max = profile.length_q3;
            weight_min = profile.weight_median;
            weight_max = profile.weight_q3;
            exp_base_amount = 100;
            data.distribution_type = fish_distribution_type.q3;
        }
        else if (f < 0.618f)
        {
            // small
            length_min = profile.length_min;
            length_max = profile.length_q1;
            weight_min = profile.weight_min;
            weight_max = profile.weight_q1;
            exp_base_amount = 25;
            data.distribution_type = fish_distribution_type.q1;
        }
        else if (f < 0.95f)
        {
            // medium
            length_min = profile.length_q1;
            length_max = profile.length_median;
            weight_min = profile.weight_q1;
            weight_max = profile.weight_median;
            exp_base_amount = 50;
            data.distribution_type = fish_distribution_type.q2;
        }
        else
        {
            // large
            length_min = profile.length_median;
            length_max = profile.length_q3;
            weight_min = profile.weight_median;
            weight_max = profile.weight_q3;
            exp_base_amount = 100;
            data.distribution_type = fish_distribution_type.q3;
        }

        // One roll drives length, weight, aggression and reward together, so a long fish is also
        // heavy. For example, x = 0.5 with base 100 gives agro 0.4 and exp ceil(150) = 150.
        float x = Random.Range(0f, 1f);
        data.metadata = this;
        data.size = length_min + x * (length_max - length_min);
        data.weight = weight_min + x * (weight_max - weight_min);
        data.agro = 0.15f + 0.5f * x;
        data.exp_reward = Mathf.CeilToInt(exp_base_amount + (exp_base_amount) * x);
        // The scale is a linear ratio of size. For example, size 18 gives 0.5.
        data.scale = data.size / 36f;
        Debug.Log(data.scale + "_" + data.size);
    }


    /////
    /// - LAYOUT -
    /// 

    // get depth - get price - get potential gear
    public string get_depth()
    {
        string s = string.Empty;
        // A depth with no case here returns an empty string.
        switch (depth)
        {
            case depth_profile.top:
                s = "TOP";
                break;
            case depth_profile.mid:
                s = "MID";
                break;
            case depth_profile.bottom:
                s = "BOTTOM";
                break;

        }
        return s;
    }
    public string get_price()
    {
        string s = string.Empty;
        // "n" adds group separators and two decimals using the current culture. For example,
        // 1234.5 becomes "$1,234.50/lb".
        s = "$" + string.Format("{0:n}", market_price_average) + "/lb";
        return s;
    }
    public string get_gear()
    {
        string s = string.Empty;

        int n = trap_ids.Length;
        for (int i = 0; i < n; i++)
        {
            // "rod" is handled as a special id because it is not looked up in the gear dictionary.
            if (trap_ids[i] == "rod")
            {
                s += "Fishing Pole, ";
            }
            else if (DataManager.instance.gear_dictionary.ContainsKey(trap_ids[i]))
            {
                s += DataManager.instance.gear_dictionary[trap_ids[i]].title + ", ";
            }
        }
        // Removes the trailing ", " left by the last item. An empty list stays empty.
        if (s.Length > 0)
            s = s.Substring(0, s.Length - 2);
        return s;
    }
    public string get_bait()
    {
        string s = string.Empty;
        // A bait value with no case here returns an empty string.
        switch (preferred_bait)
        {
            case bait_type.crab:
                s = "CRAB";
                break;
            case bait_type.fish:
                s = "FISH";
                break;
            case bait_type.shrimp:
                s = "SHRIMP";
                break;
            case bait_type.squid:
                s = "SQUID";
                break;
            case bait_type.none:
                s = "-";
                break;
        }

        return s;
    }

}
