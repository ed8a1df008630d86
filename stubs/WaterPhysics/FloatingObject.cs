// Stands in for the water-physics asset's FloatingObject: knows its water and density and whether it touches the water,
// floats a body on its own object (the engine stand-in moves no bodies); also holds the game's boat.
using System;
using System.Linq;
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
    /// while out of the water. A body heavier than fluidDensity times its collider's box sinks, slowed by the water it displaces
    /// and by waterDrag; any other is held at the surface, its pivot lifted back up to it from below. A falling body stops on
    /// a solid collider of the default layer with no body of its own, such as the seabed.</summary>
    private void FixedUpdate()
    {
        if (water == null) return;
        Collider col = GetComponent<Collider>();
        bool solid = col != null && col.enabled;
        float bottom = solid ? col.bounds.min.y : transform.position.y;
        isTouchingWater = water.activeInHierarchy && bottom <= water.transform.position.y;

        Rigidbody body = GetComponent<Rigidbody>();
        if (body == null || body.isKinematic) return;
        float dt = Time.fixedDeltaTime;
        Vector3 v = body.velocity;
        float depth = water.transform.position.y - transform.position.y;
        float displaced = solid ? fluidDensity * col.bounds.size.x * col.bounds.size.y * col.bounds.size.z : float.PositiveInfinity;
        bool sinks = body.mass > displaced;
        if (body.useGravity && !isTouchingWater) v += Physics.gravity * dt;
        else if (body.useGravity && sinks) v += Physics.gravity * (1f - displaced / body.mass) * dt;
        if (isTouchingWater && !sinks && depth > 0f) v.y -= Physics.gravity.y * Mathf.Min(depth, 1f) * dt;
        v /= 1f + (isTouchingWater ? waterDrag : body.drag) * dt;
        if (isTouchingWater && !sinks && v.y < 0f) v.y = 0f;
        float rise = v.y * dt;
        if (isTouchingWater && !sinks && depth > 0f && rise > depth) { rise = depth; v.y = 0f; }
        foreach (RaycastHit hit in rise < 0f ? Physics.RaycastAll(new Vector3(transform.position.x, bottom + 0.01f, transform.position.z), Vector3.down, 0.01f - rise, 1).OrderBy(h => h.distance).ToArray() : new RaycastHit[0])
            if (!hit.collider.isTrigger && hit.collider.attachedRigidbody == null && hit.collider != col)
            {
                rise = hit.point.y - bottom;
                v.y = 0f;
                break;
            }
        body.velocity = v;
        transform.position += new Vector3(v.x * dt, rise, v.z * dt);
    }
}
