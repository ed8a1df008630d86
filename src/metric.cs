/*
 * Holds a named float value and its linked achievements, and asks CareerManager to unlock each
 * linked achievement not yet marked unlocked once the value reaches that achievement's goal.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class metric
{
   public string id;
   public float value;

    /// <summary>
    /// Stays null until the first add_achievement call creates it.
    /// </summary>
    public List<metadata_achievement> linked_achievements;
    public metric(string str)
    {
        id = str;

    }


    public void add_achievement(metadata_achievement data)
    {
        if (linked_achievements == null)
        {
            linked_achievements = new List<metadata_achievement>();

        }
        linked_achievements.Add(data);
    }

    public void check_achievements()
    {
        if (linked_achievements == null)
        {
            return;
        }

        for (int i = 0; i< linked_achievements.Count; i++)
        {
            // Only achievements whose dictionary entry is false are checked.
            if (!CareerManager.instance.achievement_dictionary[linked_achievements[i].achievement_id])
           
            {
                // The goal is inclusive: a value of 10 meets a goal of 10.
                if (value >= linked_achievements[i].metric_goal_value)
                {
                    CareerManager.instance.unlock_achievement(linked_achievements[i]);
                }
               

            }
           
        }

    }


}
