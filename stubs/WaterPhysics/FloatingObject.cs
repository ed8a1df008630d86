// Stands in for the water-physics asset's FloatingObject: knows its water and density and whether it touches the water; also holds the game's boat.
using System;
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
    /// <summary>The water object; its transform's height is the surface.</summary>
    public GameObject water;
    public float fluidDensity = 1000f;
    /// <summary>The game's boat this object floats (set by the game).</summary>
    public boat boat;
    /// <summary>The one touching-water flag; IsTouchingWater reads and writes the same value.</summary>
    public bool isTouchingWater;

    public bool IsTouchingWater { get { return isTouchingWater; } set { isTouchingWater = value; } }

    /// <summary>Each fixed step: touching when the lowest point (collider bottom, else the pivot) is at or below the surface of active water.</summary>
    private void FixedUpdate()
    {
        if (water == null) return;
        Collider col = GetComponent<Collider>();
        float bottom = col != null && col.enabled ? col.bounds.min.y : transform.position.y;
        isTouchingWater = water.activeInHierarchy && bottom <= water.transform.position.y;
    }
}
