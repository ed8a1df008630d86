/*
 * A gear definition asset whose tier_list holds one stat profile per tier, picked by gear_data's
 * tier_index. Each profile stores monetary_value in gold when gold_only is set and in cash
 * otherwise. It converts between the two at 200 cash per gold.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "metadata/gear", order = 1)]
public class metadata_gear : ScriptableObject
{
    public string title;
    public Sprite icon;
    [TextArea] public string description;
    public int star_rating;
    public gear_type type;
    public gear_type required_gear_type;
    public float deterioration_rate;
    public int soak_time_minutes;

    public gear_stat_profile[] tier_list;


    public string get_info()
    {
        string t = name + "\n";
        t += description;
        return t;
    }
    public string get_perks()
    {
        return string.Empty;
    }
}
[System.Serializable]
public struct gear_stat_profile
{
    public string prefix;
    public bool has_measurement_postfix;
    public string prop_id;
    public Color prop_color;
    public float prop_scale;
    public bool rig_required;
    public bool is_longline;

    public bool members_only;
    public bool gold_only;

    public int monetary_value;

    public int flag_int;
    public float flag_float;

    public int storage_cost;
    public int max_yield;
    public float interval_yield_percentage;

    public int get_resale_value()
    {
        // Resale is 65% of the cash value, truncated. For example, 100 gives 65.
        return (int)(get_cash_value() * 0.65f);
    }
    public int get_cash_value()
    {
        float v = 0f;
        // A gold-only value is counted in gold, so the cash figure is 200 times larger. For
        // example, 3 gives 600.
        if (gold_only)
            v = (monetary_value * 200);
        else
            v = monetary_value;

        return (int)v;
    }
    public int get_gold_value()
    {
        float v = 0f;
        if (gold_only)
            v = monetary_value;
        else
            v = Mathf.CeilToInt(monetary_value / 200f);
        return (int)v;
    }


}
