/*
 * Runs the main camera rig. Each frame it moves to the target, either instantly or by easing, and
 * keeps the water plane under it. It shifts the world back toward the origin when the target
 * passes warp_distance. It also turns two-finger pinches into a zoom value that drives the
 * free-look orbits and the follow offset, and eases the pan rotation for the first-person and side
 * cameras. Cinemachine axis input is routed through this class and yields values only while the
 * registered touchbox reports the pointer inside. Other calls switch among four camera modes,
 * apply weather profiles and set a draw distance.
 */
using System.Collections;
using System.Collections.Generic;
using UmbraEvolution;
using Cinemachine;
using UnityEngine;

public class rig_camera : MonoBehaviour {

    //world culling
    public PerLayerCulling culling;

    //management
    //-------------
    public Coroutine transition_routine;
    public CinemachineBrain cam;
    public Camera root_cam;
    public Camera minimap_cam;
    public CinemachineFreeLook vcam_freelook;
    public CinemachineVirtualCamera vcam_follow;
    public CinemachineVirtualCamera vcam_first_person_drone;
    public CinemachineVirtualCamera vcam_third_person_drone;
    public CinemachineFreeLook vcam_prop;
    public CinemachineVirtualCamera vcam_minimap;
    public CinemachineTransposer transposer;
    public touchbox touchbox = null;

    //runtime
    //-------------
    public Transform target;
    /// <summary>
    /// Camera mode 0 to 3, cycled by toggle_camera_mode(); the overlay text names them follow,
    /// freelook, first person and side.
    /// </summary>
    public int camera_index;
    public Material fog_renderer;
    public MeshRenderer skybox;
    public Light sun;
    public LensFlare lens_flare;
    public GameObject rain;
    public GameObject snow;
    public FlockController flockController;
    /// <summary>
    /// Half-width of the square, in world x and z, that the target may reach before warp() runs.
    /// </summary>
    public float warp_distance;

    //Follow Profiles
    //-------------
    [Header("Zoom Profile")]
    public Vector3 min_follow;
    public Vector3 max_follow;
    /// <summary>
    /// Set in Start() as max_follow − min_follow; the follow offset is min_follow plus this value
    /// times zoom_modifier.
    /// </summary>
    public Vector3 delta_follow;

    public vcam_orbit min_zoom_profile;
    public vcam_orbit max_zoom_profile;
    /// <summary>
    /// Per-orbit max minus min, filled in Start() and scaled by zoom_modifier in Update().
    /// </summary>
    public vcam_orbit delta_zoom;

    //Weathers Profiles
    //-------------
    [Header("Weather Profile")]
    public weather_profile dawn;
    public weather_profile day;
    public weather_profile evening;
    public weather_profile night;
    public weather_profile cloudy_day;
    public weather_profile cloudy_night;
    public weather_profile cloudy_rain_day;
    public weather_profile cloudy_rain_night;
    public weather_profile cloudy_snow_day;
    public weather_profile cloudy_snow_night;
    public weather_profile aquarium;

    public float distance;
    /// <summary>
    /// zoom_magnitude eases toward zoom_target, which pinch input keeps within 0 to 1; zoom_minimum
    /// eases toward zoom_min_target in the same way.
    /// </summary>
    public float zoom_magnitude;
    public float zoom_target;
    public float zoom_delta;
    public float zoom_minimum;
    public float zoom_min_target;
    /// <summary>
    /// Equals zoom_minimum + zoom_delta × zoom_magnitude. With a minimum of 0.3 and a delta of 0.7,
    /// it runs from 0.3 at magnitude 0 to 1.0 at magnitude 1.
    /// </summary>
    public float zoom_modifier;
    public float zoom_lerp;
    /// <summary>
    /// Raised by a moving zoom value or by orbit_snap(); while it is set, Update() recomputes the
    /// orbits and the follow offset.
    /// </summary>
    public bool flag_update_camera;
    public bool lerping;

    ///camera rotation
    public bool panning;
    [Header("Config")]
    public float TouchSensitivity_x = 10f;
    public float TouchSensitivity_y = 10f;

