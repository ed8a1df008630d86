/*
 * An achievement definition: a metric id and goal value, with cash, gold and experience rewards.
 * load_metadata copies the asset's name into achievement_id, so the id always follows the asset
 * name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "metadata/metadata_achievement", order = 1)]
public class metadata_achievement : ScriptableObject
{
    public int star_rating;
    public string title;
    [TextArea] public string description;
    [TextArea] public string description_short;

    public string metric_id;
    public float metric_goal_value;

    [HideInInspector]
    public string achievement_id;

    public int reward_cash;
    public int reward_gold;
    public int reward_exp;

    public void load_metadata()
    {
        achievement_id = name;
    }
}
