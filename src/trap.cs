/*
 * Stores a placed trap's gear and fish ids, its drop time and four projected tier times.
 */
using UnityEngine;
using System;

public class trap : MonoBehaviour
{
    public string gear_id;
    public string fish_id;

    public DateTime drop_time;
    public DateTime projected_tier_1_time;
    public DateTime projected_tier_2_time;
    public DateTime projected_tier_3_time;
    public DateTime projected_tier_4_time;
}
