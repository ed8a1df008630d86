/*
 * Exercises the map menu: pop-ups for marinas and boats, compass, zoom and touch panning, trap and
 * label toggles, waypoints, quick travel and port unlocking. at turns a world point into a tap
 * position through the map camera, pan_to stands for the player's drag, and near compares
 * positions within one unit. Each test that needs a boat at sea claims and deploys the trawler
 * through trawler_at_sea, which leaves it at (0, 20, 0).
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J19: the map's pins, controls, waypoints, quick travel and ports.
public class map_tests : game
{
    static GameManager gm => GameManager.instance;
    static map_menu menu => ui_hud.instance.map_menu;

    /// A tap on the map where it shows the point.
    public static string at(Vector3 p) { p = gm.map.camera_map.WorldToScreenPoint(p); return FormattableString.Invariant($"{p.x},{p.y}"); }

    /// The player drags the map until its centre is over the point.
    public static void pan_to(Vector3 p) { gm.map.target_position = p; scene.settle(); }

    static void near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1f, actual.ToString()); }

    static boat trawler_at_sea()
    {
        gm.claim_exclusive_boat = true;
        gm.claim_exclusive_boat_id = "trawler";
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_right");
        scene.tap("shop", "toggle_claim");
        scene.tap("dock", "deploy");
        return gm.current_boat;
    }

    [Fact]
    public void the_map_shows_a_pop_up_for_each_marina_and_the_boat_at_sea_and_back_drops_them()
    {
        var b = trawler_at_sea();
        scene.tap("ui_hud", "switch_menu", "map");
        // Only pop-ups active in the hierarchy are counted. Three marina location pins must show
        // their location content, and exactly one boat pin must point at the trawler.
        var shown = menu.pop_ups.Where(p => p.gameObject.activeInHierarchy).Select(p => p.pin).ToList();
        Assert.Equal(3, shown.Count(p => p.type == pin_type.location && p.pop_up.content_location.activeSelf));
        Assert.Same(b, Assert.Single(shown, p => p.type == pin_type.boat).boat);
        Assert.True(menu.button_quick_travel.gameObject.activeSelf);
        scene.tap("ui_hud", "back");
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        // Going back leaves the map for the boat menu and empties the pop-up list.
        Assert.Empty(menu.pop_ups);
    }

    [Fact]
    public void after_a_restart_the_boat_pop_up_takes_the_player_back_to_the_boat_left_at_sea()
    {
        var b = trawler_at_sea();
        // The boat is left 600 south of the origin before the restart.
        fleet.sail_to(b, new Vector3(0f, 20f, -600f));
        scene.tap("boat_controls", "toggle_map");
        restart();
        read_notices();
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("top_bar", "toggle_map");
        // After the restart the boat pop-up puts the player back driving the trawler. Two seconds
        // of throttle must move it north past −590 and burn fuel.
        scene.tap("pop_up_pin", "toggle_boat");
        b = gm.current_boat;
        Assert.Equal(("trawler", true, menu_state.boat), (b.id, b.driving, ui_hud.instance.menu_state));
        float fuel = b.current_fuel_capacity;
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(2f);
        Assert.True(b.transform.position.z > -590f && b.current_fuel_capacity < fuel, b.transform.position.ToString());
    }

    [Fact]
    public void the_compass_turns_the_map_zoom_stays_between_0_and_1_and_a_drag_pans_it()
    {
        scene.tap("ui_hud", "switch_menu", "map");
        // Three compass turns end facing east with the cursor's target yaw at 0, checked to one
        // decimal.
        foreach (var turn in new[] { "left", "left", "right" }) scene.tap("map_menu", "compass_rotate_" + turn);
        Assert.Equal(compass_direction.east, menu.direction);
        Assert.Equal(0f, gm.map.cursor_rotation_target.eulerAngles.y, 1);
        scene.tap("map_menu", "toggle_plus");
        // One plus then eleven minus clamps zoom_target at 1. After two seconds the camera reaches
        // y_max and the menu's zoom scale is 0.25.
        for (int i = 0; i < 11; i++) scene.tap("map_menu", "toggle_minus");
        Assert.Equal(1f, gm.map.zoom_target);
        EngineHost.run_seconds(2f);
        Assert.Equal(gm.map.y_max, gm.map.camera_map.transform.position.y, 0);
        Assert.Equal(Vector3.one * 0.25f, menu.zoom);

        // A drag is simulated over two frames: the touchbox is entered, and a touch begins at x
        // 400 and moves to 200. target_position.x must be about pan_speed_max × 200 /
        // Screen.width, so a width of 800 with pan_speed_max 40 would give 10, within 0.5.
        menu.touchbox.pointer_enter();
        Input.host_touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(400f, 300f) });
        EngineHost.frame();
        Input.host_touches[0] = new Touch { phase = TouchPhase.Moved, position = new Vector2(200f, 300f) };
        EngineHost.frame();
        Input.host_touches.Clear();
        Assert.Equal(gm.map.pan_speed_max * 200f / Screen.width, gm.map.target_position.x, 0.5);
    }

    [Fact]
    public void the_trap_and_label_buttons_show_and_hide_trap_and_region_pop_ups()
    {
        // A pooled pin is loaded with a trap_basic gear tied to the trawler and tagged "trap". A
        // region pin is marked discovered so its label can show.
        var trap = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
        var gear = new gear_data(DataManager.instance.gear_dictionary["trap_basic"]);
        gear.load_metadata(trawler_at_sea());
        trap.load_metadata(gear);
        trap.tag = "trap";
        var region = gm.discovery.GetComponentsInChildren<pin>().First(p => p.type == pin_type.region);
        region.discovered = true;
        scene.tap("ui_hud", "switch_menu", "map");
        Assert.Equal("North Banks", region.pop_up.content_text_value.text);
        var labels = new[] { "SHOW BOAT TRAPS", "HIDE ALL TRAPS", "SHOW ALL TRAPS", "SHOW BOAT TRAPS" };
        var shown = new[] { true, false, true, false };
        // Each toggle_traps tap must give the paired label text and trap visibility. The trap's
        // boat is cleared before the second tap, so later states apply to a trap with no boat.
        for (int i = 0; i < 4; i++)
        {
            if (i == 1) trap.boat = null;
            scene.tap("map_menu", "toggle_traps");
            Assert.Equal((labels[i], shown[i]), (menu.trap_toggle_label.text, trap.pop_up.content_trap.activeSelf));
        }
        // Setting isOn on the labels toggle directly is enough to hide and show the region's text.
        menu.button_labels.isOn = false;
        Assert.False(region.pop_up.content_text.activeSelf);
        menu.button_labels.isOn = true;
        Assert.True(region.pop_up.content_text.activeSelf);
    }

    [Fact]
    public void a_waypoint_is_placed_where_the_map_is_tapped_tracked_at_sea_within_4000_and_kept()
    {
        trawler_at_sea();
        scene.tap("ui_hud", "switch_menu", "map");
        // Zoomed fully out and settled, so a point 5000 away is on screen to tap.
        for (int i = 0; i < 10; i++) scene.tap("map_menu", "toggle_minus");
        EngineHost.run_seconds(2f);
        scene.tap("map_menu", "toggle_gps");
        scene.tap("map_menu", "place_waypoint", at(new Vector3(0f, 20f, -5000f)));
        Assert.False(menu.button_waypoint.activeSelf);
        var w = menu.waypoints[0];
        // The waypoint sits where tapped, the place button hides and the first slot is red.
        near(new Vector3(0f, 20f, -5000f), w.transform.position);
        Assert.Equal(Color.red, w.pin.pop_up.waypoint_icon.color);
        scene.tap("ui_hud", "back");
        // Back at sea with the boat at the origin, the tracked waypoint is drawn 4000 away in the
        // same direction. After restart the full 5000 position and the red colour return.
        near(new Vector3(0f, 20f, -4000f), w.transform.position);
        restart();
        near(new Vector3(0f, 20f, -5000f), menu.waypoints[0].transform.position);
        Assert.Equal(Color.red, menu.waypoints[0].color);
    }

    [Fact]
    public void five_waypoint_slots_refuse_a_sixth_and_a_freed_slot_is_used_again_in_its_colour()
    {
        scene.tap("ui_hud", "switch_menu", "map");
        // Five waypoints are placed 100 apart, so the sixth GPS tap is refused with the all-used
        // message.
        for (int i = 0; i < 5; i++)
        {
            scene.tap("map_menu", "toggle_gps");
            scene.tap("map_menu", "place_waypoint", at(new Vector3(100f * i, 20f, -300f)));
        }
        scene.tap("map_menu", "toggle_gps");
        Assert.False(menu.button_waypoint.activeSelf);
        Assert.StartsWith("All waypoints have been used.", ui_hud.instance.info_stripe.queue.Last().message);
        // Removing the third waypoint frees slot 2. The next placement goes there in green, at the
        // new spot.
        menu.waypoints[2].pin.pop_up.toggle_waypoint();
        scene.tap("map_menu", "toggle_gps");
        scene.tap("map_menu", "place_waypoint", at(new Vector3(0f, 20f, 400f)));
        Assert.Equal(Color.green, menu.waypoints[2].color);
        near(new Vector3(0f, 20f, 400f), menu.waypoints[2].transform.position);
    }

    [Fact]
    public void quick_travel_moves_the_boat_along_its_pivots_for_two_and_a_half_fuel_a_unit()
    {
        var b = trawler_at_sea();
        float fuel = b.current_fuel_capacity;
        scene.tap("ui_hud", "switch_menu", "map");
        scene.tap("map_menu", "toggle_quick_travel");
        // The pin is placed at (600, 20, 0) and dragged to (600, 20, 800). The path from the
        // origin runs 600 to the pivot and 800 beyond, 1400 in all, so fuel drops by 2.5 × 1400 =
        // 3500.
        pan_to(new Vector3(600f, 20f, 0f));
        scene.tap("map_menu", "toggle_place_pin");
        pan_to(new Vector3(600f, 20f, 800f));
        Assert.Equal("95%", menu.drag_pin.pop_up.content_fuel_amount.text);
        scene.tap("map_menu", "toggle_travel_here");
        near(new Vector3(600f, 20f, 800f), b.transform.position);
        Assert.Equal(fuel - 2.5f * 1400f, b.current_fuel_capacity, 2.0);
        // The trip wears the hull. The map reopens centred on the boat's new position.
        Assert.True(b.current_hull_health < 1f);
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        scene.tap("ui_hud", "switch_menu", "map");
        near(b.transform.position, gm.map.target_position);
    }

    [Fact]
    public void quick_travel_refuses_land_on_the_way_and_a_trip_past_the_fuel_and_back_cancels_it()
    {
        var b = trawler_at_sea();
        scene.tap("ui_hud", "switch_menu", "map");
        scene.tap("map_menu", "toggle_quick_travel");
        // A point 1500 north has land on the way, so the pin is refused with an INVALID LOCATION
        // caption.
        pan_to(new Vector3(0f, 20f, 1500f));
        scene.tap("map_menu", "toggle_travel_here");
        scene.tap("map_menu", "toggle_place_pin");
        Assert.Equal("INVALID LOCATION", ui_hud.instance.overlay.caption_text.text);
        // With fuel for 450 units, a point 500 away costs 1250 against 1125 available. It shows
        // 0%, and travel leaves the boat at the origin with the pin still placed.
        b.current_fuel_capacity = 2.5f * 450f;
        pan_to(new Vector3(500f, 20f, 0f));
        Assert.Equal("0%", menu.drag_pin.pop_up.content_fuel_amount.text);
        scene.tap("map_menu", "toggle_travel_here");
        Assert.Equal(new Vector3(0f, 20f, 0f), b.transform.position);
        Assert.Single(menu.quick_travel_pins);
        // Back cancels quick travel but stays on the map: the buttons reset and the pins are
        // cleared.
        scene.tap("ui_hud", "back");
        Assert.Equal(menu_state.map, ui_hud.instance.menu_state);
        Assert.True(menu.button_quick_travel.gameObject.activeSelf && !menu.button_travel_here.gameObject.activeSelf);
        Assert.Empty(menu.quick_travel_pins);
    }

    [Fact]
    public void a_locked_port_unlocks_for_25_gold_or_its_custom_cash_price_is_kept_and_go_here_docks_there()
    {
        var port = DataManager.instance.port_list[1];
        scene.tap("ui_hud", "switch_menu", "map");
        port.marker.GetComponent<pin>().pop_up.toggle_marina();
        Assert.Contains("port_header: UNLOCK PORT", scene.screen());
        // 24 gold is one short of 25, so the unlock opens the gold store and the port stays
        // locked. With 30, it costs 25 and leaves 5.
        gm.gold = 24;
        scene.tap("info_stripe", "toggle_port_unlock");
        Assert.Equal((menu_state.purchase_gold, true), (ui_hud.instance.menu_state, port.locked));
        scene.tap("ui_hud", "back");
        gm.gold = 30;
        scene.tap("info_stripe", "toggle_port_unlock");
        Assert.Equal((5, false), (gm.gold, port.locked));
        scene.tap("info_stripe", "open_port_dialog", "port_1_marker");
        // Go here makes the port's first boat point current and opens the dock. The unlock and the
        // current marina persist through restart.
        scene.tap("info_stripe", "toggle_port_go_here");
        Assert.Same(port.boat_points[0], gm.current_boat_point);
        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        restart();
        Assert.False(DataManager.instance.port_list[1].locked);
        Assert.Same(DataManager.instance.port_list[1], gm.current_marina);

        port = DataManager.instance.port_list[1];
        // The port is re-locked with a custom cash price of 3000. 2999 is refused, and 3500 pays,
        // leaving 500 and unlocking the port.
        port.locked = port.custom_price = true;
        port.cash_value = 3000;
        gm.cash = 2999;
        scene.tap("ui_hud", "switch_menu", "map");
        scene.tap("info_stripe", "open_port_dialog", "port_1_marker");
        Assert.Contains("port_price_gold: 15", scene.screen());
        scene.tap("info_stripe", "toggle_port_unlock");
        Assert.True(port.locked);
        gm.cash = 3500;
        scene.tap("info_stripe", "toggle_port_unlock");
        Assert.Equal((500f, false), (gm.cash, port.locked));
    }
}
