/*
 * Runs one fishing rig: its two arms, the shared rope controllers they hook to, the lines that
 * support those ropes, and its lights. load turns the rig on and resets the primary or secondary
 * pair of rope controllers from GameManager. It hooks those controllers to the arms, copies rope
 * distances from the gear's current tier and colors the arms by rig_type. load_prop then looks up
 * a prop prefab by type and gives it to the arms' controllers. While rope_active is set, Update
 * moves the support line vertices to follow their point transforms each frame. The point counts
 * are cached in load, so load must run before turn_on_rope and Update use them.
 */
using UnityEngine;
using VLB;
public class rig : MonoBehaviour 
{

	// fishing rig definition

	public bool primary;
	public rig_type type;
	public MeshRenderer[] color;

	// pick one of these
	public LineRenderer optional_line;

	/// <summary>
	/// Cached count of the left line points; it stays zero until load runs, and a zero here makes
	/// turn_on_rope hide both support lines.
	/// </summary>
	private int left_line_point_size;
	public Transform[] left_line_points;	// line rope points to support arm

	private int right_line_point_size;
	public Transform[] right_line_points;	// line rope points to support arm

	private int optional_line_point_size;
	public Transform[] optional_line_points;// line rope points to attachment point

	// visual stuff
	public VolumetricLightBeam[] lights;
	public LensFlare[] lens_flare;

	public rig_arm arm_left;
	public rig_arm arm_right;

	public bool rope_active;

	public void Reset()
	{
		if (arm_left != null) 
		{
			arm_left.Reset ();
		}

		if (arm_right != null) 
		{
			arm_right.Reset ();
		}
	}

	/// <summary>
	/// Unlike Reset, raise and lower do not check for missing arms, so they need both arm_left and
	/// arm_right to be assigned.
	/// </summary>
	public void raise()
	{
		arm_left.raise ();
		arm_right.raise ();
	}

	public void lower()
	{
		arm_left.lower ();
		arm_right.lower ();
	}

	public void turn_off()
	{
		gameObject.SetActive (false);

		// A set arm_left is taken to mean both arms exist; the same single check is used in load,
		// turn_on_rope, turn_off_rope and unload_prop.
		if (arm_left != null) 
		{
			arm_left.gameObject.SetActive (false);
			arm_right.gameObject.SetActive (false);
		}
	}

	public void load(gear_data data)
	{
		// All three point arrays must be assigned, even if empty, or reading Length throws.
		left_line_point_size = left_line_points.Length;
		right_line_point_size = right_line_points.Length;
		optional_line_point_size = optional_line_points.Length;

		gameObject.SetActive (true);

		if (arm_left != null) 
		{
			arm_left.gameObject.SetActive (true);
			arm_right.gameObject.SetActive (true);

			if (primary) 
			{
				// The shared controllers are reset before being attached, so nothing left over
				// from a rig loaded earlier carries over.
				GameManager.instance.rope_rig_primary_left.Reset ();
				GameManager.instance.rope_rig_primary_right.Reset ();

				arm_left.attach (GameManager.instance.rope_rig_primary_left);
				arm_right.attach (GameManager.instance.rope_rig_primary_right);
			}
			else
			{
				GameManager.instance.rope_rig_secondary_left.Reset ();
				GameManager.instance.rope_rig_secondary_right.Reset ();

				arm_left.attach (GameManager.instance.rope_rig_secondary_left);
				arm_right.attach (GameManager.instance.rope_rig_secondary_right);
			}

			// get the rope distances from the gear
			arm_right.obi_controller.min_dist = arm_left.obi_controller.min_dist = data.metadata_gear.tier_list [data.tier_index].flag_float;
			arm_right.obi_controller.max_dist = arm_left.obi_controller.max_dist = data.metadata_gear.tier_list [data.tier_index].flag_int;

		}
		else
		{
			// A rig with no arms has nothing to hook the ropes to, so the rope controllers of its
			// slot (primary or secondary) are hidden instead.
			if (primary) 
			{
				GameManager.instance.rope_rig_primary_left.gameObject.SetActive (false);
				GameManager.instance.rope_rig_primary_right.gameObject.SetActive (false);
			}
			else
			{
				GameManager.instance.rope_rig_secondary_left.gameObject.SetActive (false);
				GameManager.instance.rope_rig_secondary_right.gameObject.SetActive (false);
			}
		}

		// change the arms to be the appropriate color for the construction
		switch (type) 
		{
		// dredge, net and paravene color the arms with their HUD material, micro_drag only
		// switches the arms on, and long_line hides the primary controllers whatever the primary
		// flag is; other types change nothing here.
		case rig_type.dredge:

			arm_left.set_color (ui_hud.instance.material_dredge);
			arm_right.set_color (ui_hud.instance.material_dredge);

			break;

		case rig_type.net:

			arm_left.set_color (ui_hud.instance.material_net);
			arm_right.set_color (ui_hud.instance.material_net);

			break;

		case rig_type.paravene:

			arm_left.set_color (ui_hud.instance.material_paravene);
			arm_right.set_color (ui_hud.instance.material_paravene);

			break;

		case rig_type.micro_drag:
			
			arm_left.gameObject.SetActive (true);
			arm_right.gameObject.SetActive (true);

			break;

		case rig_type.long_line:

			// shut off the da-vits
			GameManager.instance.rope_rig_primary_left.gameObject.SetActive (false);
			GameManager.instance.rope_rig_primary_right.gameObject.SetActive (false);

			break;
		}
	}