    public Touch touchZero;
    public Touch touchOne;
    public Vector2 touchZeroPrevPos;
    public Vector2 touchOnePrevPos;
    public float prevTouchDeltaMag;
    public float touchDeltaMag;
    public float deltaMagnitudeDiff;
    public Vector3 camera_rotation;
    /// <summary>
    /// Pan rotation in degrees: x is pitch, clamped to ±55, and y is yaw. camera_rotation eases
    /// toward camera_rotation_target every frame.
    /// </summary>
    public Vector3 camera_rotation_target;
    public Vector3 prev_position;
    /// <summary>
    /// Mouse position from the previous pan frame, used for the desktop pan delta.
    /// </summary>
    public Vector3 delta_position;

    public void toggle_camera_mode() {
        // Wraps after 3, so the sequence is 0, 1, 2, 3, 0.
        camera_index++;
        if (camera_index > 3) {
            camera_index = 0;
        }
        update_camera_mode();

        // The boat and drone touchboxes are shown only in mode 1, the free-look mode, whose axis
        // input HandleAxisInputDelegate gives only while a registered touchbox has the pointer
        // inside.
        switch (camera_index) {
            case 0:
            ui_hud.instance.boat_controls.touchbox.gameObject.SetActive(false);
            ui_hud.instance.drone_controls.touchbox.gameObject.SetActive(false);
            ui_hud.instance.overlay.fade("Follow Camera");
            break;
            case 1:
            ui_hud.instance.boat_controls.touchbox.gameObject.SetActive(true);
            ui_hud.instance.drone_controls.touchbox.gameObject.SetActive(true);
            ui_hud.instance.overlay.fade("Freelook Camera");
            break;
            case 2:
            ui_hud.instance.boat_controls.touchbox.gameObject.SetActive(false);
            ui_hud.instance.drone_controls.touchbox.gameObject.SetActive(false);
            ui_hud.instance.overlay.fade("First Person Camera");
            break;
            case 3:
            ui_hud.instance.boat_controls.touchbox.gameObject.SetActive(false);
            ui_hud.instance.drone_controls.touchbox.gameObject.SetActive(false);
            ui_hud.instance.overlay.fade("Side Camera");
            break;
        }

        //snap avatar rotation
        if(GameManager.instance.current_boat != null) GameManager.instance.current_boat.update_avatar_position();
    }

    public void update_camera_mode() {

        // Every camera and pan hitbox is switched off and panning ends first, so only the chosen
        // mode's cameras stay on after the switch below.
        vcam_freelook.gameObject.SetActive(false);
        vcam_follow.gameObject.SetActive(false);
        vcam_first_person_drone.gameObject.SetActive(false);
        vcam_third_person_drone.gameObject.SetActive(false);

        if(GameManager.instance.current_boat != null) {
            GameManager.instance.current_boat.vcam_first_person.SetActive(false);
            GameManager.instance.current_boat.vcam_third_person.SetActive(false);
        }

        ui_hud.instance.boat_controls.camera_pan_touchbox.SetActive(false);
        ui_hud.instance.drone_controls.camera_pan_hitbox.SetActive(false);
        panning = false;

        switch (camera_index) {
            case 0:
            vcam_follow.gameObject.SetActive(true);
            
            break;
            case 1:
            vcam_freelook.gameObject.SetActive(true);
            break;
            // Modes 2 and 3 use current_boat without a null check, so a boat must be set before
            // entering them.
            case 2:
            GameManager.instance.current_boat.vcam_first_person.SetActive(true);
            vcam_first_person_drone.gameObject.SetActive(true);
            // Rotation state and both camera transforms are zeroed together, so panning starts
            // straight ahead with no easing left over from before.
            camera_rotation_target = camera_rotation = vcam_first_person_drone.transform.localEulerAngles = GameManager.instance.current_boat.vcam_first_person.transform.localEulerAngles = Vector3.zero;
            ui_hud.instance.boat_controls.camera_pan_touchbox.SetActive(true);
            ui_hud.instance.drone_controls.camera_pan_hitbox.SetActive(true);
            break;
            case 3:
            GameManager.instance.current_boat.vcam_third_person.SetActive(true);
            vcam_third_person_drone.gameObject.SetActive(true);
            camera_rotation_target = camera_rotation = vcam_third_person_drone.transform.localEulerAngles = GameManager.instance.current_boat.vcam_third_person.transform.localEulerAngles = Vector3.zero;
            ui_hud.instance.boat_controls.camera_pan_touchbox.SetActive(true);
            ui_hud.instance.drone_controls.camera_pan_hitbox.SetActive(true);
            break;
        }
    }

