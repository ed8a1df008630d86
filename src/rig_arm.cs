/*
 * One arm of a rig: it plays the raise and lower animations, draws its rope lines, and forwards
 * lowering to the rope controller it was attached to. Arms marked barebones skip animation and
 * line drawing: raise calls gear_raised straight away and lower calls the controller directly.
 * Otherwise primary arms play "raise"/"lower" and secondary arms play "raise_full"/"lower_full".
 * gear_raised restores the HUD controls for the matching slot.
 */
using UnityEngine;
public class rig_arm : MonoBehaviour 
{
	// fishing rig definition

	public bool primary;
	public bool barebones;//just for ropes

	public LineRenderer line;
	public LineRenderer line_support;
	public Transform support_point;
	public Transform rope_attach_point;
	public obi_controller obi_controller;
	public Animator anim;
	private int total_lines;
	public Transform[] line_pts;
	public MeshRenderer[] color;

	// animation stuff
	public AnimatorStateInfo anim_state;
	public float anim_normalized_time;
	public bool reset_animation;
	public bool rope_active;

	public void OnEnable()
	{
		// Once Reset has set reset_animation, each later enable sends the animator back to idle.
		if (barebones == false && reset_animation == true) 
		{
			anim.Play ("idle");
		}
	}

	public void Reset()
	{
		// A primary arm hides the retrieve button, re-enables the tools and resets the boat's rig
		// pin; a secondary arm re-enables the paravene button and unchecks it.
		if (primary)
		{
			ui_hud.instance.boat_controls.retrieve.SetActive (false);
			ui_hud.instance.boat_controls.enable_tools ();
			GameManager.instance.current_boat.reset_rig_pin ();
		}
		else
		{
			ui_hud.instance.boat_controls.enable_paravene ();
			ui_hud.instance.boat_controls.button_paravene.isOn = false;
		}

		reset_animation = true;
	}

	public void turn_on_rope()
	{
		if (barebones == false) 
		{
			line_support.gameObject.SetActive (true);
			line.gameObject.SetActive (true);
			rope_active = true;
		}
	}

	public void turn_off_rope()
	{
		if (barebones == false) 
		{
			line_support.gameObject.SetActive (false);
			line.gameObject.SetActive (false);
			rope_active = false;
		}
	}

	public void Awake()
	{
		if (barebones)
			return;
		else
		{
			// The line count is cached once here, so line must have at least line_pts.Length
			// positions for Update to set.
			total_lines = line_pts.Length;
			anim_state = anim.GetCurrentAnimatorStateInfo (0);
		}
	}

	private void Update()
	{
		if (barebones == false) 
		{
			if (rope_active == false)
				return;

			for (int i = 0; i < total_lines; i++) 
			{
				line.SetPosition (i, line_pts [i].position);
			}
		}
	}

	/// <summary>
	/// Turns the controller on, makes it follow this arm's attach point, moves it and its load
	/// point to their starting positions, and keeps it so that later lower and prop calls go to it.
	/// </summary>
	public void attach(obi_controller controller)
	{
		controller.gameObject.SetActive (true);
		controller.follow_target = rope_attach_point;
		controller.transform.position = rope_attach_point.position;
		controller.load_point.transform.position = controller.load_point_spawnpoint.position;

		obi_controller = controller;
	}

	public void gear_raised()
	{
		if (primary)
		{
			ui_hud.instance.boat_controls.enable_tools ();
			GameManager.instance.current_boat.flush_rig_pin ();
		}
		else
		{
			ui_hud.instance.overlay.fade ("PARAVENE RETRIEVED");
			ui_hud.instance.boat_controls.enable_paravene ();
		}
	}

	public void gear_lowered()
	{
		obi_controller.lower ();
	}

	public void raise()
	{
		if (barebones == true) 
		{
			gear_raised ();
			return;
		}
			
		if (primary) 
		{
			anim.Play ("raise");
		}
		else
		{
			anim.Play ("raise_full");
		}
	}

	public void lower()
	{
		if (barebones == true) 
		{
			obi_controller.lower ();
			return;
		}

		// play our animation
		if (primary) 
		{
			anim.Play ("lower");
		}
		else
		{
			anim.Play ("lower_full");
		}
	}

	public void set_color(Material mat)
	{
		for (int i = 0; i < color.Length; i++) 
		{
			color [i].sharedMaterial = mat;
		}
	}
}
