// Stands in for the water-physics asset's FloatingObject: knows its water and density and whether it touches the water,
// floats a body on its own object (the engine stand-in moves no bodies); also holds the game's boat.
using System;
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
    /// <summary>The water object; its transform's height is the surface.</summary>
    public GameObject water;
    public float fluidDensity = 1000f;
    /// <summary>The drag on the body while it touches the water (its own drag applies in the air).</summary>
    public float waterDrag = 1f;
    /// <summary>The game's boat this object floats (set by the game).</summary>
    public boat boat;
    /// <summary>The one touching-water flag; IsTouchingWater reads and writes the same value.</summary>
    public bool isTouchingWater;

    public bool IsTouchingWater { get { return isTouchingWater; } set { isTouchingWater = value; } }

    /// <summary>Each fixed step: touching when the lowest point (collider bottom, else the pivot) is at or below the surface of active water.
    /// A body on this object that is not kinematic then moves by its velocity: gravity pulls it down and its drag slows it
    /// while out of the water; the water holds it at the surface, lifts its pivot back up to the surface from below and slows it by waterDrag.</summary>
    private void FixedUpdate()
    {
        if (water == null) return;
        Collider col = GetComponent<Collider>();
        float bottom = col != null && col.enabled ? col.bounds.min.y : transform.position.y;
        isTouchingWater = water.activeInHierarchy && bottom <= water.transform.position.y;

        Rigidbody body = GetComponent<Rigidbody>();
        if (body == null || body.isKinematic) return;
        float dt = Time.fixedDeltaTime;
        Vector3 v = body.velocity;
        float depth = water.transform.position.y - transform.position.y;
        if (body.useGravity && !isTouchingWater) v += Physics.gravity * dt;
        if (isTouchingWater && depth > 0f) v.y -= Physics.gravity.y * Mathf.Min(depth, 1f) * dt;
        v /= 1f + (isTouchingWater ? waterDrag : body.drag) * dt;
        if (isTouchingWater && v.y < 0f) v.y = 0f;
        if (isTouchingWater && v.y * dt > depth) v.y = Mathf.Max(depth, 0f) / dt;
        body.velocity = v;
        transform.position += v * dt;
    }
}
