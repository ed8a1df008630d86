/*
 * Serializable record for one flag option: its index, name, type and texture, its unlock and free
 * flags, and its gold value.
 */
using UnityEngine;

[System.Serializable]
public class material_flag
{
    public int index;
    public string name;
    public flag_type type;
    public Texture texture;
    public bool unlocked;
    public bool free;
    public int gold_value;
}