	public void turn_on_rope()
	{
		// The flag is set before the arm check so that Update still redraws the optional line on
		// rigs without arms.
		rope_active = true;

		if (arm_left == null)
			return;
		
		arm_left.turn_on_rope ();
		arm_right.turn_on_rope ();

		// Only the left count is checked, and a zero hides the support lines on both arms.
		if (left_line_point_size == 0 && arm_left.line_support != null) 
		{
			arm_left.line_support.gameObject.SetActive (false);
			arm_right.line_support.gameObject.SetActive (false);
		}
	}

	public void turn_off_rope()
	{
		rope_active = false;

		if (arm_left == null)
			return;

		arm_left.turn_off_rope ();
		arm_right.turn_off_rope ();
	}

	public void load_prop(gear_data data)
	{
		gear_stat_profile level = data.metadata_gear.tier_list [data.tier_index];

		// create our props with them
		prop prefab_prop = null;

		switch (type) 
		{
		case rig_type.dredge:

			DataManager.instance.prop_dictionary.TryGetValue ("dredge", out prefab_prop);

			break;

		case rig_type.net:

			DataManager.instance.prop_dictionary.TryGetValue ("net", out prefab_prop);

			break;

		case rig_type.paravene:

			DataManager.instance.prop_dictionary.TryGetValue ("paravene", out prefab_prop);

			break;

		case rig_type.long_line:

			break;

		// A micro_drag rig takes its prop from the gear's own type; gear that is neither dredge
		// nor net leaves prefab_prop null.
		case rig_type.micro_drag:

			if (data.metadata_gear.type == gear_type.dredge)
			{
				DataManager.instance.prop_dictionary.TryGetValue ("dredge", out prefab_prop);
			}
			else if (data.metadata_gear.type == gear_type.net)
			{
				DataManager.instance.prop_dictionary.TryGetValue ("net", out prefab_prop);
			}

			break;
		}

		// TryGetValue leaves prefab_prop null when the key is missing, and long_line never looks
		// one up, so then no prop is loaded. Otherwise the left arm gets the prop and the right
		// arm gets its secondary, both tinted with the tier color and scaled by prop_scale.
		if (prefab_prop != null)
		{
			prefab_prop.set_color (level.prop_color);
			prefab_prop.secondary.set_color (level.prop_color);

			arm_left.obi_controller.load(prefab_prop, level.prop_scale);
			arm_right.obi_controller.load(prefab_prop.secondary, level.prop_scale);
		}
	}

	public void unload_prop()
	{
		// there are prop loaded, unload them
		if (arm_left != null && arm_left.obi_controller.prop != null) 
		{
			arm_left.obi_controller.prop.unload ();
			arm_right.obi_controller.prop.unload ();
		}
	}

	public void Update()
	{
		// DONT DO A THING IF YOU ARE NOT ACTIVE
		if (rope_active == false)
			return;

		switch (type) 
		{
		case rig_type.dredge:
		case rig_type.net:
		case rig_type.paravene:

			// Each support line takes one vertex per point and then the arm's support_point as the
			// last one, so its LineRenderer needs size + 1 positions: with 3 points, vertices 0 to
			// 2 follow the points and vertex 3 follows support_point. The right side runs only
			// when the left count is above zero.
			if (left_line_point_size > 0)
			{
				// move the supporting line accordingly
				for (int i = 0; i < left_line_point_size; i++)
				{
					arm_left.line_support.SetPosition (i, left_line_points [i].position);
				}

				arm_left.line_support.SetPosition (left_line_point_size, arm_left.support_point.position);

				for (int i = 0; i < right_line_point_size; i++)
				{
					arm_right.line_support.SetPosition (i, right_line_points [i].position);
				}

				arm_right.line_support.SetPosition (right_line_point_size, arm_right.support_point.position);
			}

			break;

		case rig_type.long_line:

			break;

		case rig_type.davit:
		case rig_type.super_davit:

			// On davit rigs only the optional line is redrawn, and only its point positions are
			// set.
			if (optional_line_point_size > 0)
			{
				// move the supporting line accordingly
				for (int i = 0; i < optional_line_point_size; i++)
				{
					optional_line.SetPosition (i, optional_line_points [i].position);
				}
			}

			break;
		}
	}

	public void toggle_lights()
	{
		// The first lens flare decides the direction for all lights; lens_flare is indexed by
		// lights.Length, so it needs at least as many entries as lights.
		if (lens_flare [0].enabled) 
		{
			// turn off
			for (int i = 0; i < lights.Length; i++) 
			{
				lights [i].enabled = false;
				lens_flare [i].enabled = false;
			}
		}
		else
		{
			for (int i = 0; i < lights.Length; i++) 
			{
				lights [i].enabled = true;
				lens_flare [i].enabled = true;
				lights [i].alphaInside = lights [i].alphaOutside = 0.1618f;
			}
		}
	}

	public void force_lights_on()
	{
		for (int i = 0; i < lights.Length; i++) 
		{
			// if the lights are set to 'all the time', only enable it
			if (GameManager.instance.light_settings_index == 1) {
				lights [i].enabled = true;
				lights [i].alphaInside = lights [i].alphaOutside = 0.1618f;
			} else {
				lights [i].enabled = false;
			}

			// always keep the lens flare going
			lens_flare [i].enabled = true;
		}
	}

	public void force_lights_off()
	{
		for (int i = 0; i < lights.Length; i++) 
		{
			lights [i].enabled = false;
			lens_flare [i].enabled = false;
		}
	}
}
