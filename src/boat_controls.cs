/*
 * Drives the boat HUD while the player is on the water. It turns input from the throttle slider,
 * arrow buttons, steering knob or device tilt into rudder, throttle and thruster values on the
 * current boat's controller, and it keeps the gauges, inventory list, GPS, sonar, gear panel and
 * notification in step with the boat. load_metadata resets the panels and buttons from the boat's
 * gear, damage state and chosen control scheme, then rebuilds the inventory list. Button handlers
 * show or hide panels and pass actions on to GameManager, ui_hud, ZoneManager and SaveManager.
 * Update runs each frame to apply steering, refresh gauges, re-check docking, watch the deployed
 * line's length and raycast taps onto boats.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

public class boat_controls : MonoBehaviour
{
    // SEGMENT - Movement
    public LayerMask layermask; // Layermask to collide with; set to boat

    public Slider slider; // Throttle slider
    public UI_Knob knob; // Steering wheel knob
    public touchbox touchbox; // Main touch component for throttle/steering input
    public GameObject throttle; // Throttle slider base
    public GameObject thruster; // Thruster slider base
    public GameObject arrows; // Arrow controls
    public GameObject wheel; // Knob for steering control
    public GameObject tilt_icon; // Tilt to steer icon
    public GameObject tilt_assisted; // Assisted tilt icon
    public GameObject camera_pan_touchbox;

    // SEGMENT - Gear Info
    public GameObject gear; // Parent GameObject for gear button
    public Button gear_button;
    public GameObject gear_button_check;
    public GameObject gear_button_retrieve;
    public GameObject gear_retrieve_prompt;
    public Image gear_icon;
    public Image gear_guage;
    public TextMeshProUGUI gear_title;
    public TextMeshProUGUI gear_health;
    /// <summary>
    /// Pin the gear panel is showing. turn_on_gear sets it, and toggle_gear, toggle_check_gear,
    /// update_gear_display and Update's gear segment read it, so it must be assigned before any of
    /// them runs.
    /// </summary>
    public pin gear_pin;
    public GameObject gear_super_soaked;

    public GameObject retrieve;
    public GameObject drop_line;
    public TextMeshProUGUI line_remaining;

    public GameObject notification;
    /// <summary>
    /// Selects what tapping the notification does in toggle_notification. open_notification sets
    /// it, and while it is dock, Update rewrites the notification text every frame.
    /// </summary>
    public notification_type notification_type;
    public TextMeshProUGUI notification_text;

    public davit davit_rig;

    // SEGMENT - Inventory
    public GameObject inventory;
    public RectTransform inventory_content;

    public GameObject gps;
    public RectTransform gps_rt;
    public RectTransform gps_arrow_rt;

    // SEGMENT - Sonar
    public GameObject sonar;
    public Animator[] sonar_fish_bottom;
    public Animator[] sonar_fish_mid;
    public Animator[] sonar_fish_top;
    public Animator[] sonar_mud;

    public GameObject scanner; // Child of sonar: keeps track of retrieved fish
    public Image fuel_guage;
    public Image hull_guage;
    public Image scanner_guage;
    /// <summary>
    /// Value the scanner gauge eases toward in Update. Within this class it is only ever set to
    /// zero, by toggle_retrieve, when the retrieve panel opens.
    /// </summary>
    public float target_scanner_value;

    // SEGMENT - Overlay
    public System.Collections.Generic.List<tile_storage> storage_tiles;
    public System.Collections.Generic.List<tile_fish_entry> fish_entry_tiles;

    public GameObject button_inventory;
    public GameObject button_radio;

    public Button button_gps;
    public Button button_sonar;

    // SEGMENT - Speed Indicator
    public TextMeshProUGUI speed;

    // SEGMENT - Boat Preparation
    public Toggle button_thruster;
    public Toggle button_tools;
    public Toggle button_light;
    public Toggle button_paravene;
    public Button button_fishing;
    public Button button_dinghy;
    public Button button_repair;

    /// <summary>
    /// Distance from the longline pin to the boat, refreshed every frame while the drop-line panel
    /// is showing.
    /// </summary>
    public float distance;

    /// <summary>
    /// Recomputed every frame by Update while a dock notification is open; toggle_notification
    /// docks only when this is true.
    /// </summary>
    public bool docking_valid;

    /// <summary>
    /// The arrow buttons set it to -1, 0 or 1, and the knob can push it past 1. Update copies or
    /// blends it into the controller, depending on the control scheme.
    /// </summary>
    public float rudder; // Current steering settings
    public Vector3 currentAcceleration; // Current Gyroscope Acceleration
    /// <summary>
    /// Captured by toggle_recalibrate. Update subtracts it from the live reading, so tilt is
    /// measured from how the device was held at calibration.
    /// </summary>
    public Vector3 initialAcceleration; // Device orientation offset
    public float side_tilt; // Left and right tilt angle for gyroscope steering

    // SEGMENT - Sonar
    public float sonar_timer;

    /// <summary>
    /// Last touch read by Update. It is only read when exactly one finger is down, and then only
    /// the first touch.
    /// </summary>
    public Touch touch;

    /// <summary>
    /// Resets the HUD for the current boat. Everything optional is hidden first, and then the
    /// boat's davit rig, gear, menu state and damage decide what comes back. It ends by rebuilding
    /// the inventory list, so it is the call to make after the boat or its gear changes.
    /// </summary>
    public void load_metadata()
    {
        // Starts on the throttle layout; the thruster panel comes back only through
        // toggle_thrusters.
        thruster.SetActive(false);

        button_tools.isOn = false;

        // Hides the optional buttons before the gear checks below, so a button stays hidden unless
        // the boat qualifies for it.
        button_thruster.gameObject.SetActive(false);
        button_paravene.gameObject.SetActive(false);
        button_gps.gameObject.SetActive(false);
        button_sonar.gameObject.SetActive(false);

        gps.SetActive(false);
        sonar.SetActive(false);
        inventory.SetActive(false);

        // Makes the current device orientation the zero point for tilt steering, so tilt starts
        // neutral whenever the HUD loads.
        toggle_recalibrate();

        button_inventory.SetActive(true);
        button_repair.gameObject.SetActive(false);
        button_fishing.gameObject.SetActive(false);
        button_dinghy.gameObject.SetActive(false);

        // A boat with a davit rig gets the dinghy button instead of the fishing button. The dinghy
        // button is only usable while a boat is stored on the rig.
        if (GameManager.instance.current_boat.davit_rig != null)
        {
            button_dinghy.gameObject.SetActive(true);

            if (GameManager.instance.current_boat.stored_boat != null)
            {
                button_dinghy.interactable = true;
            }

            else
            {
                button_dinghy.interactable = false;
            }
        }

        else
        {
            button_fishing.gameObject.SetActive(true);
        }

        // Fishing stays visible but can't be pressed while the HUD is in the auto_soak menu state.
        if (ui_hud.instance.menu_state == menu_state.auto_soak)
        {
            button_fishing.interactable = false;
        }

        else
        {
            button_fishing.interactable = true;
        }

        // The minimap cameras go off with the hidden GPS panel; toggle_gps turns them back on.
        GameManager.instance.rig_camera.minimap_cam.gameObject.SetActive(false);
        GameManager.instance.rig_camera.vcam_minimap.gameObject.SetActive(false);

        // Map markers for boats are hidden and dropped from the list, so the map starts with none
        // of them.
        if (ui_hud.instance.map_menu.boat_markers != null)
        {
            for (int count = ui_hud.instance.map_menu.boat_markers.Count, i = 0; i < count; i++)
            {
                ui_hud.instance.map_menu.boat_markers[i].gameObject.SetActive(false);
            }

            ui_hud.instance.map_menu.boat_markers.Clear();
        }

        arrows.SetActive(false);
        wheel.SetActive(false);
        tilt_assisted.SetActive(false);
        tilt_icon.SetActive(false);

        // controls_index picks the steering UI: 0 arrows, 1 wheel, 2 arrows plus assisted tilt, 3
        // tilt only. Update reads the same index to decide how the rudder is computed. Any other
        // value leaves all four hidden.
        switch (GameManager.instance.controls_index)
        {
            case 0: // Arrows
                arrows.SetActive(true);
                break;

            case 1: // Wheel
                wheel.SetActive(true);
                break;

            case 2: // Assisted
                tilt_assisted.SetActive(true);
                arrows.SetActive(true);
                break;

            case 3: // Tilt
                tilt_icon.SetActive(true);
                break;
        }

        // Load Tools
        if (GameManager.instance.current_boat.gear_inventory.Count > 0)
        {
            // The tools toggle is usable only while the boat carries at least one piece of gear to
            // deploy.
            button_tools.interactable = true;
        }

        else
        {
            button_tools.interactable = false;
        }

        // Owning the gear (contains_gear) shows the button; having it equipped (gear_equipped,
        // below) makes it pressable.
        if (GameManager.instance.current_boat.contains_gear(gear_type.thruster))
        {
            button_thruster.gameObject.SetActive(true);
        }

        if (GameManager.instance.current_boat.contains_gear(gear_type.paravene))
        {
            button_paravene.gameObject.SetActive(true);
        }

        if (GameManager.instance.current_boat.gear_equipped(gear_type.paravene))
        {
            button_paravene.interactable = true;
        }

        else
        {
            button_paravene.interactable = false;
        }

        if (GameManager.instance.current_boat.gear_equipped(gear_type.thruster))
        {
            button_thruster.interactable = true;
        }

        else
        {
            button_thruster.interactable = false;
        }

        // The GPS and sonar buttons appear only when that gear is equipped. Otherwise they stay
        // hidden from the reset above and are also marked non-interactable.
        if (GameManager.instance.current_boat.gear_equipped(gear_type.gps))
        {
            button_gps.interactable = true;
            button_gps.gameObject.SetActive(true);
            button_gps.gameObject.SetActive(true);
        }

        else
        {
            button_gps.interactable = false;
        }

        if (GameManager.instance.current_boat.gear_equipped(gear_type.sonar))
        {
            button_sonar.interactable = true;
            button_sonar.gameObject.SetActive(true);
            button_sonar.gameObject.SetActive(true);
        }

        else
        {
            button_sonar.interactable = false;
        }
        
        // An out-of-fuel, totaled or broken-down boat gets no throttle or thruster. Only the
        // broken-down case offers the repair button.
        if (GameManager.instance.current_boat.out_of_fuel == true || GameManager.instance.current_boat.totaled == true || GameManager.instance.current_boat.broken_down == true)
        {
            disable_throttle();

            if (GameManager.instance.current_boat.broken_down == true)
            {
                button_repair.gameObject.SetActive(true);
            }
        }

        else
        {
            throttle.SetActive(true);
        }

        // Runs last, so the list reflects the boat's fish inventory after the reset.
        load_inventory();
    }

    /// <summary>
    /// Rebuilds the scrolling inventory list from pooled tiles. A total-storage tile comes first.
    /// Then each quota with a positive limit gets a header tile followed by one row per fish of
    /// that type. Tiles stack downward 85 units apart, and the content rect is resized to fit them.
    /// </summary>
    public void load_inventory()
    {
        // Hides the tiles from the previous build and forgets them, so repeated calls don't stack
        // duplicates.
        for (int index = 0; index < storage_tiles.Count; index++)
        {
            storage_tiles[index].gameObject.SetActive(false);
        }

        storage_tiles.Clear();

        for (int index = 0; index < fish_entry_tiles.Count; index++)
        {
            fish_entry_tiles[index].gameObject.SetActive(false);
        }

        fish_entry_tiles.Clear();

        // Get list from fish inventory
        System.Collections.Generic.List<fish_data> fish_list = new System.Collections.Generic.List<fish_data>(GameManager.instance.current_boat.fish_inventory.Values);
        // fish_list is a snapshot of the inventory dictionary's values. Rows follow its
        // enumeration order, and the same snapshot is scanned once per quota section.
        int count = fish_list.Count;

        // Add tiles
        tile_storage new_tile = null;
        tile_fish_entry new_entry = null;

        Vector2 pos = new Vector2();

        // Tile centres start at -42.5 and drop 85 each. With storage, fish-quota and two fish
        // rows, they land at -42.5, -127.5, -212.5 and -297.5, and tile_y ends at -382.5.
        float tile_y = -42.5f;

        // Add new total storage tile
        new_tile = ObjectManager.instance.tile_storage.GetPooledObject().GetComponent<tile_storage>();

        new_tile.title.text = "TOTAL STORAGE";
        // The casts make this a floating-point division, so 30 of 120 fills 0.25. A fish_capacity
        // of zero gives infinity or NaN here rather than an exception.
        new_tile.bar.fillAmount = (float)GameManager.instance.current_boat.current_fish_value / (float)GameManager.instance.current_boat.fish_capacity;
        new_tile.ratio.text = GameManager.instance.current_boat.current_fish_value.ToString() + "/" + GameManager.instance.current_boat.fish_capacity.ToString();

        new_tile.transform.SetParent(inventory_content.transform);

        pos = new_tile.rt.anchoredPosition;

        pos.x = 0.0f;
        pos.y = tile_y;

        tile_y -= 85.0f;

        new_tile.rt.anchoredPosition = pos;
        new_tile.rt.localScale = Vector3.one;

        storage_tiles.Add(new_tile);

        // Handle fish quota inventory
        if (GameManager.instance.current_boat.fish_quota > 0)
        {
            // This section only runs when the quota is positive, so its division never has a zero
            // denominator. Fish of this type get no rows when the quota is zero.
            new_tile = ObjectManager.instance.tile_storage.GetPooledObject().GetComponent<tile_storage>();

            new_tile.title.text = "FISH QUOTA";
            new_tile.bar.fillAmount = (float)GameManager.instance.current_boat.current_fish_quota / (float)GameManager.instance.current_boat.fish_quota;
            new_tile.ratio.text = GameManager.instance.current_boat.current_fish_quota.ToString() + "/" + GameManager.instance.current_boat.fish_quota.ToString();

            new_tile.transform.SetParent(inventory_content.transform);

            pos = new_tile.rt.anchoredPosition;

            pos.x = 0.0f;
            pos.y = tile_y;

            tile_y -= 85.0f;

            new_tile.rt.anchoredPosition = pos;
            new_tile.rt.localScale = Vector3.one;

            storage_tiles.Add(new_tile);

            for (int index = 0; index < count; index++)
            {
                fish_type type = fish_list[index].metadata.type;

                // Only the fish type is listed under this header; crustaceans and shellfish get
                // their own sections below, and any other type is never listed.
                if (type != fish_type.fish)
                {
                    continue;
                }

                new_entry = ObjectManager.instance.tile_fish_entry.GetPooledObject().GetComponent<tile_fish_entry>();

                new_entry.data = fish_list[index];

                new_entry.title.text = fish_list[index].metadata.name;
                new_entry.amount.text = fish_list[index].quantity.ToString() + " lbs";
                new_entry.icon.sprite = fish_list[index].metadata.sprite;

                new_entry.transform.SetParent(inventory_content.transform);

                pos = new_entry.rt.anchoredPosition;

                pos.x = 0.0f;
                pos.y = tile_y;

                tile_y -= 85.0f;

                new_entry.rt.anchoredPosition = pos;
                new_entry.rt.localScale = Vector3.one;

                fish_entry_tiles.Add(new_entry);
            }
        }

        // Handle crustacean quota inventory
        if (GameManager.instance.current_boat.crustacean_quota > 0)
        {
            // Same layout as the fish section, for crustaceans, shown only when the crustacean
            // quota is positive.
            new_tile = ObjectManager.instance.tile_storage.GetPooledObject().GetComponent<tile_storage>();

            new_tile.title.text = "CRUSTACEAN QUOTA";
            new_tile.bar.fillAmount = (float)GameManager.instance.current_boat.current_crustacean_quota / (float)GameManager.instance.current_boat.crustacean_quota;
            new_tile.ratio.text = GameManager.instance.current_boat.current_crustacean_quota.ToString() + "/" + GameManager.instance.current_boat.crustacean_quota.ToString();

            new_tile.transform.SetParent(inventory_content.transform);

            pos = new_tile.rt.anchoredPosition;

            pos.x = 0.0f;
            pos.y = tile_y;

            tile_y -= 85.0f;

            new_tile.rt.anchoredPosition = pos;
            new_tile.rt.localScale = Vector3.one;

            storage_tiles.Add(new_tile);

            for (int index = 0; index < count; index++)
            {
                fish_type type = fish_list[index].metadata.type;

                if (type != fish_type.crustaceans)
                {
                    continue;
                }

                new_entry = ObjectManager.instance.tile_fish_entry.GetPooledObject().GetComponent<tile_fish_entry>();

                new_entry.data = fish_list[index];
                new_entry.title.text = fish_list[index].metadata.name;
                new_entry.amount.text = fish_list[index].quantity.ToString() + " lbs";
                new_entry.icon.sprite = fish_list[index].metadata.sprite;

                new_entry.transform.SetParent(inventory_content.transform);

                pos = new_entry.rt.anchoredPosition;

                pos.x = 0.0f;
                pos.y = tile_y;

                tile_y -= 85.0f;

                new_entry.rt.anchoredPosition = pos;
                new_entry.rt.localScale = Vector3.one;

                fish_entry_tiles.Add(new_entry);
            }
        }

        // Handle shellfish quota inventory
        if (GameManager.instance.current_boat.shellfish_quota > 0)
        {
            // Same layout again, for shellfish, shown only when the shellfish quota is positive.
            new_tile = ObjectManager.instance.tile_storage.GetPooledObject().GetComponent<tile_storage>();

            new_tile.title.text = "SHELLFISH QUOTA";
            new_tile.bar.fillAmount = (float)GameManager.instance.current_boat.current_shellfish_quota / (float)GameManager.instance.current_boat.shellfish_quota;
            new_tile.ratio.text = GameManager.instance.current_boat.current_shellfish_quota.ToString() + "/" + GameManager.instance.current_boat.shellfish_quota.ToString();

            new_tile.transform.SetParent(inventory_content.transform);

            pos = new_tile.rt.anchoredPosition;

            pos.x = 0.0f;
            pos.y = tile_y;

            tile_y -= 85.0f;

            new_tile.rt.anchoredPosition = pos;
            new_tile.rt.localScale = Vector3.one;

            storage_tiles.Add(new_tile);

            for (int index = 0; index < count; index++)
            {
                fish_type type = fish_list[index].metadata.type;

                if (type != fish_type.shellfish)
                {
                    continue;
                }

                new_entry = ObjectManager.instance.tile_fish_entry.GetPooledObject().GetComponent<tile_fish_entry>();

                new_entry.data = fish_list[index];
                new_entry.title.text = fish_list[index].metadata.name;
                new_entry.amount.text = fish_list[index].quantity.ToString() + " lbs";
                new_entry.icon.sprite = fish_list[index].metadata.sprite;

                new_entry.transform.SetParent(inventory_content.transform);

                pos = new_entry.rt.anchoredPosition;

                pos.x = 0.0f;
                pos.y = tile_y;

                tile_y -= 85.0f;

                new_entry.rt.anchoredPosition = pos;
                new_entry.rt.localScale = Vector3.one;

                fish_entry_tiles.Add(new_entry);
            }
        }

        // Content height becomes the distance the stack reached. In the example above, that is
        // 382.5.
        pos = inventory_content.sizeDelta;

        pos.y = Mathf.Abs(tile_y);

        inventory_content.sizeDelta = pos;

        pos = inventory_content.anchoredPosition;

        // The content's vertical anchored position is set to the same final tile_y, which is
        // negative.
        pos.y = tile_y;

        inventory_content.anchoredPosition = pos;
    }

    public void throttle_left()
    {
        // The arrow buttons set the rudder to full left, full right or centre. Update forwards
        // this value to the controller each frame.
        rudder = -1.0f;
    }

    public void throttle_right()
    {
        rudder = 1.0f;
    }

    public void throttle_straight()
    {
        rudder = 0.0f;
    }

    public void reset_steering()
    {
        // 2 is the knob's centre value, as update_steering maps 2 to a rudder of zero. The
        // rotation is zeroed as well, so the wheel graphic returns to upright.
        knob.SetValue(2);
        rudder = 0.0f;
        knob.transform.localEulerAngles = Vector3.zero;
    }

    public void update_steering(float value)
    {
        // Maps knob values around a centre of 2 to the rudder with a 1.5 gain. A value of 3 gives
        // 0.75, 4 gives 1.5, and 0 gives -1.5.
        rudder = ((value - 2.0f) / 2.0f) * 1.5f;
    }

    public void bow_left()
    {
        // Unlike the rudder, thruster input is written straight to the controller rather than
        // through Update.
        GameManager.instance.current_boat.controller.input.bowThruster = -1.0f;
    }

    public void bow_right()
    {
        GameManager.instance.current_boat.controller.input.bowThruster = 1.0f;
    }

    public void bow_straight()
    {
        GameManager.instance.current_boat.controller.input.bowThruster = 0.0f;
    }

    /// <summary>
    /// Stern thruster counterpart of the bow handlers: -1, 1 or 0.
    /// </summary>
    public void stern_left()
    {
        GameManager.instance.current_boat.controller.input.sternThruster = -1.0f;
    }

    public void stern_right()
    {
        GameManager.instance.current_boat.controller.input.sternThruster = 1.0f;
    }

    public void stern_straight()
    {
        GameManager.instance.current_boat.controller.input.sternThruster = 0.0f;
    }

    public void toggle_camera_mode()
    {
        GameManager.instance.rig_camera.toggle_camera_mode();
    }

    /// <summary>
    /// While the inventory is open, the inventory, GPS and sonar opener buttons are hidden. Closing
    /// it shows all three again.
    /// </summary>
    public void toggle_inventory()
    {
        if (inventory.activeSelf == false)
        {
            inventory.SetActive(true);
            button_sonar.gameObject.SetActive(false);
            button_gps.gameObject.SetActive(false);
            button_inventory.SetActive(false);
        }

        else
        {
            inventory.SetActive(false);
            button_sonar.gameObject.SetActive(true);
            button_gps.gameObject.SetActive(true);
            button_inventory.SetActive(true);
        }
    }

    public void toggle_gps()
    {
        // Opening the GPS panel also enables the minimap cameras and refreshes the map pins, and
        // Update then scales and places pop-ups each frame.
        if (gps.activeSelf == false)
        {
            gps.SetActive(true);
            GameManager.instance.rig_camera.minimap_cam.gameObject.SetActive(true);
            GameManager.instance.rig_camera.vcam_minimap.gameObject.SetActive(true);

            ui_hud.instance.map_menu.update_pins();

            button_sonar.gameObject.SetActive(false);
            button_gps.gameObject.SetActive(false);
            button_inventory.SetActive(false);
        }

        else
        {
            gps.SetActive(false);
            GameManager.instance.rig_camera.minimap_cam.gameObject.SetActive(false);
            GameManager.instance.rig_camera.vcam_minimap.gameObject.SetActive(false);
            button_sonar.gameObject.SetActive(true);
            button_gps.gameObject.SetActive(true);
            button_inventory.SetActive(true);
        }
    }

    public void toggle_repair()
    {
        // Toggle minigame with minigame type and boat
        ui_hud.instance.minigame_menu.minigame_type = minigame_type.repair;

        // The repair type is assigned before the switch, so it is already in place when the
        // minigame menu is shown.
        ui_hud.instance.switch_menu(menu_state.minigame_menu);
    }

    public void toggle_sonar()
    {
        if (sonar.activeSelf == false)
        {
            // A ping is requested as the panel opens; afterwards Update pings again whenever
            // sonar_timer runs out.
            ZoneManager.instance.ping_sonar();

            sonar.SetActive(true);
            button_sonar.gameObject.SetActive(false);
            button_gps.gameObject.SetActive(false);
            button_inventory.SetActive(false);
        }

        else
        {
            sonar.SetActive(false);
            button_sonar.gameObject.SetActive(true);
            button_gps.gameObject.SetActive(true);
            button_inventory.SetActive(true);
        }
    }

    /// <summary>
    /// Bound to the light toggle: false forces the boat's lights off, true forces them on.
    /// </summary>
    public void toggle_lights(bool value)
    {
        if (value == false)
        {
            GameManager.instance.current_boat.force_lights_off();
        }

        else
        {
            GameManager.instance.current_boat.force_lights_on();
        }
    }

    public void toggle_dinghy()
    {
        // Load Menu; handles transitions
        ui_hud.instance.switch_menu(menu_state.dinghy_menu);
    }

    public void enable_lights()
    {
        // Setting isOn makes Unity's Toggle raise onValueChanged, so any handler bound to the
        // light toggle also runs.
        button_light.isOn = true;
    }

    public void disable_lights()
    {
        button_light.isOn = false;
    }

    public void toggle_recalibrate()
    {
        // Both fields get the same reading, so Update's difference is zero right after
        // calibration.
        currentAcceleration = initialAcceleration = Input.acceleration;
    }

    public void toggle_thrusters(bool value)
    {
        if (value == true)
        {
            // Zeroes the throttle before hiding its slider, so no throttle value is left on the
            // controller while the thruster panel is in use.
            force_throttle(0.0f);

            throttle.SetActive(false);
            thruster.SetActive(true);
        }

        else
        {
            throttle.SetActive(true);
            thruster.SetActive(false);
        }
    }

    public void toggle_tools(bool value)
    {
        // Opening the tools panel also makes it reload its contents; closing only hides it.
        if (value == false)
        {
            ui_hud.instance.tools.gameObject.SetActive(false);
        }

        else
        {
            ui_hud.instance.tools.gameObject.SetActive(true);
            ui_hud.instance.tools.load_metadata();
        }
    }

    /// <summary>
    /// Re-enables and unchecks the tools toggle. toggle_drop_line calls this once a line has been
    /// deployed.
    /// </summary>
    public void enable_tools()
    {
        button_tools.interactable = true;
        button_tools.isOn = false;
    }

    /// <summary>
    /// Locks the tools toggle and hides the tools panel.
    /// </summary>
    public void disable_tools()
    {
        button_tools.interactable = false;
        ui_hud.instance.tools.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both branches lock the paravene button until enable_paravene unlocks it. Update's dock check
    /// treats a locked button on a boat with the secondary rig as a paravene still moving.
    /// </summary>
    public void toggle_paravene(bool value)
    {
        if (value == false)
        {
            button_paravene.interactable = false;

            GameManager.instance.current_boat.secondary_rig.rig.arm_left.obi_controller.raise();
            GameManager.instance.current_boat.secondary_rig.rig.arm_right.obi_controller.raise();
        }

        else
        {
            button_paravene.interactable = false;
            GameManager.instance.current_boat.secondary_rig.rig.lower();
        }
    }

    public void enable_paravene()
    {
        button_paravene.interactable = true;
    }

    /// <summary>
    /// Leaves gameplay for the map. A pending line is dropped first, throttle is zeroed, and the
    /// boat and user data are saved. The current menu state is stored in gameplay_menu_state before
    /// the switch.
    /// </summary>
    public void toggle_map()
    {
        // Dropping the line here also clears the boat's longline_pin, which Update's drop-line
        // segment reads.
        if (drop_line.activeSelf == true)
        {
            toggle_drop_line();
        }

        gps.gameObject.SetActive(false);

        force_throttle(0.0f);

        SaveManager.instance.save_boat(GameManager.instance.current_boat);
        SaveManager.instance.save_user_data();

        ui_hud.instance.gameplay_menu_state = ui_hud.instance.menu_state;
        ui_hud.instance.switch_menu(menu_state.map);
    }

    public void toggle_radio()
    {
        // Plays the radio sound, stops the throttle and opens the radio menu on the info stripe.
        AudioManager.instance.Play("fx_radio", 1.0f);

        force_throttle(0.0f);

        ui_hud.instance.info_stripe.open_radio_menu();
    }

    /// <summary>
    /// Shows the gear panel again only while the pin's gear still has health above zero; otherwise
    /// the panel keeps its current visibility.
    /// </summary>
    public void update_gear_display()
    {
        if (gear_pin.gear_data.health > 0.0f)
        {
            turn_on_gear(gear_pin);
        }
    }

    /// <summary>
    /// Fills the gear panel for a pin. Trap-type pins show icon, title and health, plus either
    /// check and retrieve buttons or a retrieve prompt on the main button. Chest pins always show
    /// the prompt. The pin becomes gear_pin for the other gear handlers.
    /// </summary>
    public void turn_on_gear(pin pin)
    {
        gear.SetActive(true);

        gear_pin = pin;

        // Health text is hidden by default and only shown again for trap-type pins.
        gear_health.gameObject.SetActive(false);

        switch (pin.type)
        {
            case pin_type.trap:
                gear_health.gameObject.SetActive(true);

                gear_icon.sprite = pin.gear_data.metadata_gear.icon;
                gear_title.text = pin.gear_data.metadata_gear.title;

                // Health is shown rounded up to a whole percent: 0.234 becomes 24%. It turns red
                // at 0.25 or below.
                gear_health.text = Mathf.CeilToInt(pin.gear_data.health * 100.0f).ToString() + "%";

                if (pin.gear_data.health <= 0.25f)
                {
                    gear_health.color = Color.red;
                }

                else
                {
                    gear_health.color = Color.white;
                }

                // Non-longline traps and gill nets get separate check and retrieve buttons with
                // the main button locked. Longline traps and every other gear type use the main
                // button with the retrieve prompt.
                switch (pin.gear_data.metadata_gear.type)
                {
                    case gear_type.trap:
                        if (pin.gear_data.profile.is_longline == true)
                        {
                            gear_button_check.SetActive(false);
                            gear_button_retrieve.SetActive(false);
                            gear_retrieve_prompt.SetActive(true);
                            gear_button.interactable = true;
                        }
                        else
                        {
                            gear_button_check.SetActive(true);
                            gear_button_retrieve.SetActive(true);
                            gear_retrieve_prompt.SetActive(false);
                            gear_button.interactable = false;
                        }
                        break;

                    case gear_type.gill_net:
                        gear_button_check.SetActive(true);
                        gear_button_retrieve.SetActive(true);
                        gear_retrieve_prompt.SetActive(false);
                        gear_button.interactable = false;
                        break;

                    default:
                        gear_button_check.SetActive(false);
                        gear_button_retrieve.SetActive(false);
                        gear_retrieve_prompt.SetActive(true);
                        gear_button.interactable = true;
                        break;
                }

                break;

            case pin_type.chest:
                gear_icon.sprite = ui_hud.instance.icon_crate;
                gear_title.text = "BONUS CHEST";
                gear_button_check.SetActive(false);
                gear_button_retrieve.SetActive(false);
                gear_retrieve_prompt.SetActive(true);
                gear_button.interactable = true;
                break;
        }
    }

    /// <summary>
    /// Runs the main gear button's action. It hides the panel, then retrieves gear or claims a
    /// chest according to the pin and gear type. It finishes by asking the pickup sensor to queue
    /// the next pin and re-showing the panel if gear_pin still has health.
    /// </summary>
    public void toggle_gear()
    {
        gear.SetActive(false);

        switch (gear_pin.type)
        {
            case pin_type.trap:
                switch (gear_pin.gear_data.metadata_gear.type)
                {
                    case gear_type.trap:
                        if (gear_pin.gear_data.profile.is_longline == true)
                        {
                            ui_hud.instance.minigame_menu.minigame_type = minigame_type.retrieve;

                            ui_hud.instance.switch_menu(menu_state.minigame_menu);
                        }

                        else
                        {
                            // Non-longline traps, nets and dredges are collected directly with the
                            // pin's payout modifier, passing true. toggle_check_gear passes false
                            // for traps. Longlines, long_line and gill_net gear go to the retrieve
                            // minigame instead.
                            GameManager.instance.current_boat.pick_up_pin(gear_pin, gear_pin.calculate_payout_modifier(), true);
                        }

                        break;

                    case gear_type.net:
                    case gear_type.dredge:
                        GameManager.instance.current_boat.pick_up_pin(gear_pin, gear_pin.calculate_payout_modifier(), true);
                        break;

                    case gear_type.long_line:
                    case gear_type.gill_net:
                        ui_hud.instance.minigame_menu.minigame_type = minigame_type.retrieve;

                        ui_hud.instance.switch_menu(menu_state.minigame_menu);
                        break;
                }
                break;

            case pin_type.chest:
                // The chest pin is removed from the pickup sensor's list, the player is notified,
                // the chest object is hidden, and both the basic chest count and the career total
                // go up by one.
                GameManager.instance.current_boat.pickup_sensor.pin_list.Remove(gear_pin);

                ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_chest, "You've earned a chest! Claim your reward at the \"+\" menu.", null, false);

                AudioManager.instance.Play("fx_notify", 1.0f);

                GameManager.instance.chest.SetActive(false);
                GameManager.instance.chest_basic_count++;
                CareerManager.instance.add("total_chest_count", 1.0f);
                break;
        }

        // Queues the next pin whatever the branch, including pin and gear types that matched no
        // case above.
        GameManager.instance.current_boat.pickup_sensor.queue_next_pin();

        update_gear_display();
    }

    /// <summary>
    /// Check action: a trap is collected with false as the last argument and the panel refreshed,
    /// while a gill net opens the check minigame. Other types do nothing.
    /// </summary>
    public void toggle_check_gear() // Check longline, gill net
    {
        switch (gear_pin.type)
        {
            case pin_type.trap:
                switch (gear_pin.gear_data.metadata_gear.type)
                {
                    case gear_type.trap:
                        GameManager.instance.current_boat.pick_up_pin(gear_pin, gear_pin.calculate_payout_modifier(), false);

                        update_gear_display();
                        break;

                    case gear_type.gill_net:
                        ui_hud.instance.minigame_menu.minigame_type = minigame_type.check;

                        ui_hud.instance.switch_menu(menu_state.minigame_menu);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Tapping a hidden notification just shows it. Tapping a shown one runs the action for
    /// notification_type. Info and dinghy hide it and act; tender hides it and acts. Dock hides it
    /// and acts only when docking_valid is true, so an invalid dock leaves the message up.
    /// </summary>
    public void toggle_notification()
    { 
        if (notification.activeSelf == true)
        {
            switch (notification_type)
            {
                case notification_type.info:
                    notification.SetActive(false);
                    break;

                case notification_type.dock:

                    if (docking_valid == true)
                    {
                        notification.SetActive(false);

                        // After docking, a boat with fish on board goes to the transfer menu; an
                        // empty one is saved straight away.
                        GameManager.instance.current_boat_point.dock();

                        if (GameManager.instance.current_boat.current_fish_value > 0)
                        {
                            ui_hud.instance.switch_menu(menu_state.transfer);
                        }

                        else
                        {
                            SaveManager.instance.save_boat(GameManager.instance.current_boat);
                        }
                    }

                    break;

                case notification_type.dinghy:
                    notification.SetActive(false);

                    // davit_rig receives the current boat to load.
                    davit_rig.load_boat(GameManager.instance.current_boat);
                    break;

                case notification_type.tender:
                    notification.SetActive(false);

                    // Before the tender menu opens, the engine is stopped and the boat found by
                    // the tender sensor is stored on the current boat.
                    GameManager.instance.current_boat.stop_engine();
                    GameManager.instance.current_boat.stored_boat = GameManager.instance.current_boat.tender_sensor.obj.boat;

                    ui_hud.instance.switch_menu(menu_state.tender_menu);

                    AudioManager.instance.Play("fx_metal", 0.9f);
                    break;
            }
        }

        else
        {
            notification.SetActive(true);
        }
    }

    /// <summary>
    /// Two-step retrieve. Opening the panel resets the scanner gauge and target to zero and shows
    /// the scanner only if scanner gear is equipped. Closing it tells the boat to retrieve its
    /// gear.
    /// </summary>
    public void toggle_retrieve()
    {
        if (retrieve.activeSelf == true)
        {
            retrieve.SetActive(false);

            GameManager.instance.current_boat.retrieve_gear();
        }

        else
        {
            target_scanner_value = scanner_guage.fillAmount = 0.0f;

            retrieve.SetActive(true);

            if (GameManager.instance.current_boat.gear_equipped(gear_type.scanner) == true)
            {
                scanner.SetActive(true);
            }

            else
            {
                scanner.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The type is set before the panel is shown, so Update's dock check and toggle_notification
    /// act on the new type.
    /// </summary>
    public void open_notification(notification_type type, string text)
    {
        notification_type = type;
        notification_text.text = text;

        notification.SetActive(true);
    }

    public void close_notification()
    {
        notification.SetActive(false);
    }

    /// <summary>
    /// Copies the slider's value onto the controller's throttle.
    /// </summary>
    public void set_throttle(Slider slider)
    {
        GameManager.instance.current_boat.controller.input.throttle = slider.value;
    }

    public void force_throttle(float value)
    {
        // Writes the value to the controller and the slider together, so the visible slider
        // matches the throttle being forced.
        slider.value = GameManager.instance.current_boat.controller.input.throttle = value;
    }

    /// <summary>
    /// Deploys the pending longline. A pooled pin is placed at the boat and a floater at the trap
    /// spawn point, and the pin is loaded with the selected gear. The pin and the boat's
    /// longline_pin are linked as each other's child. The gear leaves the inventory, and the payout
    /// is computed before longline_pin is cleared. Update calls this automatically once the boat
    /// passes the line's length.
    /// </summary>
    public void toggle_drop_line()
    {
        // Hidden first, so Update stops reading longline_pin, which is set to null at the end.
        drop_line.SetActive(false);

        AudioManager.instance.Random("fx_splash_large");

        pin new_pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
        prop new_floater = ObjectManager.instance.floater_longline.GetPooledObject().GetComponent<prop>();

        new_pin.tag = "trap";
        new_pin.transform.SetParent(GameManager.instance.pins.transform);
        new_floater.transform.SetParent(GameManager.instance.extras.transform);

        new_pin.prop = new_floater;

        // The pin sits at the boat's position and the floater at its trap spawn point.
        new_pin.transform.position = GameManager.instance.current_boat.transform.position;
        new_floater.transform.position = GameManager.instance.current_boat.trap_spawnpoint.transform.position;

        ui_hud.instance.overlay.fade("GEAR DEPLOYED");

        GameManager.instance.current_boat.pin_list.Add(new_pin);

        // Uses the gear selected in the tools panel, which is removed from the gear inventory
        // further down.
        new_pin.load_metadata(ui_hud.instance.tools.selected_gear, new_floater);

        enable_tools();

        DataManager.instance.floaters.Add(new_floater.gameObject);

        // The new pin adopts the boat's longline pin as its child. The child is tagged and given
        // the same drop time, then registered on the map.
        new_pin.child = GameManager.instance.current_boat.longline_pin;
        new_pin.child.tag = "trap";
        new_pin.child.drop_time = new_pin.drop_time;

        ui_hud.instance.map_menu.register(new_pin.child);

        // Back-link so the longline pin and the new pin each reference the other.
        GameManager.instance.current_boat.longline_pin.child = new_pin;

        GameManager.instance.current_boat.gear_inventory.Remove(ui_hud.instance.tools.selected_gear);

        // Must run while longline_pin is still set, because the next line clears it.
        ZoneManager.instance.calculate_longline_payout(GameManager.instance.current_boat.longline_pin);

        GameManager.instance.current_boat.longline_pin = null;

        // Both objects end under the pins container. This replaces the extras parent the floater
        // was given above.
        new_pin.transform.SetParent(GameManager.instance.pins.transform);
        new_floater.transform.SetParent(GameManager.instance.pins.transform);
    }

    /// <summary>
    /// Runs every frame while this component is active. It applies steering for the current control
    /// scheme, updates the speed text, re-checks docking, watches the line length, updates the
    /// gear, fuel and hull gauges, drives sonar pings, GPS markers and the scanner gauge, and
    /// raycasts taps and clicks.
    /// </summary>
    public void Update()
    {
        // Tilt is the acceleration relative to the calibration reading, so the x axis grows as the
        // device is rolled sideways from its calibrated pose.
        currentAcceleration = Input.acceleration - initialAcceleration;
        side_tilt = (currentAcceleration.x) * 1.618f;

        switch (GameManager.instance.controls_index)
        {
            // Arrows and wheel pass the stored rudder through unchanged.
            case 0:
            case 1:
                GameManager.instance.current_boat.controller.input.rudder = rudder;
                break;

            case 2:
                // Assisted mode caps tilt at ±0.5 and adds half the arrow rudder. Right arrow (1)
                // with tilt 0.4 gives 0.9, and the total never exceeds ±1.
                if (Mathf.Abs(side_tilt) > 0.50f)
                {
                    side_tilt = 0.50f * Mathf.Sign(side_tilt);
                }

                GameManager.instance.current_boat.controller.input.rudder = rudder * 0.5f + side_tilt;
                break;

            case 3:
                // Tilt-only mode applies the 1.618 gain a second time and clamps to ±1. An x
                // change of 0.2 gives 0.3236, then 0.5236.
                side_tilt *= 1.618f;

                if (Mathf.Abs(side_tilt) > 1.0f)
                {
                    side_tilt = Mathf.Sign(side_tilt);
                }

                GameManager.instance.current_boat.controller.input.rudder = side_tilt;
                break;
        }

        // Absolute speed in knots with one decimal, so 7.36 or -7.36 both show "7.4".
        speed.text = string.Format("{0:F1}", Mathf.Abs(GameManager.instance.current_boat.controller.SpeedKnots));

        // SEGMENT - Notification: Dock
        if (notification.activeSelf == true && notification_type == notification_type.dock)
        {   
            // Dock blockers are checked in order: gear out for retrieval, then a line still to
            // drop, then a paravene that is down or still moving. The first one found sets the
            // message and blocks docking.
            if (retrieve.activeSelf == true)
            {
                docking_valid = false;
                notification_text.text = "Retrieve gear before docking";
            }

            else if (drop_line.activeSelf == true)
            {
                docking_valid = false;
                notification_text.text = "Drop line before docking";

            }
            
            else if (button_paravene.isOn == true || (button_paravene.interactable == false && GameManager.instance.current_boat.secondary_rig_equipped == true))
            {
                // A locked paravene button on a boat with the secondary rig counts as the paravene
                // still moving, because toggle_paravene locks the button in both directions.
                docking_valid = false;
                notification_text.text = "Retrieve paravene before docking";
            }

            else
            {
                docking_valid = true;
                notification_text.text = "Tap to dock boat.";
            }
        }

        // SEGMENT - Drop Line
        if (drop_line.activeSelf == true)
        {
            // flag_int is read as whole units. A line of 100 with the boat 37.6 away shows 62.
            distance = Vector3.Distance(GameManager.instance.current_boat.longline_pin.transform.position, GameManager.instance.current_boat.transform.position);
            int line_length = GameManager.instance.current_boat.longline_pin.gear_data.profile.flag_int;

            // flag_int acts as the maximum line length. Once the boat moves farther than this from
            // the longline pin, the line drops automatically, which clears longline_pin.
            if (distance > line_length)
            {
                toggle_drop_line();
            }

            line_remaining.text = ((int)(line_length - distance)).ToString();

            // SEGMENT - Unit localization
            if (GameManager.instance.imperial == true)
            {
                // Only the suffix changes with the unit setting; the number itself is not
                // converted.
                line_remaining.text += " yds";
            }

            else
            {
                line_remaining.text += " m";
            }
        }

        // SEGMENT - Gear Stat
        if (gear.activeSelf == true)
        {
            // If the shown pin is no longer in the pickup sensor's list, the sensor is asked to
            // queue another pin instead of refreshing the gauge.
            if (GameManager.instance.current_boat.pickup_sensor.pin_list.Contains(gear_pin) == false)
            {
                GameManager.instance.current_boat.pickup_sensor.queue_next_pin();
            }

            else
            {
                // Check for super-soaked
                if (gear_pin.super_soaked == true)
                {
                    // A super-soaked pin pins the gauge at full and shows its marker.
                    gear_guage.fillAmount = 1.0f;
                    gear_super_soaked.SetActive(true);
                }

                else
                {
                    gear_guage.fillAmount = gear_pin.calculate_fill();
                    gear_super_soaked.SetActive(false);
                }
                // Gauge colour by fill: below 0.25 red, below 0.5 blue, below 1 green, at 1 or
                // more orange. For example, 0.6 is green.
                if (gear_guage.fillAmount < 0.25f)
                {
                    gear_guage.color = Color.red;
                }

                else if (gear_guage.fillAmount < 0.5f)
                {
                    gear_guage.color = Color.blue;
                }

                else if (gear_guage.fillAmount < 1.0f)
                {
                    gear_guage.color = Color.green;
                }

                else if (gear_guage.fillAmount >= 1.0f)
                {
                    gear_guage.color = new Color(255.0f / 255.0f, 155.0f / 255.0f, 0.0f / 255.0f);
                }
            }
        }

        // SEGMENT - Boat Stats
        fuel_guage.fillAmount = GameManager.instance.current_boat.current_fuel_capacity / GameManager.instance.current_boat.fuel_capacity;

        // Fuel fill is current over capacity. It turns red below 0.15, so 12 of 100 shows red.
        if (fuel_guage.fillAmount < 0.15f)
        {
            fuel_guage.color = Color.red;
        }

        else
        {
            fuel_guage.color = Color.white;
        }

        // Hull health goes straight into the fill, and below 0.15 turns it red.
        hull_guage.fillAmount = GameManager.instance.current_boat.current_hull_health;

        if (hull_guage.fillAmount < 0.15f)
        {
            hull_guage.color = Color.red;
        }

        else
        {
            hull_guage.color = Color.white;
        }

        // SEGMENT - Sonar
        if (sonar.activeSelf == true)
        {
            // This class only counts the timer down and pings once it is at or below zero; it
            // never assigns sonar_timer a new value.
            sonar_timer -= GameManager.deltaTime;

            if (sonar_timer <= 0.0f)
            {
                ZoneManager.instance.ping_sonar();
            }
        }

        // SEGMENT - GPS
        if (gps.activeSelf == true)
        {
            // While the GPS panel is open, every map pop-up is drawn at half scale and
            // repositioned onto the minimap each frame.
            int count = ui_hud.instance.map_menu.pop_ups.Count;

            Vector3 scale = Vector3.one * 0.5f;

            for (int index = 0; index < count; index++)
            {
                ui_hud.instance.map_menu.pop_ups[index].rt.localScale = scale;

                ui_hud.instance.map_menu.pop_ups[index].update_position_minimap();
            }

            // The scale vector is reused to hold the arrow's angles, turning the arrow to the
            // boat's heading.
            scale = gps_arrow_rt.localEulerAngles;
            scale.z = GameManager.instance.current_boat.transform.eulerAngles.y;
            gps_arrow_rt.localEulerAngles = scale;
        }

        // Eases the scanner gauge toward its target by deltaTime of the gap per frame. From 0
        // toward 1 at deltaTime 0.02, it reads 0.02 after one frame. It snaps to the target once
        // within 0.001, so the check stops passing.
        if (scanner.activeSelf == true && target_scanner_value != scanner_guage.fillAmount)
        {
            scanner_guage.fillAmount = Mathf.Lerp(scanner_guage.fillAmount, target_scanner_value, GameManager.deltaTime);

            if (Mathf.Abs(target_scanner_value - scanner_guage.fillAmount) < 0.001f)
            {
                scanner_guage.fillAmount = target_scanner_value;
            }
        }

        // SEGMENT - Information Request: Check for raycast on boat
        if (Input.touchCount == 1)
        {
            // Only a single-finger touch at its Began phase is considered, so multi-touch gestures
            // don't open the boat switcher.
            touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = GameManager.instance.rig_camera.root_cam.ScreenPointToRay(touch.position);

                // Only colliders on layermask count. A hit opens the switch-boat stripe for the
                // boat on that collider's FloatingObject.
                if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, layermask))
                {
                    // A hit collider without a FloatingObject makes GetComponent return null, and
                    // the .boat access then throws. The empty catch discards that and any other
                    // exception from this call.
                    try
                    {
                        ui_hud.instance.info_stripe.open_switch_boat(hit.collider.GetComponent<FloatingObject>().boat);
                    }

                    catch
                    {

                    }
                }
            }
        }

        // Mouse path for the same boat raycast, using the left button press.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = GameManager.instance.rig_camera.root_cam.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, layermask))
            {
                try
                {
                    ui_hud.instance.info_stripe.open_switch_boat(hit.collider.GetComponent<FloatingObject>().boat);
                }

                catch
                {

                }
            }
        }
    }

    /// <summary>
    /// Hides both throttle and thruster panels, locks the thruster toggle and zeroes throttle
    /// through the HUD's boat_controls reference.
    /// </summary>
    public void disable_throttle()
    {
        throttle.SetActive(false);
        thruster.SetActive(false);
        button_thruster.interactable = false;

        ui_hud.instance.boat_controls.force_throttle(0.0f);
    }

    /// <summary>
    /// Opens the drone menu once the drone is unlocked; otherwise it offers the drone purchase.
    /// </summary>
    public void toggle_drone()
    {
        if (GameManager.instance.drone_unlocked == true)
        {
            ui_hud.instance.switch_menu(menu_state.drone);
        }

        else
        {
            ui_hud.instance.info_stripe.open_drone_purchase();
        }
    }
}
