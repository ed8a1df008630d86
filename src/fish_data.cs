/*
 * A serializable record of one species held in stock, with a total count and separate gutted and
 * frozen counts, which the constructor leaves at zero.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fish_data
{
    public metadata metadata;
    public int quantity;
    public int quantity_gutted;
    public int quantity_frozen;

    public fish_data(metadata data, int amount)
    {
        metadata = data;
        quantity = amount;
    }
}
