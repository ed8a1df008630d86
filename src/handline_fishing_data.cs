/*
 * Holds one fish's tuning values (size class, dimensions, chances and experience reward) as public
 * fields with no behaviour.
 */
using UnityEngine;


[System.Serializable]
public class handline_fishing_data {
    public fish_size category;
    public metadata metadata;
    public float size,weight,scale;
    public float agro;
    public float hook_chance;
    public float legendary_chance;
    public float trophy_chance;
    public float large_chance;
    public int exp_reward;
    public fish_distribution_type distribution_type;
}
