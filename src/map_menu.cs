/*
 * Runs the map screen: it keeps screen pop-ups for world pins, lays out the species chart tiles,
 * turns the compass, and drives two placement modes that share one drag pin held at the centre of
 * the map camera. In auto-soak mode, place_pin drops gear on water in range, Update checks any
 * second node each frame, toggle_place_pin commits it, and the soak methods run the payout. In
 * quick-travel mode, pivots chain back from the boat and toggle_travel_here moves the boat,
 * charging for the whole path. The trap toggle's label text doubles as the trap filter state that
 * register reads.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class map_menu : MonoBehaviour
{
    /// <summary>
    /// Inspector reference; nothing in this class reads it.
    /// </summary>
    public touchbox touchbox;

    public Animator compass;

    /// <summary>
    /// Current compass heading; the rotate methods step it around four values and the update and
    /// snap methods turn it into an animation state and a cursor angle.
    /// </summary>
    public compass_direction direction;

    /// <summary>
    /// The scroll contents for the three chart lists; load_charts parents one visibility tile per
    /// species into each and sizes each content to fit its tiles.
    /// </summary>
    public RectTransform fish_content;
    public RectTransform crustacean_content;
    public RectTransform shellfish_content;

    public TMPro.TextMeshProUGUI button_place_pin_message;

    /// <summary>
    /// Labels toggle; toggle_hide_all sets it off, and toggle_labels shows or hides region pop-ups
    /// for a given value.
    /// </summary>
    public UnityEngine.UI.Toggle button_labels;

    public GameObject button_waypoint;

    public GameObject button_place_drag_pin;
    public TMPro.TextMeshProUGUI button_place_drag_pin_text;

    public UnityEngine.UI.Button button_soak;
    public UnityEngine.UI.Button button_quick_travel;
    public UnityEngine.UI.Button button_travel_here;

    public GameObject button_place_pin;

    public GameObject button_continue;

    /// <summary>
    /// Its text is both the label and the trap filter state: "SHOW ALL TRAPS", "SHOW BOAT TRAPS" or
    /// "HIDE ALL TRAPS", checked by register and cycled by toggle_traps.
    /// </summary>
    public TMPro.TextMeshProUGUI trap_toggle_label;

    public bool visible_boat;
    public bool visible_location;

    /// <summary>
    /// Every tile made by load_charts; toggle_hide_all switches all of their toggles off.
    /// </summary>
    public List<tile_visibility> visibility_tiles;

    /// <summary>
    /// Pop-ups for the pins that passed register's filter, kept in pin type order; Update rescales
    /// and repositions each one every frame.
    /// </summary>
    public List<pop_up_pin> pop_ups;

    /// <summary>
    /// One marker per owned boat, rebuilt from scratch by each load_metadata call.
    /// </summary>
    public List<pin> boat_markers;

    /// <summary>
    /// Fixed slots for waypoints: a null slot is free, and its index picks the colour from
    /// waypoint_A to waypoint_E, so the array length caps how many can exist.
    /// </summary>
    public waypoint[] waypoints;

    /// <summary>
    /// Quick-travel pivots in the order they were added, so index 0 is the oldest;
    /// cancel_quick_travel always removes that one first.
    /// </summary>
    public List<pin> quick_travel_pins;
    /// <summary>
    /// Gear pins placed for the current auto soak; for two-node gear only the first node is added
    /// here, and it reaches the second through child.
    /// </summary>
    public List<pin> auto_soak_pins;

    /// <summary>
    /// The pin that follows the map centre while the drag button is shown; its child is the node it
    /// is measured from (a pivot, or the first node of two-node gear).
    /// </summary>
    public pin drag_pin;
    /// <summary>
    /// Result of Update's checks on the drag pin this frame; toggle_place_pin and
    /// toggle_travel_here do nothing useful while it is false.
    /// </summary>
    public bool drag_pin_valid;

    /// <summary>
    /// Summed length of all pivot-to-pivot segments already fixed in the quick-travel path, not
    /// counting the live segment from the drag pin to its child.
    /// </summary>
    public float base_quick_travel_distance;

    /// <summary>
    /// Pop-up scale Update works out from the map zoom each frame; register applies it at once so a
    /// new pop-up matches the others before the next frame.
    /// </summary>
    public Vector3 zoom;

    /// <summary>
    /// Layers used by all of the map ray and sphere casts; the hit collider's tag ("Water" or not)
    /// decides validity.
    /// </summary>
    public LayerMask layermask;

    /// <summary>
    /// Colours for waypoint slots 0 to 4 in order.
    /// </summary>
    public Color waypoint_A;
    public Color waypoint_B;
    public Color waypoint_C;
    public Color waypoint_D;
    public Color waypoint_E;

    /// <summary>
    /// Orders pop-ups by the underlying value of their pin type. List.Sort is not stable, so
    /// pop-ups of the same type may change order against each other between sorts.
    /// </summary>
    private static int sort_popup(pop_up_pin p1, pop_up_pin p2)
    {
        return p1.pin.type.CompareTo(p2.pin.type);
    }

    /// <summary>
    /// Adds a screen pop-up for a pin if it passes the current filter. With the GPS panel open only
    /// traps in the current boat's pin list get through; every other case returns. Otherwise boats
    /// must be deployed and not stored, lighthouses and regions must be discovered, and traps
    /// follow the trap toggle label.
    /// </summary>
    public void register(pin pin)
    {
        switch (pin.type)
        {
            case pin_type.boat:
                {
                    // Returning here leaves pin.pop_up as it was; no pop-up is taken for a
                    // filtered pin.
                    if (!pin.boat.deployed || pin.boat.stored || ui_hud.instance.boat_controls.gps.activeSelf)
                    {
                        return;
                    }
                    break;
                }
            case pin_type.trap:
                {
                    // For GPS the player needs to see all of the traps or all of their boat's traps
                    if (ui_hud.instance.boat_controls.gps.activeSelf)
                    {
                        // Can only see boat traps
                        if (!GameManager.instance.current_boat.pin_list.Contains(pin))
                        {
                            return;
                        }
                    }

                    // Main screen map button for traps
                    else
                    {
                        // Non traps are excluded : Don't show anything for the boat, or location, or waypoints, or auto soaks, or longlines etc.
                        if (pin.tag != "trap" || trap_toggle_label.text == "HIDE ALL TRAPS")
                        {
                            return;
                        }

                        // Only display current boat traps
                        if (trap_toggle_label.text == "SHOW BOAT TRAPS" && pin.boat != GameManager.instance.current_boat)
                        {
                            return;
                        }
                    }

                    break;
                }
            case pin_type.lighthouse:
                {
                    if (!pin.discovered || ui_hud.instance.boat_controls.gps.activeSelf)
                    {
                        return;
                    }
                    break;
                }
            case pin_type.region:
                {
                    if (!pin.discovered || ui_hud.instance.boat_controls.gps.activeSelf)
                    {
                        return;
                    }
                    break;
                }
            default:
                {
                    if (ui_hud.instance.boat_controls.gps.activeSelf)
                    {
                        return;
                    }
                    break;
                }
        }

        // Past the filter: take a pop-up from the pool and link it both ways with the pin, so
        // deregister can later find it through pin.pop_up.
        pop_up_pin popup = ObjectManager.instance.pop_up_pin.GetPooledObject().GetComponent<pop_up_pin>();
        popup.pin = pin;

        pin.pop_up = popup;
        popup.transform.SetParent(ui_hud.instance.overlay.pop_up);
        popup.transform.localScale = Vector3.one;
        popup.load_metadata();

        pop_ups.Add(popup);

        // Re-sort and renumber all siblings so the pop-up hierarchy follows pin type order; in
        // Unity UI later siblings draw on top, so higher types draw over lower ones. Example:
        // pop-ups of types 3, 1, 2 sort to 1, 2, 3 and get sibling indices 1, 2 and 3.
        pop_ups.Sort(sort_popup);

        popup.rt.localScale = zoom;

        popup.update_position();

        int count = pop_ups.Count;
        for (int i = 0; i < count; i++)
        {
            pop_ups[i].transform.SetSiblingIndex(i + 1);
        }
    }

    /// <summary>
    /// Undoes register for one pin. If its pop-up is not in pop_ups (the pin was filtered out or
    /// already removed), Remove returns false and nothing else happens.
    /// </summary>
    public void deregister(pin pin)
    {
        if (pop_ups.Remove(pin.pop_up))
        {
            // Clean up gps markers, these will exist at the same time as the pin
            if (pin.pop_up.content_pin_line != null)
            {
                pin.pop_up.content_pin_line.gameObject.SetActive(false);
            }
            pin.pop_up.content_pin_line = null;
            pin.pop_up.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes a type to every tracked pop-up; each pop-up decides for itself whether the type
    /// applies, and current_boat_only is only set by the trap toggle.
    /// </summary>
    public void show(pin_type type, bool current_boat_only = false)
    {
        int count = pop_ups.Count;
        for (int i = 0; i < count; i++)
        {
            pop_ups[i].show(type, current_boat_only);
        }
    }

    public void hide(pin_type type)
    {
        int count = pop_ups.Count;
        for (int i = 0; i < count; i++)
        {
            pop_ups[i].hide(type);
        }
    }

    /// <summary>
    /// Asks every tracked pop-up to reload its display data from its pin.
    /// </summary>
    public void update_pins()
    {
        int count = pop_ups.Count;
        for (int i = 0; i < count; i++)
        {
            pop_ups[i].load_metadata();
        }
    }

    /// <summary>
    /// Deactivates every tracked pop-up and its GPS line, then empties the list; the pins keep
    /// their pop_up references.
    /// </summary>
    public void flush_pins()
    {
        int count = pop_ups.Count;
        for (int i = 0; i < count; i++)
        {
            // Clean up gps markers, these will exist at the same time as the pin
            if (pop_ups[i].content_pin_line != null)
            {
                pop_ups[i].content_pin_line.gameObject.SetActive(false);
            }
            pop_ups[i].content_pin_line = null;
            pop_ups[i].gameObject.SetActive(false);
        }

        pop_ups.Clear();
    }

    /// <summary>
    /// Resets the map screen for a fresh open: hides the mode buttons, rebuilds boat markers, pulls
    /// pop-ups back under the overlay, stops waypoint tracking, then shows either the soak button
    /// or the quick-travel button for the current menu state.
    /// </summary>
    public void load_metadata()
    {
        button_soak.gameObject.SetActive(false);
        button_quick_travel.gameObject.SetActive(false);
        button_continue.gameObject.SetActive(false);
        button_place_pin.SetActive(false);
        button_waypoint.SetActive(false);

        if (boat_markers == null)
        {
            boat_markers = new List<pin>();
        }

        // Old markers are deactivated before the list is cleared so none stay visible once it
        // stops tracking them.
        int boats = boat_markers.Count;
        for (int i = 0; i < boats; i++)
        {
            boat_markers[i].gameObject.SetActive(false);
        }

        boat_markers.Clear();

        int pops = pop_ups.Count;
        for (int i = 0; i < pops; i++)
        {
            // Pop-ups may have been moved under another parent while the screen was closed; they
            // go back under the overlay before any are drawn.
            pop_ups[i].transform.SetParent(ui_hud.instance.overlay.pop_up);
        }

        boats = DataManager.instance.owned_boats.Count;

        pin p = null;
        for (int i = 0; i < boats; i++)
        {
            p = ObjectManager.instance.boat_marker.GetPooledObject().GetComponent<pin>();
            p.transform.position = DataManager.instance.owned_boats[i].transform.position;
            p.boat = DataManager.instance.owned_boats[i];
            boat_markers.Add(p);
        }

        disable_waypoint_tracking();

        // Auto-soak mode shows the range ring around the current boat. Its x and z scale is the
        // range in km times 10; for a 2 km range the ring scale is 20, while place_pin and Update
        // allow up to 2000 units from the boat.
        if (ui_hud.instance.menu_state == menu_state.auto_soak)
        {
            button_soak.gameObject.SetActive(true);
            GameManager.instance.boat_range.SetActive(true);

            Vector3 position = GameManager.instance.current_boat.transform.position;
            // The ring is placed at y = 0 so it sits at the base level of the map rather than at
            // the boat's height.
            position.y = 0f;
            GameManager.instance.boat_range.transform.position = position;

            Vector3 scale = Vector3.one;
            scale.x = scale.z = GameManager.instance.current_boat.auto_soak_range_km * 10f;
            GameManager.instance.boat_range.transform.localScale = scale;
        }
        else if (GameManager.instance.current_boat != null && ui_hud.instance.gameplay_menu_state != menu_state.dock)
        {
            button_quick_travel.gameObject.SetActive(true);
        }

        update_pins();
    }

    /// <summary>
    /// Builds the three chart lists and starts pop_ups as a new empty list. Each list stacks tiles
    /// downward: the first at y = -30, each next 55 lower. For three fish the tiles sit at -30, -85
    /// and -140, y ends at -195, and the content gets height 195 and anchored y -195.
    /// </summary>
    public void load_charts()
    {
        Vector2 anchor;

        const float start = -30f;
        const float offset = -55f;

        // visibility_tiles is only created when null and is appended to, so calling this again
        // adds a second set of tiles to it.
        if (visibility_tiles == null)
        {
            visibility_tiles = new List<tile_visibility>();
        }

        pop_ups = new List<pop_up_pin>();

        float y = start;

        anchor = new Vector2();

        tile_visibility tile = null;

        int fish_count = DataManager.instance.fish.Count;
        for (int i = 0; i < fish_count; i++)
        {
            tile = ObjectManager.instance.tile_visibility.GetPooledObject().GetComponent<tile_visibility>();
            tile.transform.SetParent(fish_content.transform);
            tile.load_metadata(DataManager.instance.fish[i]);

            anchor = tile.rt.anchoredPosition;
            anchor.x = 0f;
            anchor.y = y;
            y += offset;
            tile.rt.anchoredPosition = anchor;
            tile.rt.localScale = Vector3.one;

            visibility_tiles.Add(tile);
        }

        // The content height is the absolute of where the next tile would go, which covers the
        // final tile plus the top margin.
        anchor = fish_content.sizeDelta;
        anchor.y = Mathf.Abs(y);
        fish_content.sizeDelta = anchor;

        anchor = fish_content.anchoredPosition;
        anchor.y = y;
        fish_content.anchoredPosition = anchor;

        // Each list restarts at the top, because every category has its own scroll content.
        y = start;

        // Swap to Crustaceans
        int crustacean_count = DataManager.instance.crustaceans.Count;
        for (int i = 0; i < crustacean_count; i++)
        {
            tile = ObjectManager.instance.tile_visibility.GetPooledObject().GetComponent<tile_visibility>();
            tile.transform.SetParent(crustacean_content.transform);
            tile.load_metadata(DataManager.instance.crustaceans[i]);

            anchor = tile.rt.anchoredPosition;
            anchor.x = 0f;
            anchor.y = y;
            y += offset;
            tile.rt.anchoredPosition = anchor;
            tile.rt.localScale = Vector3.one;

            visibility_tiles.Add(tile);
        }

        anchor = crustacean_content.sizeDelta;
        anchor.y = Mathf.Abs(y);
        crustacean_content.sizeDelta = anchor;

        anchor = crustacean_content.anchoredPosition;
        anchor.y = y;
        crustacean_content.anchoredPosition = anchor;
        
        y = start;

        // Swap to Shellfish
        int shellfish_count = DataManager.instance.shellfish.Count;
        for (int i = 0; i < shellfish_count; i++)
        {
            tile = ObjectManager.instance.tile_visibility.GetPooledObject().GetComponent<tile_visibility>();
            tile.transform.SetParent(shellfish_content.transform);
            tile.load_metadata(DataManager.instance.shellfish[i]);

            anchor = tile.rt.anchoredPosition;
            anchor.x = 0f;
            anchor.y = y;
            y += offset;
            tile.rt.anchoredPosition = anchor;
            tile.rt.localScale = Vector3.one;

            visibility_tiles.Add(tile);
        }

        anchor = shellfish_content.sizeDelta;
        anchor.y = Mathf.Abs(y);
        shellfish_content.sizeDelta = anchor;

        anchor = shellfish_content.anchoredPosition;
        anchor.y = y;
        shellfish_content.anchoredPosition = anchor;
    }

    /// <summary>
    /// Each time the map opens the compass is reset to north with no blend, so the cursor starts at
    /// the same heading.
    /// </summary>
    public void OnEnable()
    {
        direction = compass_direction.north;
        snap_compass_direction();
    }

    /// <summary>
    /// Steps the heading one way round: north, west, south, east, back to north.
    /// compass_rotate_left walks the same cycle in reverse.
    /// </summary>
    public void compass_rotate_right()
    {
        switch (direction)
        {
            case compass_direction.north:
                direction = compass_direction.west;
                break;
            case compass_direction.east:
                direction = compass_direction.north;
                break;
            case compass_direction.south:
                direction = compass_direction.east;
                break;
            case compass_direction.west:
                direction = compass_direction.south;
                break;
        }

        update_compass_direction();
    }

    public void compass_rotate_left()
    {
        switch (direction)
        {
            case compass_direction.north:
                direction = compass_direction.east;
                break;
            case compass_direction.east:
                direction = compass_direction.south;
                break;
            case compass_direction.south:
                direction = compass_direction.west;
                break;
            case compass_direction.west:
                direction = compass_direction.north;
                break;
        }

        update_compass_direction();
    }

    /// <summary>
    /// Blends the compass animation over 0.24 seconds and sets only the cursor's target rotation,
    /// leaving the map to turn the cursor toward it. Y angles: north -90, east 0, south -270, west
    /// -180.
    /// </summary>
    public void update_compass_direction()
    {
        switch (direction)
        {
            case compass_direction.north:
                compass.CrossFade("north", 0.24f);
                GameManager.instance.map.cursor_rotation_target.eulerAngles = new Vector3(0.0f, -90f, 0.0f);
                break;
            case compass_direction.east:
                compass.CrossFade("east", 0.24f);
                GameManager.instance.map.cursor_rotation_target.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                break;
            case compass_direction.south:
                compass.CrossFade("south", 0.24f);
                GameManager.instance.map.cursor_rotation_target.eulerAngles = new Vector3(0.0f, -270f, 0.0f);
                break;
            case compass_direction.west:
                compass.CrossFade("west", 0.24f);
                GameManager.instance.map.cursor_rotation_target.eulerAngles = new Vector3(0.0f, -180f, 0.0f);
                break;
        }
    }

    /// <summary>
    /// Same mapping as update_compass_direction, but it plays the state at once and sets the cursor
    /// and its target together, so there is no turn to wait for.
    /// </summary>
    public void snap_compass_direction()
    {
        switch (direction)
        {
            case compass_direction.north:
                compass.Play("north");
                GameManager.instance.map.cursor_rotation_target.eulerAngles = GameManager.instance.map.cursor.eulerAngles = new Vector3(0.0f, -90f, 0.0f);
                break;
            case compass_direction.east:
                compass.Play("east");
                GameManager.instance.map.cursor_rotation_target.eulerAngles = GameManager.instance.map.cursor.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                break;
            case compass_direction.south:
                compass.Play("south");
                GameManager.instance.map.cursor_rotation_target.eulerAngles = GameManager.instance.map.cursor.eulerAngles = new Vector3(0.0f, -270f, 0.0f);
                break;
            case compass_direction.west:
                compass.Play("west");
                GameManager.instance.map.cursor_rotation_target.eulerAngles = GameManager.instance.map.cursor.eulerAngles = new Vector3(0.0f, -180f, 0.0f);
                break;
        }
    }

    private void Update()
    {
        // Pop-ups shrink as the map zoom value grows: scale = (1 - zoom) * 0.618, never below
        // 0.25. At zoom 0 the scale is 0.618, at 0.5 it is 0.309, and from about 0.6 up it is held
        // at 0.25.
        zoom = Vector3.one * Mathf.Max(0.25f, (1f - GameManager.instance.map.zoom) * 0.618f);

        int count = pop_ups.Count;
        for (int i = 0; i < count; i++)
        {
            pop_ups[i].rt.localScale = zoom;
            pop_ups[i].update_position();
        }

        // While a drag pin is active it is moved under the centre of the map camera and checked
        // for validity every frame.
        if (button_place_drag_pin.gameObject.activeSelf)
        {
            Ray ray = GameManager.instance.map.camera_map.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            // A sphere cast of radius 10 rather than a thin ray, so the centre point still finds a
            // surface at small gaps between colliders.
            RaycastHit[] hits = Physics.SphereCastAll(ray, 10, Mathf.Infinity, layermask);
            count = hits.Length;
            if (count > 0)
            {
                float current_distance = Mathf.Infinity;
                float distance = 0f;
                string tag = string.Empty;
                Vector3 point = Vector3.zero;
                GameObject terrain = hits[0].collider.gameObject;
                // The hit point nearest the camera is used as the surface seen at the centre,
                // since cast results do not come in a set order.
                for (int i = 0; i < count; i++)
                {
                    distance = Vector3.Distance(hits[i].point, GameManager.instance.map.camera_map.transform.position);
                    if (distance < current_distance)
                    {
                        current_distance = distance;
                        terrain = hits[i].collider.gameObject;
                        tag = hits[i].collider.tag;
                        point = hits[i].point;
                    }
                }

                drag_pin.transform.position = point;

                drag_pin_valid = true;

                // Only water counts; any other tag on the nearest surface makes the spot invalid
                // before the range checks run.
                switch (tag)
                {
                    case "Water":
                        break;
                    default:
                        {
                            drag_pin_valid = false;
                            break;
                        }
                }

                // Range limits
                float distance_to_boat = Vector3.Distance(point, GameManager.instance.current_boat.transform.position);
                float distance_to_child = Vector3.Distance(point, drag_pin.child.transform.position);
                // The travel button being shown marks quick-travel mode; otherwise the drag pin is
                // the second node of auto-soak gear.
                if (button_travel_here.gameObject.activeSelf)
                {
                    // Costs
                    drag_pin.pop_up.content_pin_fuel.SetActive(true);

                    // Fuel left is the current fuel minus 2.5 per unit of path (live segment plus
                    // fixed segments), as a share of full capacity. With capacity 100, fuel 75 and
                    // a 10-unit path, cost is 25 and the label shows 50%; at 0 or below the spot
                    // is invalid and shows 0%.
                    float cost = 2.5f * (Vector3.Distance(drag_pin.transform.position, drag_pin.child.transform.position) + base_quick_travel_distance);
                    float remaining = (GameManager.instance.current_boat.current_fuel_capacity - cost) / GameManager.instance.current_boat.fuel_capacity;
                    if (remaining <= 0)
                    {
                        drag_pin_valid = false;
                        drag_pin.pop_up.content_fuel_amount.text = "0%";
                    }
                    else
                    {
                        drag_pin.pop_up.content_fuel_amount.text = Mathf.CeilToInt(remaining * 100f).ToString() + "%";
                    }
                }
                else
                {
                    // Check boat range
                    if (distance_to_boat > GameManager.instance.current_boat.auto_soak_range_km * 1000f || distance_to_child > drag_pin.gear_data.profile.flag_int)
                    {
                        drag_pin_valid = false;
                    }
                }

                // Check for land between the child pin and the dragged pin
                ray = new Ray(drag_pin.child.transform.position, (drag_pin.transform.position - drag_pin.child.transform.position).normalized);
                hits = Physics.RaycastAll(ray, Vector3.Distance(drag_pin.child.transform.position, drag_pin.transform.position), layermask);
                count = hits.Length;
                if (count > 0)
                {
                    // If there are any terrain hits then the ray is intersecting a land mass
                    // So it is an invalid location
                    for (int i = 0; i < count; i++)
                    {
                        // Water hits are skipped; one hit with any other tag is enough to make the
                        // spot invalid.
                        switch (hits[i].collider.tag)
                        {
                            case "Water":
                                continue;
                        }

                        drag_pin_valid = false;
                    }
                }

                // The pop-up colour shows the result to the player: white when valid, red when
                // not.
                if (drag_pin_valid)
                {
                    drag_pin.pop_up.white();
                }
                else
                {
                    drag_pin.pop_up.red();
                }
            }
        }
    }

    /// <summary>
    /// Steps the zoom target down by 0.1, held at 0; lower values give larger pop-ups in Update.
    /// toggle_minus steps it up and holds it at 1.
    /// </summary>
    public void toggle_plus()
    {
        GameManager.instance.map.zoom_target -= 0.1f;
        if (GameManager.instance.map.zoom_target < 0f)
        {
            GameManager.instance.map.zoom_target = 0f;
        }
    }

    public void toggle_minus()
    {
        GameManager.instance.map.zoom_target += 0.1f;
        if (GameManager.instance.map.zoom_target > 1f)
        {
            GameManager.instance.map.zoom_target = 1f;
        }
    }

    /// <summary>
    /// Closes the waypoint button if open; otherwise opens it only when a waypoint slot is free,
    /// and tells the player when all slots are used.
    /// </summary>
    public void toggle_gps()
    {
        if (button_waypoint.activeSelf)
        {
            button_waypoint.SetActive(false);
        }
        else
        {
            int index = find_empty_waypoint();

            if (index >= 0)
            {
                button_waypoint.SetActive(true);
            }
            else
            {
                ui_hud.instance.info_stripe.send_message("All waypoints have been used. You can remove waypoints by tapping them on the map screen.", null);
            }
        }
    }

    public void toggle_labels(bool value)
    {
        if (value)
        {
            show(pin_type.region);
        }
        else
        {
            hide(pin_type.region);
        }
    }

    /// <summary>
    /// Cycles the trap filter: SHOW ALL TRAPS, then SHOW BOAT TRAPS (current boat only), then HIDE
    /// ALL TRAPS, then back. Any other label text goes to SHOW ALL TRAPS. register reads the same
    /// text for pins added later.
    /// </summary>
    public void toggle_traps()
    {
        if (trap_toggle_label.text == "SHOW ALL TRAPS")
        {
            trap_toggle_label.text = "SHOW BOAT TRAPS";
            show(pin_type.trap, true);
        }
        else if (trap_toggle_label.text == "SHOW BOAT TRAPS")
        {
            trap_toggle_label.text = "HIDE ALL TRAPS";
            hide(pin_type.trap);
        }
        else
        {
            trap_toggle_label.text = "SHOW ALL TRAPS";
            show(pin_type.trap);
        }
    }

    /// <summary>
    /// Starts quick travel: swaps the quick-travel button for travel and pivot buttons, fixes a
    /// first pivot at the boat, and links a new drag pin to it. The fixed path length starts at
    /// zero.
    /// </summary>
    public void toggle_quick_travel()
    {
        button_quick_travel.gameObject.SetActive(false);
        button_travel_here.gameObject.SetActive(true);
        button_place_drag_pin.gameObject.SetActive(true);
        button_place_drag_pin_text.text = "PIVOT";

        // Add a pin where the boat currently is
        pin pivot = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
        pivot.transform.position = GameManager.instance.current_boat.transform.position;
        pivot.tag = "pivot";
        pivot.transform.SetParent(GameManager.instance.pins.transform);
        pivot.load_auto_soak_metadata(null);
        quick_travel_pins.Add(pivot);

        // Zeroed so the path cost covers only this trip's segments.
        base_quick_travel_distance = 0f;

        // Instantiate a pin for the current touch on screen
        drag_pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
        drag_pin.transform.position = GameManager.instance.transform.position;
        drag_pin.load_auto_soak_metadata(null);
        drag_pin.tag = "flag";
        drag_pin.transform.SetParent(GameManager.instance.pins.transform);
        drag_pin.child = pivot;
    }

    /// <summary>
    /// Completes quick travel if the current spot is valid: moves the boat, charges fuel and hull
    /// for the whole path, releases the dock, then clears all pivots and the drag pin and leaves
    /// the screen.
    /// </summary>
    public void toggle_travel_here()
    {
        if (!drag_pin_valid)
        {
            return;
        }

        boat boat = GameManager.instance.current_boat;

        Vector3 point = drag_pin.transform.position;

        // Set new location
        GameManager.instance.current_boat.transform.position = point;
        boat.last_location = point;

        // Apply nav costs
        float distance = Vector3.Distance(drag_pin.transform.position, drag_pin.child.transform.position) + base_quick_travel_distance;
        GameManager.instance.current_boat.current_fuel_capacity -= 2.5f * distance;
        if (!GameManager.instance.current_boat.perk_indestructible)
        {
            GameManager.instance.current_boat.current_hull_health -= distance / GameManager.instance.current_boat.hull_deterioration_distance * GameManager.instance.current_boat.boat_deterioration_rate;
        }

        // Remove notification
        ui_hud.instance.boat_controls.close_notification();

        // The boat has left its dock point, so the dock sensor's boat reference is cleared before
        // the point itself is dropped.
        if (GameManager.instance.current_boat_point != null)
        {
            GameManager.instance.current_boat_point.sensor_dock.boat = null;
        }

        GameManager.instance.current_boat_point = null;

        // cancel_quick_travel removes one pivot per call, oldest first, and on the last call also
        // resets the buttons and frees the drag pin, so it runs once per pivot.
        int pin_count = quick_travel_pins.Count;

        while (pin_count > 0)
        {
            cancel_quick_travel();
            pin_count -= 1;
        }

        quick_travel_pins.Clear();

        ui_hud.instance.back();
    }

    /// <summary>
    /// Removes the oldest pivot and subtracts its segment from the fixed length. When none are left
    /// it ends quick-travel mode: restores the buttons and frees the drag pin. It reads index 0, so
    /// it expects at least one pivot.
    /// </summary>
    public void cancel_quick_travel()
    {
        if (quick_travel_pins[0].child != null)
        {
            base_quick_travel_distance -= Vector3.Distance(quick_travel_pins[0].transform.position, quick_travel_pins[0].child.transform.position);
        }
        quick_travel_pins[0].free_resources();
        deregister(quick_travel_pins[0]);
        quick_travel_pins.Remove(quick_travel_pins[0]);

        if (quick_travel_pins.Count == 0)
        {
            button_quick_travel.gameObject.SetActive(true);
            button_travel_here.gameObject.SetActive(false);
            button_place_drag_pin.gameObject.SetActive(false);
            button_place_drag_pin_text.text = "PIVOT";
            deregister(drag_pin);
            drag_pin.free_resources();
        }
    }

    /// <summary>
    /// Turns every species chart, region labels and trap pop-ups off together, and sets the trap
    /// label to match so register also filters out new traps.
    /// </summary>
    public void toggle_hide_all()
    {
        ZoneManager.instance.toggle_hide_all();

        int count = visibility_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            visibility_tiles[i].toggle.isOn = false;
        }

        button_labels.isOn = false;
        trap_toggle_label.text = "HIDE ALL TRAPS";
        hide(pin_type.trap);
    }

    /// <summary>
    /// Places a waypoint at a local position under the pins parent, in the first free slot, with
    /// that slot's colour. The position is set after parenting, so it is local to the pins object.
    /// </summary>
    public void place_waypoint(Vector3 localPosition)
    {
        int index = find_empty_waypoint();

        waypoint waypoint = ObjectManager.instance.waypoint.GetPooledObject().GetComponent<waypoint>();
        pin pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();

        pin.type = pin_type.waypoint;
        pin.tag = "Untagged";

        waypoint.pin = pin;
        waypoint.index = index;
        pin.transform.SetParent(GameManager.instance.pins.transform);
        waypoint.transform.SetParent(GameManager.instance.pins.transform);
        waypoint.transform.localPosition = pin.transform.localPosition = localPosition;

        switch (index)
        {
            case 0:
                {
                    waypoint.set_color(waypoint_A);
                    break;
                }
            case 1:
                {
                    waypoint.set_color(waypoint_B);
                    break;
                }
            case 2:
                {
                    waypoint.set_color(waypoint_C);
                    break;
                }
            case 3:
                {
                    waypoint.set_color(waypoint_D);
                    break;
                }
            case 4:
                {
                    waypoint.set_color(waypoint_E);
                    break;
                }
        }

        pin.waypoint = waypoint;
        waypoints[index] = waypoint;
    }

    /// <summary>
    /// Places a waypoint where a pointer press hits the map, like the Vector3 overload but at a
    /// world position. The button closes and user data is saved whether or not anything was hit.
    /// </summary>
    public void place_waypoint(BaseEventData data)
    {
        PointerEventData pointer_data = (PointerEventData)data;

        Ray ray = GameManager.instance.map.camera_map.ScreenPointToRay(pointer_data.pressPosition);
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, layermask);
        // RaycastAll returns hits in no guaranteed order; the nearest is the surface actually seen.
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        if (hits.Length > 0)
        {
            int index = find_empty_waypoint();

            waypoint waypoint = ObjectManager.instance.waypoint.GetPooledObject().GetComponent<waypoint>();
            pin pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();

            pin.type = pin_type.waypoint;
            pin.tag = "Untagged";

            // The nearest hit after the sort is used, so the waypoint lands on the surface the
            // player saw.
            waypoint.transform.position = pin.transform.position = hits[0].point;
            waypoint.pin = pin;
            waypoint.index = index;
            pin.transform.SetParent(GameManager.instance.pins.transform);
            waypoint.transform.SetParent(GameManager.instance.pins.transform);

            switch (index)
            {
                case 0:
                    {
                        waypoint.set_color(waypoint_A);
                        break;
                    }
                case 1:
                    {
                        waypoint.set_color(waypoint_B);
                        break;
                    }
                case 2:
                    {
                        waypoint.set_color(waypoint_C);
                        break;
                    }
                case 3:
                    {
                        waypoint.set_color(waypoint_D);
                        break;
                    }
                case 4:
                    {
                        waypoint.set_color(waypoint_E);
                        break;
                    }
            }

            pin.waypoint = waypoint;
            waypoints[index] = waypoint;
        }

        button_waypoint.SetActive(false);

        SaveManager.instance.save_user_data();
    }

    /// <summary>
    /// Frees the waypoint's slot so find_empty_waypoint can reuse it, then hides both objects and
    /// drops the pop-up.
    /// </summary>
    public void remove_waypoint(waypoint w)
    {
        waypoints[w.index] = null;
        w.pin.gameObject.SetActive(false);
        w.gameObject.SetActive(false);
        deregister(w.pin);
    }

    /// <summary>
    /// Removes one placed gear pin and its linked second node, if any, from the soak list, the
    /// screen and the boat. Nets and dredges go back to the gear inventory; other gear types do
    /// not.
    /// </summary>
    public void remove_auto_soak(pin pin)
    {
        auto_soak_pins.Remove(pin);
        pin.gameObject.SetActive(false);
        deregister(pin);
        GameManager.instance.current_boat.remove_pin(pin);

        // Nets and dredges go back into the boat's gear inventory
        switch (pin.gear_data.metadata_gear.type)
        {
            case gear_type.net:
            case gear_type.dredge:
                {
                    GameManager.instance.current_boat.gear_inventory.Add(pin.gear_data);
                    break;
                }
        }

        if (pin.child != null)
        {
            auto_soak_pins.Remove(pin.child);
            pin.child.gameObject.SetActive(false);
            deregister(pin.child);
            GameManager.instance.current_boat.remove_pin(pin.child);
        }
    }

    /// <summary>
    /// Applies a penalty through apply_blue_chip_penalty with the same arguments as queue_payout,
    /// asks every soak pin for a super soak, and plays the long clock spin.
    /// </summary>
    public void super_soak_pins()
    {
        GameManager.instance.apply_blue_chip_penalty(1, true);

        int count = auto_soak_pins.Count;
        for (int i = 0; i < count; i++)
        {
            auto_soak_pins[i].super_soak();
        }

        ui_hud.instance.overlay.clock.gameObject.SetActive(true);
        ui_hud.instance.overlay.clock.Play("spin_long");
    }

    /// <summary>
    /// Starts a normal soak on every placed pin and locks the screen to the Continue button: tools,
    /// back and soak are hidden so the player cannot leave or add gear mid-soak.
    /// </summary>
    public void queue_payout()
    {
        ui_hud.instance.tools.gameObject.SetActive(false);
        int count = auto_soak_pins.Count;
        for (int i = 0; i < count; i++)
        {
            auto_soak_pins[i].soak();
        }

        ui_hud.instance.top_bar.button_back.gameObject.SetActive(false);
        button_soak.gameObject.SetActive(false);
        button_continue.SetActive(true);

        GameManager.instance.apply_blue_chip_penalty(1, true);

        ui_hud.instance.overlay.clock.gameObject.SetActive(true);
    }

    /// <summary>
    /// Plays the payout sounds, then has each soak pin total its catch and its pop-up show the
    /// fish.
    /// </summary>
    public void show_payout()
    {
        AudioManager.instance.Play("fx_cash_register", 1);
        AudioManager.instance.Play("fx_splash_emerge", 1);

        int count = auto_soak_pins.Count;
        for (int i = 0; i < count; i++)
        {
            auto_soak_pins[i].aggregate_auto_soak_total();
            auto_soak_pins[i].pop_up.load_fish();
        }
    }

    /// <summary>
    /// Results are loaded before cancel_auto_soak, since that removes every soak pin and leaves the
    /// screen.
    /// </summary>
    public void finish_auto_soak()
    {
        ui_hud.instance.transfer.load_auto_soak_results();

        cancel_auto_soak();

        DataManager.instance.reset_terrain_objects();
    }

    /// <summary>
    /// Removes pins one at a time from the front and re-reads the count each time, because
    /// remove_auto_soak can also take a pin's linked node out of the list.
    /// </summary>
    public void cancel_auto_soak()
    {
        int count = auto_soak_pins.Count;
        while (count > 0)
        {
            remove_auto_soak(auto_soak_pins[0]);
            count = auto_soak_pins.Count;
        }

        auto_soak_pins.Clear();

        ui_hud.instance.back();
    }

    /// <summary>
    /// Turns tracking off on every placed waypoint; empty slots are skipped.
    /// enable_waypoint_tracking is the same pass turning it on.
    /// </summary>
    public void disable_waypoint_tracking()
    {
        int count = waypoints.Length;
        for (int i = 0; i < count; i++)
        {
            if (waypoints[i] != null)
            {
                waypoints[i].tracking = false;
            }
        }
    }

    public void enable_waypoint_tracking()
    {
        int count = waypoints.Length;
        for (int i = 0; i < count; i++)
        {
            if (waypoints[i] != null)
            {
                waypoints[i].tracking = true;
            }
        }
    }

    /// <summary>
    /// Returns the lowest free slot index, or -1 when every slot holds a waypoint.
    /// </summary>
    public int find_empty_waypoint()
    {
        int count = waypoints.Length;
        for (int i = 0; i < count; i++)
        {
            if (waypoints[i] == null)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Drops the selected gear where the player pressed. The nearest surface must be water and
    /// within the boat's range, or a message is shown and nothing is placed. Traps are paid out and
    /// used up at once; long lines, gill nets, nets and dredges place a first node and start a drag
    /// pin for the second.
    /// </summary>
    public void place_pin(BaseEventData data)
    {
        PointerEventData pointer_data = (PointerEventData)data;

        Ray ray = GameManager.instance.map.camera_map.ScreenPointToRay(pointer_data.pressPosition);
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, layermask);

        int count = hits.Length;
        if (count > 0)
        {
            float current_distance = Mathf.Infinity;
            float distance = 0f;
            string tag = string.Empty;
            Vector3 point = Vector3.zero;
            GameObject terrain = hits[0].collider.gameObject;
            // Nearest hit to the camera, as in Update, because raycast results come in no set
            // order.
            for (int i = 0; i < count; i++)
            {
                distance = Vector3.Distance(hits[i].point, GameManager.instance.map.camera_map.transform.position);
                if (distance < current_distance)
                {
                    current_distance = distance;
                    terrain = hits[i].collider.gameObject;
                    tag = hits[i].collider.tag;
                    point = hits[i].point;
                }
            }

            switch (tag)
            {
                case "Water":
                    break;
                default:
                    {
                        ui_hud.instance.overlay.fade("Invalid location");
                        return;
                    }
            }

            // Range is km times 1000 in world units: a 2 km range rejects any spot more than 2000
            // units from the boat.
            if (Vector3.Distance(point, GameManager.instance.current_boat.transform.position) > GameManager.instance.current_boat.auto_soak_range_km * 1000f)
            {
                ui_hud.instance.overlay.fade("Out of range");
                return;
            }

            Vector3 vec = Vector3.zero;

            pin pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
            pin.transform.position = point;

            switch (ui_hud.instance.tools.selected_gear.metadata_gear.type)
            {
                case gear_type.trap:
                    {
                        AudioManager.instance.Random("fx_splash_large");
                        pin.tag = "trap";
                        pin.transform.SetParent(GameManager.instance.pins.transform);
                        pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        // Traps need no second node, so the payout is worked out and the gear
                        // removed from inventory at placement.
                        ZoneManager.instance.payout(pin);
                        GameManager.instance.current_boat.gear_inventory.Remove(ui_hud.instance.tools.selected_gear);
                        ui_hud.instance.tools.load_metadata();
                        break;
                    }
                case gear_type.long_line:
                    {
                        AudioManager.instance.Random("fx_splash_large");
                        pin.tag = "longline";
                        pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        pin.transform.SetParent(GameManager.instance.pins.transform);

                        // Tool instance now becomes the first "cancel" child node terminus
                        drag_pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                        drag_pin.tag = "longline";
                        drag_pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        drag_pin.transform.SetParent(GameManager.instance.pins.transform);

                        button_soak.gameObject.SetActive(false);

                        // The two nodes point at each other: Update measures the drag pin from its
                        // child, and remove_auto_soak reaches the second node through the first.
                        drag_pin.child = pin;
                        pin.child = drag_pin;

                        ui_hud.instance.tools.gameObject.SetActive(false);

                        // Show the user they are dragging the 2nd node to place the longline
                        button_place_drag_pin.gameObject.SetActive(true);
                        button_place_drag_pin_text.text = "PLACE LONGLINE";

                        GameManager.instance.trap_range.SetActive(true);
                        vec = pin.transform.position;
                        vec.y = 0f;
                        GameManager.instance.trap_range.transform.position = vec;
                        float ring_scale;
                        vec = Vector3.one;
                        // The ring scale is the gear's flag_int over 100, the same value Update
                        // uses as the maximum node distance. For flag_int 250 the ring scale is
                        // 2.5.
                        vec.z = ring_scale = ui_hud.instance.tools.selected_gear.profile.flag_int / 100f;
                        vec.x = ring_scale;
                        GameManager.instance.trap_range.transform.localScale = vec;

                        break;
                    }
                case gear_type.gill_net:
                    {
                        AudioManager.instance.Random("fx_splash_large");
                        pin.tag = "longline";
                        pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        pin.transform.SetParent(GameManager.instance.pins.transform);

                        // Tool instance now becomes the first "cancel" child node terminus
                        drag_pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                        drag_pin.tag = "longline";
                        drag_pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        drag_pin.transform.SetParent(GameManager.instance.pins.transform);

                        button_soak.gameObject.SetActive(false);

                        drag_pin.child = pin;
                        pin.child = drag_pin;

                        ui_hud.instance.tools.gameObject.SetActive(false);

                        // Show the user they are dragging the 2nd node to place the gill net
                        button_place_drag_pin.gameObject.SetActive(true);
                        button_place_drag_pin_text.text = "PLACE GILL NET";

                        GameManager.instance.trap_range.SetActive(true);
                        vec = pin.transform.position;
                        vec.y = 0f;
                        GameManager.instance.trap_range.transform.position = vec;
                        float ring_scale;
                        vec = Vector3.one;
                        vec.z = ring_scale = ui_hud.instance.tools.selected_gear.profile.flag_int / 100f;
                        vec.x = ring_scale;
                        GameManager.instance.trap_range.transform.localScale = vec;

                        break;
                    }
                case gear_type.net:
                case gear_type.dredge:
                    {
                        AudioManager.instance.Random("fx_splash_large");
                        pin.tag = "longline";
                        pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        pin.transform.SetParent(GameManager.instance.pins.transform);

                        // Tool instance now becomes the first "cancel" child node terminus
                        drag_pin = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                        drag_pin.tag = "longline";
                        drag_pin.load_auto_soak_metadata(ui_hud.instance.tools.selected_gear);
                        drag_pin.transform.SetParent(GameManager.instance.pins.transform);

                        button_soak.gameObject.SetActive(false);

                        drag_pin.child = pin;
                        pin.child = drag_pin;

                        ui_hud.instance.tools.gameObject.SetActive(false);

                        // Show the user they are dragging the 2nd node to set the drag
                        button_place_drag_pin.gameObject.SetActive(true);
                        button_place_drag_pin_text.text = "SET DRAG";

                        GameManager.instance.trap_range.SetActive(true);
                        vec = pin.transform.position;
                        vec.y = 0f;
                        GameManager.instance.trap_range.transform.position = vec;
                        // Nets and dredges use a fixed ring scale of 5 instead of a gear value.
                        vec = Vector3.one;
                        vec.x = vec.z = 5f;
                        GameManager.instance.trap_range.transform.localScale = vec;

                        break;
                    }
            }
            
            // Only the first node is added to auto_soak_pins; the drag pin stays linked to it
            // through child.
            button_place_pin.gameObject.SetActive(false);
            auto_soak_pins.Add(pin);
        }

        ui_hud.instance.tools.load_metadata();
    }

    /// <summary>
    /// Soaks only when gear has been placed. With two or more auto soaks left the super-soak dialog
    /// is offered; otherwise the normal soak starts at once.
    /// </summary>
    public void toggle_soak()
    {
        if (auto_soak_pins.Count > 0)
        {
            if (GameManager.instance.auto_soaks_remaining >= 2)
            {
                ui_hud.instance.info_stripe.open_super_soak_dialog();
            }
            else
            {
                queue_payout();
            }
        }
        else
        {
            ui_hud.instance.info_stripe.send_message("No traps have been deployed yet. Place traps on the map using the buttons on the bottom of the screen", null);
        }
    }

    /// <summary>
    /// One button, two modes: placed soak pins mean it commits the second node of auto-soak gear,
    /// none mean it adds a quick-travel pivot. Both do nothing but show a message while the drag
    /// pin is invalid.
    /// </summary>
    public void toggle_place_pin()
    {
        if (auto_soak_pins.Count > 0)
        {
            if (drag_pin_valid)
            {
                // The payout is worked out on the first node once the second is fixed; drag_pin is
                // then cleared so Update's checks no longer apply to it.
                ZoneManager.instance.calculate_longline_payout(drag_pin.child);

                AudioManager.instance.Random("fx_splash_large");

                drag_pin = null;

                button_place_drag_pin.gameObject.SetActive(false);
                button_soak.gameObject.SetActive(true);
                GameManager.instance.trap_range.gameObject.SetActive(false);
                ui_hud.instance.tools.gameObject.SetActive(true);
                GameManager.instance.current_boat.gear_inventory.Remove(ui_hud.instance.tools.selected_gear);
                ui_hud.instance.tools.load_metadata();
            }
            else
            {
                ui_hud.instance.overlay.fade("INVALID LOCATION");
            }
        }
        else
        {
            if (drag_pin_valid)
            {
                // The new pivot goes where the drag pin is and is put between it and the old
                // child: drag pin to new pivot to old child. Example: a pivot at the boat, then
                // one 300 away (fixed length 300), then one 400 further (fixed length 700).
                pin child = drag_pin.child;
                pin pivot = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                pivot.transform.position = drag_pin.transform.position;
                pivot.tag = "pivot";
                pivot.transform.SetParent(GameManager.instance.pins.transform);
                pivot.load_auto_soak_metadata(null);
                quick_travel_pins.Add(pivot);
                base_quick_travel_distance += Vector3.Distance(child.transform.position, pivot.transform.position);
                pivot.child = child;
                drag_pin.child = pivot;
            }
            else
            {
                ui_hud.instance.overlay.fade("INVALID LOCATION");
            }
        }
    }

    /// <summary>
    /// Only opens the fish population dialog; the restore itself happens in that dialog.
    /// </summary>
    public void toggle_restore_fish()
    {
        ui_hud.instance.info_stripe.open_fish_population_dialog();
    }
}