    void Start() {
        // From here on, every Cinemachine axis read goes through HandleAxisInputDelegate.
        CinemachineCore.GetInputAxis = this.HandleAxisInputDelegate;
        transposer = vcam_follow.GetCinemachineComponent<CinemachineTransposer>();
        // Per-orbit ranges are computed once here; changes to the min or max profiles after
        // Start() are not picked up.
        delta_zoom.bottom_rig_height = max_zoom_profile.bottom_rig_height - min_zoom_profile.bottom_rig_height;
        delta_zoom.bottom_rig_radius = max_zoom_profile.bottom_rig_radius - min_zoom_profile.bottom_rig_radius;

        delta_zoom.middle_rig_height = max_zoom_profile.middle_rig_height - min_zoom_profile.middle_rig_height;
        delta_zoom.middle_rig_radius = max_zoom_profile.middle_rig_radius - min_zoom_profile.middle_rig_radius;

        delta_zoom.top_rig_height = max_zoom_profile.top_rig_height - min_zoom_profile.top_rig_height;
        delta_zoom.top_rig_radius = max_zoom_profile.top_rig_radius - min_zoom_profile.top_rig_radius;
        
        delta_follow = max_follow - min_follow;
    }

    /// <summary>
    ///  Fired by pointer over trigger box on each boat
    /// </summary>
    /// <param name="box"></param>
    public void register_touchbox(touchbox box) {
        // inside is cleared before storing, so a newly registered box starts as not hovered.
        // Passing null unregisters, after which every axis reads 0.
        if (box != null)
            box.inside = false;
        this.touchbox = box;
    }

    public void disable_orbit_cam() {
        // With empty axis names the free-look axes ask for no input; enable_orbit_cam() restores
        // the two names that this class's handlers answer.
        vcam_freelook.m_YAxis.m_InputAxisName = string.Empty;
        vcam_freelook.m_XAxis.m_InputAxisName = string.Empty;
    }

    public void enable_orbit_cam() {
        vcam_freelook.m_YAxis.m_InputAxisName = "Mouse Y";
        vcam_freelook.m_XAxis.m_InputAxisName = "Mouse X";
    }

    private float HandleAxisInputDelegate(string axisName) {
        // No registered box, or the pointer outside it, gives 0 for every axis. Android and iPhone
        // read touches only; other platforms try touch first and then the mouse.
        if (touchbox != null && touchbox.inside) {
            switch (GameManager.platform) {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                return handle_touch(axisName);
                default:
                return handle_both(axisName);
            }
        } else {
            return 0;
        }
    }

    public float handle_touch(string axisName) {
        switch (axisName) {
            case "Mouse X":
            // Only one-finger drags rotate; with two fingers, which Update() uses for pinch zoom,
            // this returns 0.
            if (Input.touchCount == 1) {
                return Input.touches[0].deltaPosition.x / TouchSensitivity_x;
            }
            break;
            case "Mouse Y":
            if (Input.touchCount == 1)
                return Input.touches[0].deltaPosition.y / TouchSensitivity_y;
            break;
            default:
            // Unknown axis names are logged and yield 0.
            Debug.LogError("Input <" + axisName + "> not recognyzed.", this);
            break;
        }

        return 0f;
    }

    public float handle_mouse(string axisName) {
        // Mouse axes count only while the left button is held.
        if (Input.GetMouseButton(0)) {
            switch (axisName) {
                case "Mouse X":
                return Input.GetAxis(axisName);
                case "Mouse Y":
                return Input.GetAxis(axisName);
                default:
                Debug.LogError("Input <" + axisName + "> not recognized.", this);
                break;
            }
        }

        return 0f;
    }

    public float handle_both(string axisName) {
        float v = this.handle_touch(axisName);
        // A touch value of exactly 0 falls through to the mouse, so touch wins whenever it moved.
        if (v == 0f)
            v = this.handle_mouse(axisName);
        return v;
    }

    public void disable() {
        vcam_freelook.gameObject.SetActive(false);
        vcam_follow.gameObject.SetActive(false);
    }

    public void track(Transform t) {
        lerping = false;
        target = t;
        // Sets both Follow and LookAt of the follow camera; lerp() changes neither.
        vcam_follow.LookAt = target;
        vcam_follow.Follow = target;
    }

