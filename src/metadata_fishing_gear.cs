/*
 * An asset describing one piece of fishing tackle: its props and colours, reel ratio, drag,
 * tension and cast values, and purchase rules. get_info uses the asset's object name, not title,
 * as its first line and follows it with the description. get_perks always returns an empty string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "metadata/fishing_gear", order = 2)]
public class metadata_fishing_gear : ScriptableObject
{
    public int star_rating;
    public fishing_gear_type type;
    public string flag;
    public string title;
    public string prop_id;
    public Color prop_color_A;
    public Color prop_color_B;

    public string secondary_prop_id;
    public Color secondary_prop_color_A;
    public Color secondary_prop_color_B;


    [TextArea] public string description;

    public string gear_ratio;
    public float gear_ratio_value;
    public float drag_segments;
    public float scale;
    public int level_requirement;
    public bool gold_only;
    public bool members_only;
    public int gold;
    public int cash;

    public int value;
    public float value_float;

    public float min_tension, max_tension;

    public float flex_distance, cast_power;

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
