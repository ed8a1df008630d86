/*
 * Holds the boat's spawn points for the radar and the two antennas, and switches its two
 * navigation lights between the on and off materials kept on ui_hud, enabling or disabling both
 * lens flares to match.
 */
using UnityEngine;
using System.Collections.Generic;
public class gear_holder : MonoBehaviour {

	public List<MeshRenderer> renderers;

	public Transform radar_spawnpoint;

	public Transform antenna_spawnpoint_left;
	public Transform antenna_spawnpoint_right;

	public MeshRenderer light_left;
	public LensFlare flare_left;
    public MeshRenderer light_right;
    public LensFlare flare_right;

    public void toggle_lights()
    {
        // Only the left flare's state picks the direction, so a left and right pair that differ
        // are both set to the opposite of the left.
        if (flare_left.enabled)
        {
            turn_off_lights();
        }
        else
        {
            turn_on_lights();
        }
    }

    public void turn_on_lights()
    {
        Material mat = ui_hud.instance.material_light_on;

        light_right.material = mat;
        light_left.material = mat;

        flare_left.enabled = true;
        flare_right.enabled = true;
    }

    public void turn_off_lights()
    {
        Material mat = ui_hud.instance.material_light_off;

        light_right.material = mat;
        light_left.material = mat;

        flare_left.enabled = false;
        flare_right.enabled = false;
    }
}
