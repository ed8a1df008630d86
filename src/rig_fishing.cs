/*
 * Drives a boat-mounted fishing rig: it turns device tilt or an on-screen joystick into a pivot
 * rotation, launches a physics lure on cast, then each frame while reeling sums tug, reel, fish
 * and drag forces into the lure and rod. Those forces also produce line, rod and reel tension
 * ratios that wear down gear health in the current fishing profile and can end the catch through
 * capture_lure. open and switch_fishing_spot place the rig on a fishing spot. cast,
 * activate_reeling and capture_lure move the state between casting, reeling and back, and
 * reset_rope returns the lure to the rod tip. Update also redraws the cast line as a quadratic
 * Bezier through end_pt, sag_pt and lure_pt, and redraws the rod line through the reel and pole
 * guide points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean.Touch;
using Cinemachine;
using TMPro;

public class rig_fishing : MonoBehaviour
{
    [Header("Config")]
    public float base_force_min_reel;
    public float base_force_reel;
    public float base_force_side;

    public float base_force_tug;
    public float base_force_slack;
    public float base_drag_force;

    [Header("References")]
    public AudioSource audio_reel;
    public AudioSource audio_drag;
    public AudioSource audio_cast;

    public LineRenderer bezier_line;
    /// <summary>
    /// Step count of the Bezier curve: Update writes points at ratios 0, 1/n, 2/n and so on, so
    /// bezier_line needs room for up to n + 1 positions.
    /// </summary>
    public int bezier_vertex_count;

    public Animator tension_controller;
    public int cast_id;
    public int tension_id;

    /// <summary>
    /// Value the animator's tension float eases toward, at a per-second rate of tension_accel; both
    /// are rewritten each frame in Update.
    /// </summary>
    public float tension_target;
    public float tension_accel;

    public Transform end_pt;
    public Transform sag_pt;
    public Transform lure_pt;
    public Transform static_lure_pt;

    public Transform pivot;
    public GameObject fish_pivot;
    public Transform look_at;

    public Transform fishing_pole;
    public Transform fishing_pole_root;

    public bool fishing_line_enabled;
    public LineRenderer fishing_line;
    public List<Transform> fishing_line_pts;
    public Transform fishing_end_pt;

    public bool casting;
    public bool reeling;

    /// <summary>
    /// Smoothed input, relative to initialAcceleration in gyro mode; accelerometer_speed is its
    /// change per second, used to detect jerks of the device or joystick.
    /// </summary>
    public Vector3 currentAcceleration;
    public Vector3 initialAcceleration;
    public Vector3 accelerometer_speed;
    public Vector3 prev_acceleration;

    public float side_tilt;
    public float forward_tilt;

    public Transform lure_starting_position;
    public Transform lure_firing_direction;

    public FloatingObject floating_object_lure_active;
    public Rigidbody rb_lure_active;
    public FloatingObject floatingObject_lure_active;

    public GameObject lure_prop_active;

    public Rigidbody rb_lure_static;
    public GameObject lure_prop_static;

    public GameObject lure_trigger;

    public CinemachineVirtualCamera vcam_pov;
    public CinemachineVirtualCamera vcam_lure;

    public GameObject fish_results;
    public Animator fish_results_anim;

    public GameObject gaff_side_snap_point;
    public GameObject gaff_snap_point;
    public GameObject gripper_snap_point;

    public GameObject gaff_side_hook_point;
    public GameObject gaff_hook_point;
    public GameObject gripper_hook_point;

    public Rigidbody bend_rb;
    public BoxCollider bend_rb_collider;

    public Transform bend_rb_pole_6;
    public Transform bend_rb_pole_9;
    public Transform bend_rb_pole_12;

    public Transform normal_pole_6;
    public Transform normal_pole_9;
    public Transform normal_pole_12;

    [Header("Forces")]
    public Vector3 lure_dir;
    public Vector3 fish_dir;

    public Vector3 fish_force;
    public Vector3 tug_force;
    public Vector3 reel_force;
    public Vector3 drag_force;

    public Vector3 net_force;
    public Vector3 deflection_force;
    public Vector3 bend_force;

    public float line_tension;
    public bool line_breaking = false;
    public float line_tension_ratio;
    /// <summary>
    /// Force threshold per frame: the tension divided by it gives a ratio, and a ratio above 1
    /// drains line health.
    /// </summary>
    public float line_break_tension;
    public float line_total_length;

    public float rod_tension;
    public bool rod_breaking = false;
    public float rod_tension_ratio;
    public float rod_break_tension;

    public float reel_tension;
    public bool reel_breaking = false;
    public float reel_tension_ratio;
    public float reel_break_tension;

    public float prev_distance;
    /// <summary>
    /// Distance from lure_trigger to the lure, compared against line_total_length.
    /// </summary>
    public float distance;
    public float slack_distance;

    private Vector3 temp_A;
    private Vector3 temp_B;
    private Vector3 bezierPoint;

    public bool keep_fish;

    public LeanCircleJoystick joystick;
    Vector2 joystick_direction;

    /// <summary>
    /// Takes the current tilt as the zero baseline and caches the animator parameter hashes that
    /// Update and the cast code use.
    /// </summary>
    void Start()
    {
        currentAcceleration = initialAcceleration = Input.acceleration;
        cast_id = Animator.StringToHash("cast");
        tension_id = Animator.StringToHash("tension");
    }

    /// <summary>
    /// Frees the old profile's props first, so only one spot's props are loaded at a time.
    /// </summary>
    public void switch_fishing_spot(fishing_profile profile)
    {
        if (GameManager.instance.current_fishing_profile != null)
        {
            GameManager.instance.current_fishing_profile.free_props();
        }

        GameManager.instance.current_fishing_profile = profile;
        // Parenting to the spot's pivot and zeroing the local pose snaps the rig onto the spot;
        // SetParent keeps the world pose by default, so reparenting to the boat keeps that
        // placement while the rig moves with the boat.
        base.transform.SetParent(GameManager.instance.current_fishing_profile.fishing_pivot);
        base.transform.localEulerAngles = base.transform.localPosition = Vector3.zero;
        base.transform.SetParent(GameManager.instance.current_boat.transform);

        ui_hud.instance.switch_menu(menu_state.fishing_cast);
        GameManager.instance.current_fishing_profile.load_props();
    }

    /// <summary>
    /// Stops the boat, mounts the rig at the first fishing spot and returns it to a ready-to-cast
    /// state with no fish.
    /// </summary>
    public void open()
    {
        GameManager.instance.current_boat.stop_engine();
        ui_hud.instance.boat_controls.force_throttle(0f);

        switch_fishing_spot(GameManager.instance.current_boat.fishing_spots[0]);

        currentAcceleration = initialAcceleration = Input.acceleration;
        // The object must be active before StartCoroutine below, since Unity does not run
        // coroutines on an inactive object.
        base.gameObject.SetActive(true);
        GameManager.instance.player_avatar.turn_off();
        bezier_line.gameObject.SetActive(false);
        StartCoroutine(reset_rope());

        fish_pivot.SetActive(false);
        fish_results.gameObject.SetActive(false);

        // bend_rb is moved under the boat while fishing; close puts it back under this rig.
        bend_rb.transform.SetParent(GameManager.instance.current_boat.transform);

        if (FishingManager.instance.current_fish != null)
        {
            FishingManager.instance.current_fish.gameObject.SetActive(false);
            FishingManager.instance.current_fish = null;
        }
    }

    /// <summary>
    /// Returns the lure to the rod tip: the rope is disabled during the move and re-enabled one
    /// physics step later. casting only becomes false after that step.
    /// </summary>
    public IEnumerator reset_rope()
    {
        GameManager.instance.rope_fishing.gameObject.SetActive(true);
        rb_lure_static.gameObject.SetActive(true);

        GameManager.instance.rope_fishing.rope.enabled = false;

        // A kinematic static lure is left where it is; otherwise the lure and rope jump to the rod
        // tip.
        if (!rb_lure_static.isKinematic)
        {
            rb_lure_static.transform.position = GameManager.instance.rope_fishing.transform.position = fishing_end_pt.position;
        }

        rb_lure_active.gameObject.SetActive(false);
        // The hidden active lure waits on the static lure, so the next cast starts from there.
        rb_lure_active.transform.position = rb_lure_static.transform.position;

        yield return new WaitForFixedUpdate();
        GameManager.instance.rope_fishing.rope.enabled = true;

        casting = false;
    }

    /// <summary>
    /// Undoes open: hides the rig, rope and static lure, drops the current fish and frees the
    /// profile's props.
    /// </summary>
    public void close()
    {
        fish_results.gameObject.SetActive(false);

        GameManager.instance.rope_fishing.gameObject.SetActive(false);
        rb_lure_static.gameObject.SetActive(false);

        base.gameObject.SetActive(false);

        if (FishingManager.instance.current_fish != null)
        {
            FishingManager.instance.current_fish.gameObject.SetActive(false);
            FishingManager.instance.current_fish = null;
        }

        GameManager.instance.current_fishing_profile.free_props();

        // A spot with no lure, hook or floater has no lure props to hide.
        if (lure_prop_active != null)
        {
            lure_prop_active.SetActive(false);
            lure_prop_static.SetActive(false);
        }

        // Clears both references even when they were already null.
        lure_prop_active = lure_prop_static = null;

        bend_rb.transform.SetParent(this.transform);
    }

    /// <summary>
    /// Each frame: smooth the input, tilt the pivot, and with gear installed apply the fish-fight
    /// forces, tensions and gear wear, then follow a lure in flight and redraw both lines.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.gyro_enabled)
        {
            prev_acceleration = currentAcceleration;
            // Vector3.Lerp clamps its factor to 0..1, so at 60 fps the smoothed value moves about
            // 7% of the way to the new reading each frame.
            currentAcceleration = Vector3.Lerp(currentAcceleration, Input.acceleration - initialAcceleration, GameManager.deltaTime / 0.24f);
            accelerometer_speed = (currentAcceleration - prev_acceleration) / GameManager.deltaTime;

            forward_tilt = -currentAcceleration.x * GameManager.instance.sensitivity;
            side_tilt = currentAcceleration.z * GameManager.instance.sensitivity * 1.24f;
        }
        else
        {
            // Only the cast and reel menus pick a joystick; in any other menu state the one picked
            // before stays in use.
            switch (ui_hud.instance.menu_state)
            {
                case menu_state.fishing_cast:
                    joystick = ui_hud.instance.fishing_controls.joystick_cast;
                    break;

                case menu_state.fishing_reel:
                    joystick = ui_hud.instance.fishing_controls.joystick_tilt;
                    break;
            }

            prev_acceleration = currentAcceleration;
            // Joystick x feeds the forward axis and -y the side axis, with twice the smoothing
            // rate of gyro mode.
            currentAcceleration = Vector3.Lerp(currentAcceleration, new Vector3(joystick.ScaledValue.x, 0f, -joystick.ScaledValue.y), GameManager.deltaTime / 0.12f);
            accelerometer_speed = (currentAcceleration - prev_acceleration) / GameManager.deltaTime;

            forward_tilt = -currentAcceleration.x * GameManager.instance.sensitivity * 0.4f;
            side_tilt = currentAcceleration.z * GameManager.instance.sensitivity * 0.4f;
        }

        // Both tilts are clamped to ±0.4, which maps to at most 45° pitch and 50° roll below.
        if (Mathf.Abs(forward_tilt) > 0.4f)
        {
            forward_tilt = 0.4f * Mathf.Sign(forward_tilt);
        }

        if (Mathf.Abs(side_tilt) > 0.4f)
        {
            side_tilt = 0.4f * Mathf.Sign(side_tilt);
        }

        // Example: forward_tilt -0.2 gives an x angle of 45 * 0.2 / 0.4 = 22.5°; starting_angle
        // offsets the roll.
        Vector3 pivotAngles = new Vector3(45f * -forward_tilt / 0.4f, 0f, 50f * -side_tilt / 0.4f);
        pivotAngles.z += GameManager.instance.starting_angle;
        pivot.localEulerAngles = pivotAngles;

        // With no gear installed, only the pivot turns: forces, casting, the look target and both
        // lines are skipped.
        if (GameManager.instance.current_fishing_profile.isEmpty)
        {
            return;
        }

        GameManager.instance.current_fishing_profile.pole.update_deflection();

        Vector3 lureAngles = lure_starting_position.localEulerAngles;
        // Sideways jerk speed, clamped to ±5, aims the launch direction up to ±50° in yaw; a speed
        // of 2.5 gives 25°.
        lureAngles.y = 50f * (Mathf.Clamp(accelerometer_speed.x, -5f, 5f) / 5f);
        lure_starting_position.localEulerAngles = lureAngles;

        // Tug and reel forces are rebuilt from scratch each frame.
        tug_force = reel_force = Vector3.zero;

        if (FishingManager.instance.fish_on)
        {
            // A fish fight pulls the tension animation toward full ten times faster than the idle
            // relaxation.
            tension_target = 1f;
            tension_accel = 1.618f * 10f;
        }
        else
        {
            tension_target = 0f;
            tension_accel = 1.618f;
        }

        if (ui_hud.instance.menu_state == menu_state.fishing_reel)
        {
            // Points from the lure toward the rod tip, so positive multiples pull the lure in.
            lure_dir = (end_pt.position - rb_lure_active.transform.position).normalized;

            if (!FishingManager.instance.fish_on)
            {
                fish_force = Vector3.zero;
                if (FishingManager.instance.fish_hooked)
                {
                    // An upward jerk faster than 1.2 per second while the fish is hooked sets the
                    // hook and starts the battle.
                    if (accelerometer_speed.z > 1.2f)
                    {
                        ui_hud.instance.overlay.explode("STRIKE!");

                        AudioManager.instance.Play("fx_fish_on");
                        AudioManager.instance.vo("strike");

                        ui_hud.instance.fishing_controls.bob.gameObject.SetActive(false);
                        ui_hud.instance.fishing_controls.fish_compass.SetActive(true);

                        FishingManager.instance.start_fish_battle();
                    }
                }
                else
                {
                    if (FishingManager.instance.fish_biting)
                    {
                        // The same jerk during a bite but before the hook is set cancels the bite.
                        if (accelerometer_speed.z > 1.2f)
                        {
                            FishingManager.instance.reset_fish_bite();
                        }
                    }
                }
            }
            else
            {
                // During a fight, sideways jerks steer the fish's heading; the rate saturates at a
                // speed of 0.5, giving up to 10° per second.
                FishingManager.instance.fish_angle += Mathf.Sign(accelerometer_speed.x) * Mathf.Min(1f, Mathf.Abs(accelerometer_speed.x) / 0.5f) * GameManager.deltaTime * 10f;
            }

            if (accelerometer_speed.z > 0.2f)
            {
                // Tug strength follows jerk speed: a forward speed of 1.0 gives a 100-unit pull
                // toward the rod.
                tug_force = lure_dir * accelerometer_speed.z * 100f;
                if (!FishingManager.instance.fish_on)
                {
                    tension_target = 1f;
                    tension_accel = 6.18f;
                }
            }
            else
            {
                if (accelerometer_speed.z < -0.618f)
                {
                    tension_target = 0f;
                    tension_accel = 6.18f;
                }
            }

            // The fish swims away from the rod (-lure_dir), turned by fish_angle about the
            // vertical.
            fish_dir = Quaternion.AngleAxis(FishingManager.instance.fish_angle, Vector3.up) * -lure_dir;

            if (FishingManager.instance.fish_jump)
            {
                // y is overwritten rather than renormalised, so jumping or a lure below height 18
                // adds a full upward component.
                fish_dir.y = 1f;
            }
            else
            {
                if (rb_lure_active.transform.position.y < 18)
                {
                    fish_dir.y = 1f;
                }
                else
                {
                    fish_dir.y = 0f;
                }
            }

            fish_force = fish_dir * FishingManager.instance.fish_force;

            if (reeling)
            {
                audio_drag.Stop();
                if (!audio_reel.isPlaying)
                {
                    audio_reel.Play();
                }

                // Reel pull runs from base_force_min_reel at slider 0 upward by base_force_reel
                // per unit of slider; the sound's pitch follows, 1.0 at slider 0.5.
                reel_force = base_force_min_reel * lure_dir + base_force_reel * lure_dir * ui_hud.instance.fishing_controls.slider.value;
                GameManager.instance.current_fishing_profile.update_reel(ui_hud.instance.fishing_controls.slider.value);
                audio_reel.pitch = 0.8f + 0.4f * ui_hud.instance.fishing_controls.slider.value;

                if (!FishingManager.instance.fish_on)
                {
                    tension_target = 1f;
                    tension_accel = 1f + ui_hud.instance.fishing_controls.slider.value * 5.18f;
                    // Reeling before the fight scares off a biting fish, while reeling past half
                    // slider on a hooked fish starts the battle.
                    if (FishingManager.instance.fish_biting)
                    {
                        FishingManager.instance.reset_fish_bite();
                    }
                    else
                    {
                        if ((FishingManager.instance.fish_hooked) && (ui_hud.instance.fishing_controls.slider.value > 0.5f))
                        {
                            FishingManager.instance.start_fish_battle();
                        }
                    }
                }

                drag_force = Vector3.zero;
            }
            else
            {
                audio_reel.Stop();
                reel_force = Vector3.zero;

                // When not reeling, drag resists the fish up to the profile's drag limit: a fish
                // force of 300 against drag 200 gives 200 toward the rod.
                drag_force = Mathf.Min(fish_force.magnitude, GameManager.instance.current_fishing_profile.drag) * lure_dir;

                if (drag_force != Vector3.zero)
                {
                    if (!audio_drag.isPlaying)
                    {
                        audio_drag.Play();
                    }
                }
                else
                {
                    audio_drag.Stop();
                }

                GameManager.instance.current_fishing_profile.stop_reel();
            }

            // While reeling, the fish force is left out of the net force; otherwise everything is
            // summed and flattened to the horizontal.
            if (reel_force != Vector3.zero)
            {
                net_force = tug_force + reel_force;
            }
            else
            {
                net_force = tug_force + fish_force + drag_force;
                lure_dir.y = net_force.y = 0f;
            }

            // Rod bend scales with fish weight times 50, capped at 4000, so a weight of 20 gives
            // 1000 and any weight from 80 up gives 4000; with no fish on the factor is a fixed
            // 500.
            if (FishingManager.instance.fish_on)
            {
                bend_force = (lure_pt.position - end_pt.position).normalized * net_force.magnitude * GameManager.deltaTime * Mathf.Min(FishingManager.instance.fish_data.weight * 50f, 4000f);
            }
            else
            {
                bend_force = (lure_pt.position - end_pt.position).normalized * net_force.magnitude * GameManager.deltaTime * 500f;
            }

            bend_rb.AddForceAtPosition(bend_force, end_pt.position, ForceMode.Force);

            // Forces are scaled by frame time and applied from Update rather than FixedUpdate.
            rb_lure_active.AddForceAtPosition(net_force * GameManager.deltaTime, lure_pt.position, ForceMode.Force);

            // Slack held longer than 1.618 seconds ends the catch.
            if (FishingManager.instance.fish_slack_time > 1.618f)
            {
                capture_lure();
            }

            line_tension = net_force.magnitude * GameManager.deltaTime;

            if (reel_force != Vector3.zero)
            {
                // While reeling, line tension counts the fish and reel pulls together, even though
                // the fish is absent from net_force.
                line_tension = (fish_force.magnitude + reel_force.magnitude) * GameManager.deltaTime;
            }
            else
            {
                line_tension = net_force.magnitude * GameManager.deltaTime;
            }

            // Reel tension exists only while drag is acting, that is while not reeling and the
            // fish pulls.
            if (drag_force != Vector3.zero)
            {
                reel_tension = (fish_force.magnitude) * GameManager.deltaTime;
            }
            else
            {
                reel_tension = 0f;
            }

            rod_tension = (tug_force.magnitude + fish_force.magnitude) * GameManager.deltaTime;

            prev_distance = distance;
            distance = (this.lure_trigger.transform.position - lure_pt.transform.position).magnitude;

            line_tension_ratio = line_tension / line_break_tension;
            rod_tension_ratio = rod_tension / rod_break_tension;
            reel_tension_ratio = reel_tension / reel_break_tension;

            // Line out past its full length pins all three ratios at 1.5, so every gear part
            // counts as overloaded.
            if (distance > line_total_length)
            {
                line_tension_ratio = reel_tension_ratio = rod_tension_ratio = 1.5f;
            }

            // Each overloaded part loses 0.2 health per second, so one unit lasts five seconds; at
            // zero the catch ends and the part plus the parts beyond it are removed.
            if (reel_tension_ratio > 1f)
            {
                reel_breaking = true;
                GameManager.instance.current_fishing_profile.reel_health -= GameManager.deltaTime / 5f;

                if (GameManager.instance.current_fishing_profile.reel_health < 0f)
                {
                    GameManager.instance.current_fishing_profile.reel_health = 0f;

                    // The breaking flag is already set, so capture_lure takes the broken path:
                    // cast menu and snap sound.
                    capture_lure();

                    ui_hud.instance.overlay.fade("REEL BROKEN");
                    AudioManager.instance.vo("break");
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.reel);
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.line);
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.lure);
                }
            }
            else
            {
                reel_breaking = false;
            }

            if (rod_tension_ratio > 1f)
            {
                rod_breaking = true;
                GameManager.instance.current_fishing_profile.rod_health -= GameManager.deltaTime / 5f;

                if (GameManager.instance.current_fishing_profile.rod_health < 0f)
                {
                    GameManager.instance.current_fishing_profile.rod_health = 0f;

                    capture_lure();

                    ui_hud.instance.overlay.fade("ROD BROKEN");
                    AudioManager.instance.vo("break");
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.rod);
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.line);
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.lure);
                }
            }
            else
            {
                rod_breaking = false;
            }

            if (line_tension_ratio > 1f)
            {
                line_breaking = true;
                GameManager.instance.current_fishing_profile.line_health -= GameManager.deltaTime / 5f;

                if (GameManager.instance.current_fishing_profile.line_health < 0f)
                {
                    GameManager.instance.current_fishing_profile.line_health = 0f;

                    capture_lure();

                    ui_hud.instance.overlay.fade("LINE BROKEN");
                    AudioManager.instance.vo("break");
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.line);
                    GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.lure);
                }
            }
            else
            {
                line_breaking = false;
            }

            // Line out is shown rounded to whole units and never above the full length.
            ui_hud.instance.fishing_controls.line_out.text = string.Format("{0:0}", Mathf.Min(distance, line_total_length));
            ui_hud.instance.fishing_controls.line_tension.fillAmount = line_tension_ratio;
            ui_hud.instance.fishing_controls.reel_tension.fillAmount = reel_tension_ratio;
            ui_hud.instance.fishing_controls.rod_tension.fillAmount = rod_tension_ratio;

            ui_hud.instance.fishing_controls.line_health.fillAmount = GameManager.instance.current_fishing_profile.line_health;
            ui_hud.instance.fishing_controls.reel_health.fillAmount = GameManager.instance.current_fishing_profile.reel_health;
            ui_hud.instance.fishing_controls.rod_health.fillAmount = GameManager.instance.current_fishing_profile.rod_health;

            // Eases the animator's tension float toward tension_target at rate tension_accel per
            // second.
            tension_controller.SetFloat(tension_id, Mathf.Lerp(tension_controller.GetFloat(tension_id), tension_target, GameManager.deltaTime * tension_accel));

            if (FishingManager.instance.fish_on)
            {
                // The fish model turns slowly toward the net force direction and stays on the
                // lure.
                fish_pivot.transform.rotation = Quaternion.Lerp(fish_pivot.transform.rotation, Quaternion.LookRotation(net_force.normalized, Vector3.up), GameManager.deltaTime * 1.618f);
                fish_pivot.transform.position = rb_lure_active.transform.position;
            }

            // The density values are those cast sets from the lure's flag: 10000 keeps the lure at
            // height 0 or above, 4000 at 10 or above, and 3000 applies no limit.
            if(floatingObject_lure_active.fluidDensity == 10000f)
            {
                Vector3 lure_position = rb_lure_active.transform.position;
                if(lure_position.y < 0f)
                {
                    lure_position.y = 0f;
                }

                rb_lure_active.transform.position = lure_position;
            }
            else if(floatingObject_lure_active.fluidDensity == 4000f)
            {
                Vector3 lure_position = rb_lure_active.transform.position;
                if (lure_position.y < 10f)
                {
                    lure_position.y = 10f;
                }

                rb_lure_active.transform.position = lure_position;
            }
            else if(floatingObject_lure_active.fluidDensity == 3000f)
            {

            }
        }

        if (casting)
        {
            // Drives the cast animation from the lure's height: at y 35 the value is 1.5, and
            // below y 20 it is 0.
            tension_controller.SetFloat(cast_id, Mathf.Max(0f, (floating_object_lure_active.transform.position.y - 20f) / 10f));
            distance = (this.lure_trigger.transform.position - lure_pt.transform.position).magnitude;

            // Stops the lure one unit short of the full line length; with a length of 50 it is
            // pulled back to 49 from lure_trigger.
            if (distance > line_total_length - 1f)
            {
                rb_lure_active.transform.position = this.lure_trigger.transform.position + (lure_pt.transform.position - this.lure_trigger.transform.position).normalized * (line_total_length - 1f);
                distance = line_total_length - 1f;
            }

            // The lure landing on water ends the flight and switches to reeling.
            if (floating_object_lure_active.isTouchingWater)
            {
                audio_cast.Stop();
                AudioManager.instance.Play("fx_lure", 1f);
                tension_controller.Play("land");
                activate_reeling();
            }
        }

        Vector3 lookPosition = rb_lure_active.transform.position;

        // The camera target never drops below height 20, even when the lure sinks.
        if (rb_lure_active.transform.position.y < 20f)
        {
            lookPosition.y = 20f;
        }
        look_at.transform.position = lookPosition;

        end_pt.transform.position = fishing_end_pt.position;
        if (rb_lure_active.gameObject.activeSelf)
        {
            end_pt.LookAt(rb_lure_active.transform);
            // Keeps only yaw and roll in local space, so the tip's pitch does not follow the lure.
            end_pt.transform.localEulerAngles = new Vector3(0f, end_pt.transform.localEulerAngles.y, end_pt.transform.localEulerAngles.z);
        }
        int index = 0;
        float line_distance = Vector3.Distance(base.transform.position, lure_pt.position);

        // Quadratic Bezier by nested lerps; with 4 steps the ratios are 0, 0.25, 0.5, 0.75 and 1.
        for (float ratio = 0f; ratio <= 1f; ratio += 1f / bezier_vertex_count)
        {
            temp_A = Vector3.Lerp(end_pt.position, sag_pt.position, ratio);
            temp_B = Vector3.Lerp(sag_pt.position, lure_pt.position, ratio);
            bezierPoint = Vector3.Lerp(temp_A, temp_B, ratio);

            // For a top-water lure, line points are held just above height 20.
            if(floatingObject_lure_active.fluidDensity == 10000f && bezierPoint.y < 20.05f)
            {
                bezierPoint.y = 20.05f;
            }

            bezier_line.SetPosition(index, bezierPoint);
            index += 1;
        }

        // Width grows with rod-to-lure distance, 0.1 at 35 units.
        bezier_line.endWidth = 0.1f * (line_distance / 35f);

        // Relies on positionCount having been set to this list's count in update_rope.
        for (int i = 0, length = fishing_line_pts.Count; i < length; i++)
        {
            fishing_line.SetPosition(i, fishing_line_pts[i].position);
        }

        GameManager.instance.rope_fishing.force_update_position();
    }

    /// <summary>
    /// Empties the line point list and hides the rope and rod line, resetting their colour to
    /// white.
    /// </summary>
    public void disable_rope()
    {
        if (fishing_line_pts == null)
        {
            fishing_line_pts = new List<Transform>();
        }
        fishing_line_pts.Clear();

        fishing_line.endColor = fishing_line.startColor = new Color(1f, 1f, 1f);
        GameManager.instance.rope_fishing.setColor(Color.white);

        GameManager.instance.rope_fishing.gameObject.SetActive(false);
        fishing_line.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the rod line from the installed reel and pole: reel points come first, then pole
    /// guides, so the last point becomes fishing_end_pt, the rod tip used for casting and the rope.
    /// </summary>
    public void update_rope()
    {
        fishing_profile profile = GameManager.instance.current_fishing_profile;

        if (fishing_line_pts == null)
        {
            fishing_line_pts = new List<Transform>();
        }
        fishing_line_pts.Clear();

        if (!profile.isEmpty)
        {
            // The two arrays together must hold at least one point, since the last one is read as
            // fishing_end_pt.
            for (int i = 0; i < profile.reel.line_pts.Length; i++)
            {
                fishing_line_pts.Add(profile.reel.line_pts[i]);
            }

            for (int i = 0; i < profile.pole.line_pts.Length; i++)
            {
                fishing_line_pts.Add(profile.pole.line_pts[i]);
            }

            GameManager.instance.rope_fishing.gameObject.SetActive(true);
            fishing_line.gameObject.SetActive(true);

            // The line's colour is applied to the rod line, the cast line, the rope and the reel.
            fishing_line.endColor = fishing_line.startColor = bezier_line.endColor = bezier_line.startColor = profile.metadata_line.prop_color_A;
            GameManager.instance.rope_fishing.setColor(profile.metadata_line.prop_color_A);

            profile.reel.setColor(profile.metadata_line.prop_color_A);

            fishing_line.positionCount = this.fishing_line_pts.Count;
            fishing_end_pt = this.fishing_line_pts[this.fishing_line_pts.Count - 1];

            StartCoroutine(reset_rope());
        }
        else
        {
            fishing_line.endColor = fishing_line.startColor = new Color(1f, 1f, 1f);
            GameManager.instance.rope_fishing.setColor(Color.white);
            GameManager.instance.rope_fishing.gameObject.SetActive(false);
            fishing_line.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs only once per cast, because it clears casting before switching to the reel menu and
    /// starting the bite timer.
    /// </summary>
    public void activate_reeling()
    {
        if (casting)
        {
            casting = false;
            ui_hud.instance.switch_menu(menu_state.fishing_reel);
            this.lure_trigger.SetActive(true);
            FishingManager.instance.start_fish_biting();

            GameManager.instance.current_fishing_profile.push_reel();
            // Sets both distances to the landing distance, so the first reeling frame starts from
            // a consistent value.
            prev_distance = distance;
            distance = (this.lure_trigger.transform.position - lure_pt.transform.position).magnitude;
        }
    }

    /// <summary>
    /// reel_hold and reel_release only set the flag that Update reads to choose between reeling and
    /// drag.
    /// </summary>
    public void reel_hold()
    {
        reeling = true;
    }

    public void reel_release()
    {
        reeling = false;
    }

    /// <summary>
    /// Makes the current tilt the new zero for gyro input.
    /// </summary>
    public void recalibrate()
    {
        currentAcceleration = initialAcceleration = Input.acceleration;
    }

    /// <summary>
    /// Setting line_breaking before capture_lure makes it take the broken path, with the cast menu
    /// and snap sound.
    /// </summary>
    public void cut_line()
    {
        line_breaking = true;
        GameManager.instance.current_fishing_profile.line_health = 0;
        capture_lure();
        ui_hud.instance.overlay.fade("LINE CUT");
        AudioManager.instance.Play("fx_cut", 1f);
        GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.line);
        GameManager.instance.current_fishing_profile.uninstall_gear(tacklebox_menu.lure);
    }

    /// <summary>
    /// Ignored while a cast is in flight; gyro mode needs a jerk faster than 1 per second, and
    /// joystick mode needs the stick pulled down.
    /// </summary>
    public void cast_release()
    {
        if (!casting)
        {
            if (GameManager.instance.gyro_enabled)
            {
                if (accelerometer_speed.magnitude > 1f)
                {
                    cast();
                }
            }
            else
            {
                if (joystick.ScaledValue.y < 0f)
                {
                    StartCoroutine(touch_cast_routine());
                }
            }
        }
    }

    /// <summary>
    /// Flips the knob to the opposite side for 0.125 s of fixed steps before casting, then keeps it
    /// there 0.24 s more; the flipped value, stored before the move, sets the cast strength.
    /// </summary>
    public IEnumerator touch_cast_routine()
    {
        Vector2 mirrored_position = -joystick.TargetTransform.anchoredPosition;
        joystick_direction = -joystick.ScaledValue;

        float time = 0.125f;
        while (time > 0f)
        {
            joystick.TargetTransform.anchoredPosition = mirrored_position;
            time -= GameManager.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        cast();

        time = 0.24f;
        while (time > 0f)
        {
            ui_hud.instance.fishing_controls.joystick_cast.TargetTransform.anchoredPosition = mirrored_position;
            time -= GameManager.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Launches the lure: it hides the rope and static lure, places the active lure at the static
    /// lure's pose, switches to the lure camera and applies a launch impulse.
    /// </summary>
    public void cast()
    {
        ui_hud.instance.fishing_controls.cast.SetActive(false);
        ui_hud.instance.fishing_controls.reel.SetActive(false);

        GameManager.instance.current_fishing_profile.pop_reel();

        AudioManager.instance.Play("fx_cast", 1f);
        audio_cast.Play();

        AudioManager.instance.loop_buffer.pitch = 1f;

        tension_controller.Play("cast");
        bezier_line.gameObject.SetActive(true);

        GameManager.instance.rope_fishing.gameObject.SetActive(false);
        rb_lure_static.gameObject.SetActive(false);

        rb_lure_active.transform.position = rb_lure_static.transform.position;
        rb_lure_active.transform.rotation = rb_lure_static.transform.rotation;

        vcam_pov.gameObject.SetActive(false);
        vcam_lure.gameObject.SetActive(true);

        vcam_lure.m_LookAt = look_at;
        look_at.transform.position = rb_lure_active.transform.position;

        floating_object_lure_active.IsTouchingWater = false;
        rb_lure_active.gameObject.SetActive(true);

        rb_lure_active.angularVelocity = Vector3.zero;
        // The lure starts with the boat's velocity, so a moving boat carries the cast.
        rb_lure_active.velocity = GameManager.instance.current_boat.controller.ShipRigidbody.velocity;
        if (GameManager.instance.gyro_enabled)
        {
            // Gyro casts scale with jerk speed (speed 2 gives an impulse of 10); joystick casts
            // scale with stick deflection (a full deflection of 1 gives 35).
            rb_lure_active.AddForceAtPosition(lure_firing_direction.forward * (5f * accelerometer_speed.magnitude), lure_pt.position, ForceMode.Impulse);
        }
        else
        {
            rb_lure_active.AddForceAtPosition(lure_firing_direction.forward * (35f * joystick_direction.magnitude), lure_pt.position, ForceMode.Impulse);

            ui_hud.instance.fishing_controls.joystick_tilt.TargetTransform.anchoredPosition = Vector2.zero;
            ui_hud.instance.fishing_controls.joystick_tilt.UpdateScaledValue();
        }

        casting = true;
        // The lure's flag picks the density that Update reads to limit depth; any other flag keeps
        // the previous density.
        switch (GameManager.instance.current_fishing_profile.metadata_lure.flag)
        {
            case "top":
                floatingObject_lure_active.fluidDensity = 10000f;
                break;

            case "mid":
                floatingObject_lure_active.fluidDensity = 4000f;
                break;

            case "bottom":
                floatingObject_lure_active.fluidDensity = 3000f;
                break;
        }
    }

    /// <summary>
    /// Ends a cast: it stops reel effects, restores the rod camera, returns the lure to the rod,
    /// then either shows the catch results or goes back to the cast menu.
    /// </summary>
    public void capture_lure()
    {
        GameManager.instance.current_fishing_profile.stop_reel();

        ui_hud.instance.fishing_controls.exclamation.gameObject.SetActive(false);

        audio_reel.Stop();
        audio_drag.Stop();

        fish_pivot.SetActive(false);
        reeling = false;
        this.lure_trigger.SetActive(false);
        bezier_line.gameObject.SetActive(false);
        vcam_pov.gameObject.SetActive(true);

        vcam_lure.m_LookAt = null;
        vcam_lure.gameObject.SetActive(false);

        StartCoroutine(reset_rope());

        // Breakage wins over a hooked fish: the fish is lost and the snap sound plays.
        if (line_breaking || rod_breaking || reel_breaking)
        {
            ui_hud.instance.switch_menu(menu_state.fishing_cast);
            AudioManager.instance.Play("fx_snap", 1f);
        }
        else
        {
            if (FishingManager.instance.fish_on)
            {
                FishingManager.instance.load_results();
            }
            else
            {
                ui_hud.instance.switch_menu(menu_state.fishing_cast);
            }
        }

        audio_reel.Stop();
        audio_drag.Stop();
        audio_cast.Stop();

        FishingManager.instance.stop();
        // Only line_breaking is cleared here; the rod and reel flags are recomputed by Update on
        // the next reeling frame.
        slack_distance = 0f;
        line_breaking = false;
    }
}