    public void lerp(Transform t) {
        // Only the rig eases toward the new target; Update() ends the easing once the rig is
        // within 0.0001 units.
        lerping = true;
        target = t;
    }

    // Update is called once per frame
    public void Update() {

        // Easing covers a share of the remaining gap each frame (6.18 × deltaTime), so it slows
        // near the end; otherwise the rig snaps. target must be set before Update() runs.
        if (lerping)
            transform.position = Vector3.Lerp(transform.position, target.position, 6.18f * GameManager.deltaTime);
        else
            transform.position = target.position;

        if (lerping && Vector3.Distance(transform.position, target.position) < 0.0001f) {
            lerping = false;
            transform.position = target.position;
        }

        // Distance is measured from the rig after the move above.
        distance = Vector3.Distance(transform.position, GameManager.instance.water.transform.position);
        // Either x or z at or beyond ±warp_distance triggers a warp; with warp_distance 1000, x =
        // −1000 qualifies.
        if (target.position.x >= warp_distance 
            || target.position.x <= -warp_distance 
            || target.position.z <= -warp_distance
            || target.position.z >= warp_distance
        ) {
            warp();
        }

        //keep water plane under follow target
        if(distance >= 5) {
            // The water is re-centred on the target's x and z only once the rig is 5 or more units
            // from it, and it keeps its own height.
            Vector3 pos = GameManager.instance.water.transform.position;
            pos.z = target.position.z;
            pos.x = target.position.x;
            GameManager.instance.water.transform.position = pos;
        }

        if (Input.touchCount == 2) {
            // Store both touches.
            touchZero = Input.GetTouch(0);
            touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // Fingers moving apart make the difference negative and lower zoom_target. A 100-pixel
            // spread lowers it by 0.1618 before the clamp to the 0–1 range.
            zoom_target += deltaMagnitudeDiff * 0.001618f;

            if (zoom_target < 0) {
                zoom_target = 0;
            } else if (zoom_target > 1) {
                zoom_target = 1;
            }
        } else if (Input.touchCount == 5 && GameManager.instance.screenshot_mode) {

            //snap screen on 5 fingers
            switch (ui_hud.instance.menu_state) {
                // A screenshot is toggled on the frame the fifth touch ends, only in the dock and
                // boat menus with screenshot_mode on.
                case menu_state.dock:
                case menu_state.boat:
                if (Input.GetTouch(4).phase == TouchPhase.Ended)
                    ui_hud.instance.screenshot.toggle_screenshot();
                break;
            }
        }

        // Each zoom value eases toward its target and snaps once within 0.00001, so the flag stops
        // being raised after it settles. The two checks are independent.
        if (zoom_minimum != zoom_min_target) {
            flag_update_camera = true;
            zoom_minimum = Mathf.Lerp(zoom_minimum, zoom_min_target, GameManager.deltaTime * 6.18f);
            if (Mathf.Abs(zoom_min_target - zoom_minimum) <= 0.00001f)
                zoom_minimum = zoom_min_target;
        } if (zoom_magnitude != zoom_target) {
            flag_update_camera = true;
            zoom_magnitude = Mathf.Lerp(zoom_magnitude, zoom_target, GameManager.deltaTime * 6.18f);
            if (Mathf.Abs(zoom_target - zoom_magnitude) <= 0.00001f)
                zoom_magnitude = zoom_target;
        }

        if (flag_update_camera) {
            // Orbits 0, 1 and 2 take the top, middle and bottom values. Each height and radius
            // eases toward min + delta × zoom_modifier at 3.18 × deltaTime, while the follow
            // offset is set directly.
            zoom_modifier = zoom_minimum + zoom_delta * zoom_magnitude;
            zoom_lerp = 3.18f * GameManager.deltaTime;
            vcam_freelook.m_Orbits[0].m_Height = Mathf.Lerp(vcam_freelook.m_Orbits[0].m_Height, min_zoom_profile.top_rig_height + delta_zoom.top_rig_height * zoom_modifier, zoom_lerp);
            vcam_freelook.m_Orbits[0].m_Radius = Mathf.Lerp(vcam_freelook.m_Orbits[0].m_Radius, min_zoom_profile.top_rig_radius + delta_zoom.top_rig_radius * zoom_modifier, zoom_lerp);

            vcam_freelook.m_Orbits[1].m_Height = Mathf.Lerp(vcam_freelook.m_Orbits[1].m_Height, min_zoom_profile.middle_rig_height + delta_zoom.middle_rig_height * zoom_modifier, zoom_lerp);
            vcam_freelook.m_Orbits[1].m_Radius = Mathf.Lerp(vcam_freelook.m_Orbits[1].m_Radius, min_zoom_profile.middle_rig_radius + delta_zoom.middle_rig_radius * zoom_modifier, zoom_lerp);

            vcam_freelook.m_Orbits[2].m_Height = Mathf.Lerp(vcam_freelook.m_Orbits[2].m_Height, min_zoom_profile.bottom_rig_height + delta_zoom.bottom_rig_height * zoom_modifier, zoom_lerp);
            vcam_freelook.m_Orbits[2].m_Radius = Mathf.Lerp(vcam_freelook.m_Orbits[2].m_Radius, min_zoom_profile.bottom_rig_radius + delta_zoom.bottom_rig_radius * zoom_modifier, zoom_lerp);

            transposer.m_FollowOffset = min_follow + delta_follow * zoom_modifier;
        }

        // The flag is cleared every frame, so orbits are recomputed only on frames where a zoom
        // value still moved or a snap raised it.
        flag_update_camera = false;

        //Panning
        //------
        if (panning) {
            switch (GameManager.platform) {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:

                if(Input.touchCount > 0) {
                    // A touch drag of 100 pixels adds 16.18 degrees. Vertical motion changes pitch
                    // (x) and horizontal motion changes yaw (y).
                    camera_rotation_target.x += Input.touches[0].deltaPosition.y * 0.1618f;
                    camera_rotation_target.y += Input.touches[0].deltaPosition.x * 0.1618f;
                }

                break;
                default:
                if (Input.GetMouseButton(0)) {
                    // Previous minus current position, so the desktop pan turns opposite to the
                    // touch pan for the same drag direction.
                    delta_position = prev_position - Input.mousePosition;
                    prev_position = Input.mousePosition;

                    camera_rotation_target.x += delta_position.y * 0.1618f;
                    camera_rotation_target.y += delta_position.x * 0.1618f;
                } break;
            }

            // Pitch is clamped to ±55 degrees; yaw is not clamped.
            if (camera_rotation_target.x > 55) {
                camera_rotation_target.x = 55;
            } if (camera_rotation_target.x < -55) {
                camera_rotation_target.x = -55;
            }

        }

        // Easing runs every frame, even when not panning, and is applied only in modes 2 and 3, to
        // both the boat's camera and the drone camera.
        camera_rotation = Vector3.Lerp(camera_rotation, camera_rotation_target, 16f * GameManager.deltaTime);
        switch (camera_index) {
            case 2:
            GameManager.instance.current_boat.vcam_first_person.transform.localEulerAngles = camera_rotation;
            vcam_first_person_drone.transform.localEulerAngles = camera_rotation;
            break;
            case 3:
            GameManager.instance.current_boat.vcam_third_person.transform.localEulerAngles = camera_rotation;
            vcam_third_person_drone.transform.localEulerAngles = camera_rotation;
            break;
        }
    }

