/*
 * Keeps one shared set of cockpit props (compass, wheels, throttle, radar, antennas and flag
 * staff) and moves them onto the attach points of whichever boat is loaded. load parents each prop
 * the boat has a slot for with a zeroed local transform and hides the props it has no slot for.
 * unload parents them all back to this object and hides them, so they outlive any one boat.
 * load_iks points the player's hands at the visible wheel and throttle, so it must run after load.
 * Each frame Update moves the wheels and throttle to match the rudder and the HUD slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;

public class rig_boat_controls : MonoBehaviour
{
	public GameObject compass;
	public Transform compass_dial;

	public GameObject steering_wheel_base;
	public GameObject steering_wheel_base_ik_left;

	public GameObject steering_wheel_base_large;
	public GameObject steering_wheel_base_large_ik_left;
    
	public GameObject throttle;
	public GameObject throttle_ik_right;
	public Animator anim_throttle;
	public int throttle_id;
	public Animator anim_clutch;
	public Animator anim_steering_wheel_base;
	public int steering_id;
	public Animator anim_steering_wheel_base_large;
	
	public boat loaded_boat;
	public float gas;

	public GameObject radar;

	public Springy antenna_left;
	public Springy antenna_right;
	public Springy flag_staff;
	public Transform flag_pivot;

	public void Awake()
	{
		// Hashed once so the per-frame SetFloat calls skip the string lookup.
		throttle_id = Animator.StringToHash ("throttle");
		steering_id = Animator.StringToHash ("steering");
	}

	public void unload()
	{
		// Everything is moved back under this object before being hidden, so nothing stays
		// parented to a boat that may be removed.
		compass.transform.SetParent (transform);
		steering_wheel_base.transform.SetParent (transform);
		steering_wheel_base_large.transform.SetParent (transform);
		throttle.transform.SetParent (transform);
		radar.transform.SetParent (transform);
		antenna_left.transform.SetParent (transform);
		antenna_right.transform.SetParent (transform);
		flag_staff.transform.SetParent (transform);

		compass.SetActive (false);

		steering_wheel_base.SetActive (false);
		steering_wheel_base_large.SetActive (false);
		throttle.SetActive (false);
		radar.SetActive (false);
		antenna_left.gameObject.SetActive (false);
		antenna_right.gameObject.SetActive (false);
		flag_staff.gameObject.SetActive (false);
	}

	public void load(boat boat)
	{
		loaded_boat = boat;

		if (boat.compass != null) 
		{
			compass.SetActive (true);
			compass.transform.SetParent (boat.compass);
			compass.transform.localPosition = Vector3.zero;
			compass.transform.localEulerAngles = Vector3.zero;
			compass.transform.localScale = Vector3.one;
		}
		else
		{
			compass.SetActive(false);
		}

		if (boat.steering_wheel != null) 
		{
			steering_wheel_base.SetActive (true);
			steering_wheel_base.transform.SetParent (boat.steering_wheel);
			steering_wheel_base.transform.localPosition = Vector3.zero;
			steering_wheel_base.transform.localEulerAngles = Vector3.zero;
			steering_wheel_base.transform.localScale = Vector3.one;
		}
		else
		{
			steering_wheel_base.SetActive(false);
		}

			if (boat.steering_wheel_large != null) 
			{
				steering_wheel_base_large.SetActive (true);
				steering_wheel_base_large.transform.SetParent (boat.steering_wheel_large);
				steering_wheel_base_large.transform.localPosition = Vector3.zero;
				steering_wheel_base_large.transform.localEulerAngles = Vector3.zero;
				steering_wheel_base_large.transform.localScale = Vector3.one;
			}
			else
			{
				steering_wheel_base_large.SetActive(false);
			}

		if (boat.throttle != null) 
		{
			throttle.SetActive (true);
			throttle.transform.SetParent (boat.throttle);
			throttle.transform.localPosition = Vector3.zero;
			throttle.transform.localEulerAngles = Vector3.zero;
			throttle.transform.localScale = Vector3.one;
		}
		else
		{
			throttle.SetActive(false);
		}

		if (boat.gear_holder != null) 
		{
            // The radar is shown only when GPS gear is fitted, but both antennas are shown
            // whenever the boat has a gear holder.
            if (boat.gear_equipped(gear_type.gps))
            {
                radar.SetActive(true);
                radar.transform.SetParent(boat.gear_holder.radar_spawnpoint.transform);
                radar.transform.localPosition = Vector3.zero;
                radar.transform.localEulerAngles = Vector3.zero;
                radar.transform.localScale = Vector3.one;
            }

			antenna_left.gameObject.SetActive (true);
			antenna_left.transform.SetParent (boat.gear_holder.antenna_spawnpoint_left.transform);
			antenna_left.transform.localPosition = Vector3.zero;
			antenna_left.transform.localEulerAngles = Vector3.zero;
			antenna_left.transform.localScale = Vector3.one;

			// Moving the spring object onto its target after the parent moves keeps the antenna
			// from springing over from its old place.
			antenna_left.springObj.position = antenna_left.springTarget.position;

			antenna_right.gameObject.SetActive (true);
			antenna_right.transform.SetParent (boat.gear_holder.antenna_spawnpoint_right.transform);
			antenna_right.transform.localPosition = Vector3.zero;
			antenna_right.transform.localEulerAngles = Vector3.zero;
			antenna_right.transform.localScale = Vector3.one;

			antenna_right.springObj.position = antenna_right.springTarget.position;
		}

		// With a flag staff the flag hangs from this object's flag_pivot on that staff; without
		// one it hangs from the boat's own flag_pivot.
		if (boat.flag_staff != null) 
		{
			flag_staff.gameObject.SetActive (true);
			flag_staff.transform.SetParent (boat.flag_staff.transform);
			flag_staff.transform.localPosition = Vector3.zero;
			flag_staff.transform.localEulerAngles = Vector3.zero;
			flag_staff.transform.localScale = Vector3.one;

			flag_staff.springObj.position = flag_staff.springTarget.position;

			// send it to the flag manager
			GameManager.instance.flag.load(flag_pivot.transform, boat.material_flag);
		}
		else
		{
			GameManager.instance.flag.load(boat.flag_pivot.transform, boat.material_flag);
		}

		reset_physics ();
	}

	public void load_iks()
	{
		avatar player = GameManager.instance.player_avatar;

		if (steering_wheel_base.activeSelf == true) 
		{
			player.ik.solver.leftHandEffector.target = steering_wheel_base_ik_left.transform;
			player.ik.solver.leftHandEffector.positionWeight = 1f;
			player.ik.solver.leftHandEffector.rotationWeight = 0f;
		}

		// Checked after the standard wheel, so if both are visible the large wheel ends up holding
		// the left hand.
		if (steering_wheel_base_large.activeSelf == true) 
		{
			player.ik.solver.leftHandEffector.target = steering_wheel_base_large_ik_left.transform;
			player.ik.solver.leftHandEffector.positionWeight = 1f;
			player.ik.solver.leftHandEffector.rotationWeight = 0f;
		}

		if (throttle.activeSelf == true) 
		{
			player.ik.solver.rightHandEffector.target = throttle_ik_right.transform;
			player.ik.solver.rightHandEffector.positionWeight = 1f;
			player.ik.solver.rightHandEffector.rotationWeight = 0f;
		}
	}

	public void reset_physics()
	{
		StartCoroutine (reset_physics_routine ());
	}

	public IEnumerator reset_physics_routine()
	{
		// Waits 0.25 s of real time, which is not affected by Time.timeScale, before the springs
		// and the davit rig are reset.
		yield return new WaitForSecondsRealtime (0.25f);

		// Reads GameManager's current boat after the wait, not loaded_boat.
		if (GameManager.instance.current_boat != null)
		{
			if (GameManager.instance.current_boat.gear_holder != null)
			{
				antenna_left.Reset ();
				antenna_right.Reset ();
			}

			if (GameManager.instance.current_boat.flag_staff != null)
			{
				flag_staff.Reset ();
			}

			if (GameManager.instance.current_boat.davit_rig != null)
			{
				GameManager.instance.current_boat.davit_rig.Reset ();
			}
		}
	}

	public void Update()
	{
		if (ui_hud.instance.boat_controls.gameObject.activeSelf == true) 
		{
			// compass always pointing north
			if (compass.activeSelf == true) 
			{
				compass_dial.eulerAngles = Vector3.zero;
			}

			if (steering_wheel_base.activeSelf == true) 
			{
				// Both wheels follow only the first rudder's AnglePercent.
				anim_steering_wheel_base.SetFloat (steering_id, loaded_boat.controller.rudders [0].AnglePercent);
			}

			if (steering_wheel_base_large.activeSelf == true) 
			{
				anim_steering_wheel_base_large.SetFloat (steering_id, loaded_boat.controller.rudders [0].AnglePercent);
			}

			if (throttle.activeSelf == true) 
			{
				gas = ui_hud.instance.boat_controls.slider.value;

				// check for neutral first
				if (gas <= 0.1f && gas >= -0.1f)
				{
					anim_throttle.SetFloat (throttle_id, gas);
					anim_clutch.CrossFade ("neutral", 0.24f);
				}
				else if (gas < 0f)
				{
					anim_throttle.SetFloat (throttle_id, -gas);
					anim_clutch.CrossFade ("reverse", 0.24f);
				}
				else if (gas > 0f)
				{
					anim_throttle.SetFloat (throttle_id, gas);
					anim_clutch.CrossFade ("forward", 0.24f);
				}
			}
		}
	}
}
