/*
 * Models a fishing area whose mesh bounds set its fish stock and hotspot layout. load_metadata
 * caches the mesh, hides the renderer, derives amount_total and hotspot_size from the bounds'
 * footprint, and places three pooled hotspots. The other methods move current_amount between
 * empty, full and a surge of three times full, and each one ends by choosing a material in
 * update_zone_color. extract_fish takes catches out of current_amount, and
 * calculate_hotspot_proximity scores a position against the hotspots. hotspot only links back to
 * its zone.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;
using System.Linq;

public class hotspot : MonoBehaviour { public zone zone; }

public class zone : MonoBehaviour
{
    public metadata metadata;
    public int current_amount;
    public int amount_total;
    public int hotspot_count;
    public float hotspot_size;
    public bool depleted;
    public MeshRenderer mesh_renderer;
    private MeshFilter mesh_filter;
    private Vector3 []vertices;
    public Vector3 center;
    public List<hotspot> hot_spots;

    public void load_metadata()
    {
        mesh_renderer = GetComponent<MeshRenderer>();
        mesh_filter = GetComponent<MeshFilter>();
        vertices = mesh_filter.mesh.vertices;
        center = mesh_renderer.bounds.center;
        mesh_renderer.enabled = false;

        Vector3 extents = mesh_renderer.bounds.extents;
        // Extents of 50 by 50 give an area of 10000 and a square root of 100, so hotspot_size is
        // 16.18. With an abundance of 2, amount_total is 200.
        float area = extents.x * 2 * extents.z * 2;

        hotspot_count = 3;
        hotspot_size = Mathf.Sqrt(area) * 0.1618f;

        amount_total = (int)(Mathf.Sqrt(area) * metadata.abundance);
        current_amount = amount_total;

        if(hot_spots == null){ hot_spots = new List<hotspot>(); }

        // Earlier hotspots are deactivated before the list is cleared, so reloading replaces them.
        for(int j = 0; j < hot_spots.Count; j++){ hot_spots[j].gameObject.SetActive(false); }
        hot_spots.Clear();

        hotspot new_hotspot = null;

        Vector3 hotspot_position = Vector3.zero;

        for (int i = 0; i < hotspot_count; i++)
        {
            new_hotspot = ObjectManager.instance.fish_point.GetPooledObject().GetComponent<hotspot>();
            new_hotspot.transform.SetParent(transform);
            new_hotspot.zone = this;
            // Each position is the bounds center plus a random mesh vertex scaled by a random 0–1
            // factor, with the height then set to 20.
            hotspot_position = center + vertices[UnityEngine.Random.Range(0, vertices.Length - 1)] * UnityEngine.Random.Range(0f, 1f);
            hotspot_position.y = 20;
            new_hotspot.transform.position = hotspot_position;
            new_hotspot.transform.localScale = Vector3.one * hotspot_size * 2;
            hot_spots.Add(new_hotspot);
        }
    }

    public void reset_counters(int restore_count)
    {
        if (current_amount < amount_total)
        {
            // For example, a total of 200, a recovery_rate of 0.1 and a restore_count of 2 add 40.
            // The result is capped at the total, and depleted is cleared only once the zone is
            // full. A surged amount above the total is left alone.
            current_amount += (int)(amount_total * metadata.recovery_rate * (restore_count));

            if (current_amount >= amount_total)
            {
                current_amount = amount_total;

                if (depleted)
                {
                    depleted = false;
                }
            }
        }

        update_zone_color();
    }

    public void reset_population()
    {
        current_amount = amount_total;
        depleted = false;

        update_zone_color();
    }

    public void surge()
    {
        current_amount = 3 * amount_total;
        depleted = false;

        update_zone_color();
    }

    public void deplete()
    {
        current_amount = 0;
        depleted = true;

        update_zone_color();
    }

    public void update_zone_color()
    {
        if (depleted)
        {
            mesh_renderer.enabled = false;
        }

        // The order matters. With a total of 200, 201 is surge, 65 is low, 66 is healthy and
        // exactly 200 is full.
        if(current_amount > amount_total){ //surging
            mesh_renderer.sharedMaterial = ui_hud.instance.material_zone_surge;
        }
        else if(current_amount < (0.33f * amount_total)){ //depleted / low
            mesh_renderer.sharedMaterial = ui_hud.instance.material_zone_low;
        }
        else if(current_amount == amount_total){ //full
            mesh_renderer.sharedMaterial = ui_hud.instance.material_zone_full;
        }
        else{ //healthy
            mesh_renderer.sharedMaterial = ui_hud.instance.material_zone_healthy;
        }
    }

    public int extract_fish(int payout)
    {
        // A payout larger than the stock returns 0 and empties the zone. For example, 5 left with
        // a payout of 8 returns 0 and marks the zone depleted.
        if(current_amount - payout < 0){
            payout = 0;
            current_amount = 0;
            depleted = true;
        }
        else{
            current_amount -= payout;
        }
        update_zone_color();

        return payout;
    }

    public float calculate_hotspot_proximity(Vector3 position)
    {
        float proximity = 0;
        int count = hot_spots.Count;
        float distance = 0;
        for(int i = 0; i < count; i++)
        {
            distance = Vector3.Distance(position, hot_spots[i].transform.position);
            // Each hotspot adds 1 at its center, falling linearly to 0 at hotspot_size. A size of
            // 16.18 at distance 8.09 adds 0.5. The sum is capped at 1, and it is 0 when there are
            // no hotspots.
            proximity += Mathf.Max((hotspot_size - distance) / hotspot_size, 0);
        }
        return Mathf.Min(1, proximity);
    }
}