    public void touch_pan_hold() {
        panning = true;
        // Seeding prev_position with the current mouse position makes the first desktop pan delta
        // zero instead of a jump from an old position.
        prev_position = Input.mousePosition;
    }

    public void touch_pan_release() {
        panning = false;
    }

    public void warp() {
        // Terrain objects are reset and boats packed before the origin moves, then boats are
        // unpacked against the new origin.
        DataManager.instance.reset_terrain_objects();
        DataManager.instance.pack_boats();

        // The origin moves by minus the target's horizontal position, and its y is set to 0. An
        // origin at (0,0,0) with the target at (1000,5,200) becomes (−1000,0,−200).
        Vector3 offset = GameManager.instance.point_of_origin.transform.position - target.position;
        offset.y = 0;
        GameManager.instance.point_of_origin.transform.position = offset;
        
        DataManager.instance.unpack_boats();

        switch(ui_hud.instance.menu_state) {
            case menu_state.boat:
            case menu_state.drone:
            // In the boat and drone menus the camera blend is cut, so the jump is not animated.
            StartCoroutine(camera_warp_routine());
            break;
        }
    }

    public IEnumerator camera_warp_routine() {
        // Blend time stays 0 through two end-of-frame waits, then goes back to 0.618 seconds.
        GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0.618f;
    }

