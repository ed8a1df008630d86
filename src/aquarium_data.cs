/*
 * Serializable record for one fish entry: its id, date, three flags, weight and length, and the
 * ids of the gear used. The constructor starts every string empty, every number at zero and every
 * flag false.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;



[Serializable]
public class aquarium_data
{
    public string fish_id, date;
    public bool discovered, trophy, legend;
    public float weight, length;

    public string reel_id, rod_id, lure_id, line_id;

    public aquarium_data()
    {
        date = fish_id = reel_id = rod_id = lure_id = line_id = string.Empty;
        weight = length = 0;
        discovered = trophy = legend = false;
    }
}
