/*
 * A serializable entry for one material option, holding a plain and a decal-capable material plus
 * price and colour flags.
 */
using System;
using UnityEngine;


[System.Serializable]
public class material_selection
{
    public int index;
    public string name;
    public Material material_basic;
    public Material material_decal;
    public bool custom_colors;
    public bool free;
    public int gold_value;
}