    /// <summary>
    /// Sets both the current and target minimum, so the zoom floor jumps at once, and raises the
    /// flag so the next Update recomputes the orbits. A value of 0.3 gives zoom_delta 0.7.
    /// </summary>
    public void orbit_snap(float value) {
        zoom_minimum = zoom_min_target = value;
        zoom_delta = 1 - zoom_min_target;
        flag_update_camera = true;
    }

    public void orbit_target(float value) {
        // Only the target changes, so Update() eases zoom_minimum toward it and raises the flag
        // itself while it moves; zoom_delta follows the new target at once.
        zoom_min_target = value;
        zoom_delta = 1 - zoom_min_target;
        flag_update_camera = false;
    }

    public void weather(weather_type type) {
        // Starts from day, so a type with no case below uses the day profile.
        weather_profile profile = day;
        switch (type) {
            case weather_type.dawn:
            profile = dawn;
            break;
            case weather_type.day:
            profile = day;
            break;
            case weather_type.evening:
            profile = evening;
            break;
            case weather_type.night:
            profile = night;
            break;
            case weather_type.cloudy_day:
            profile = cloudy_day;
            break;
            case weather_type.cloudy_night:
            profile = cloudy_night;
            break;
            case weather_type.cloudy_rain_night:
            profile = cloudy_rain_night;
            break;
            case weather_type.cloudy_rain_day:
            profile = cloudy_rain_day;
            break;
            case weather_type.cloudy_snow_night:
            profile = cloudy_snow_night;
            break;
            case weather_type.cloudy_snow_day:
            profile = cloudy_snow_day;
            break;
        }
        
        // Sun colour goes to the map's sun, while the pitch goes to this rig's sun; only the x
        // rotation changes.
        GameManager.instance.map.sun.color = profile.sun_color;
        Vector3 rot = sun.transform.localEulerAngles;
        rot.x = profile.sun_rotation;
        sun.transform.localEulerAngles = rot;
        var material = profile.skybox_material;
        // The same skybox material is set on both the rig's skybox and the map's sky dome.
        skybox.material = material;
        GameManager.instance.map.sky_dome.material = material;
        RenderSettings.ambientLight = profile.ambient_color;
        RenderSettings.customReflection = profile.cubemap;
        
        if (profile.lens_flare)
            lens_flare.enabled = true;
        else
            lens_flare.enabled = false;

        if (profile.rain) {
            rain.SetActive(true);
        } else {
            rain.SetActive(false);
        } if (profile.snow) {
            snow.SetActive(true);
        } else {
            snow.SetActive(false);
        }

        // A profile without a sound clears and stops the weather audio source.
        if (profile.sound != null) {
            AudioManager.instance.weather.clip = profile.sound;
            AudioManager.instance.weather.Play();
        }
        else {
            AudioManager.instance.weather.clip = null;
            AudioManager.instance.weather.Stop();
        }

        // With fog off, the fog ramp, fog colour and camera background keep whatever the last
        // fog-enabled profile set.
        if (profile.fog_enabled) {
            fog_renderer.SetTexture("_ColorRamp", profile.fog_texture);
            RenderSettings.fogColor = root_cam.backgroundColor = profile.fog_color;
        }

        if (profile.loot_spotlight_enabled)
            GameManager.instance.loot_scene.spot_light.SetActive(true);
        else
            GameManager.instance.loot_scene.spot_light.SetActive(false);
    }

    //Draw Distance
    //-------------
    public void update_draw_distance() {
        // Indices 0, 1 and 2 give 1750, 3000 and 4500 for entry 9 of the culling table. Any other
        // index keeps the previous distance, but update_values() still runs.
        switch(GameManager.instance.draw_distance_index) {
            case 0:
            culling.layerCullInfos[9].cullDistance = 1750;
            break;
            case 1:
            culling.layerCullInfos[9].cullDistance = 3000;
            break;
            case 2:
            culling.layerCullInfos[9].cullDistance = 4500;
            break;
        }

        culling.update_values();
    }
}
