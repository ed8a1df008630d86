/*
 * Checks play at sea by driving the game through UI taps (scene.tap), then reading singleton state
 * after engine frames have run. The helpers build a start for each test. A skiff is bought at the
 * shop with gold granted for it, and cash is granted for dock purchases. Gear is bought on the
 * upgrade screen and the boat is deployed. Tests then move the boat with fleet.sail_to or throttle
 * taps plus EngineHost.run_seconds. Soak time is faked by backdating pin drop times instead of
 * waiting. Fuel, tow and catch checks compare exact numbers, so price, capacity and payout tables
 * feed straight into these asserts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J8-J10 at sea: driving a boat, setting and pulling traps, working rigs and long lines.
public class sea_tests : game
{
    /// <summary>
    /// These properties read the singletons on every access and cache nothing.
    /// </summary>
    static GameManager gm => GameManager.instance;
    static boat_controls controls => ui_hud.instance.boat_controls;
    static menu_state menu => ui_hud.instance.menu_state;
    /// <summary>
    /// Returns the first zone listed under the fish id, which the catch asserts treat as the ground
    /// under the boat.
    /// </summary>
    static zone ground(string id) { return ZoneManager.instance.fish_zones[id][0]; }
    // Moves a ground's hot spots far off, so each stretch of a line over it pays the floor.
    public static void clear_hot_spots(string id) { foreach (var h in ground(id).hot_spots) h.transform.position = new Vector3(0f, 20f, -5000f); }
    /// <summary>
    /// Berth i of the first marina, where the tow test expects a towed boat to end up.
    /// </summary>
    static boat_point berth(int i) { return DataManager.instance.marina_list[0].boat_points[i]; }
    /// <summary>
    /// Gives 0 when the species is not in the hold yet, so asserts can run before anything is
    /// caught.
    /// </summary>
    static int fish(boat b, string id) { return b.fish_inventory.TryGetValue(id, out var f) ? f.quantity : 0; }
    /// <summary>
    /// The trap test asserts that a pin set here lands exactly on this point.
    /// </summary>
    static readonly Vector3 crab_ground = new Vector3(800f, 20f, 190f);

    /// The shop's skiff bought for gold with the given number of crab traps bought at the dock, then put to sea.
    static boat skiff_at_sea(int traps = 0)
    {
        // The cash is 150 per trap, the amount spent by the buy taps below, so zero traps means
        // zero cash.
        buy_skiff(150 * traps);
        scene.tap("upgrade", "load_gear_menu", "traps");
        // Each tap buys one trap from the traps list opened above, and the trap goes into the gear
        // inventory.
        for (int i = 0; i < traps; i++) scene.tap("upgrade", "toggle_buy_cash");
        scene.tap("ui_hud", "switch_menu", "dock");
        // Deploying from the dock makes the skiff the current boat at sea, which is what the
        // method returns.
        scene.tap("dock", "deploy");
        return gm.current_boat;
    }

    /// The skiff bought with its gear space raised three steps, the rig and the gear at the given place after the crab
    /// gear bought and fitted, put to sea over the given spot.
    static boat rigged_skiff_at_sea(int kind, Vector3 spot)
    {
        // The 10000 cash pays for three gear-space levels, one rig and one piece of gear.
        buy_skiff(10000);
        scene.tap("upgrade", "load_upgrade_menu");
        for (int i = 0; i < 3; i++) scene.tap("level_stat_tile", "toggle_level_up");
        // The rig is found kind+1 steps right in the rigs list and the gear kind+2 steps right in
        // the traps list. For example, kind 0 steps once and twice, and kind 2 steps three and
        // four times.
        foreach (var (list, skip) in new[] { ("rigs", kind + 1), ("traps", kind + 2) })
        {
            scene.tap("upgrade", "load_gear_menu", list);
            for (int i = 0; i < skip; i++) scene.tap("upgrade", "toggle_gear_right");
            scene.tap("upgrade", "toggle_buy_cash");
            // Only the rig is installed; the gear stays in the gear inventory until it is set at
            // sea.
            if (list == "rigs") scene.tap("upgrade", "toggle_install");
        }
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock", "deploy");
        fleet.sail_to(gm.current_boat, spot);
        return gm.current_boat;
    }

    /// <summary>
    /// The 10 gold granted here buys the shop boat. The cash is granted afterwards and is left for
    /// the caller's purchases on the upgrade screen.
    /// </summary>
    static void buy_skiff(int cash)
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("GameManager", "apply_gold_profit", "10");
        scene.tap("shop", "toggle_buy_gold");
        scene.tap("GameManager", "apply_cash_profit", cash.ToString());
        scene.tap("dock", "go_to_upgrade");
    }

    /// Opens the gear panel and sets the gear it shows.
    static void set_gear()
    {
        // The "True" argument opens the tools panel. The next tap then sets the selected gear
        // where the boat is.
        scene.tap("boat_controls", "toggle_tools", "True");
        scene.tap("tools", "toggle_gear_selection");
    }

    /// Lets gear soak for the given minutes.
    static void soak(pin p, int minutes)
    {
        // The child is the other end of a long line or gill net. It gets the same time so both
        // ends count the same soak. Because each call sets the time from now, calls replace each
        // other rather than add up.
        p.drop_time = DateTime.Now.AddMinutes(-minutes);
        if (p.child != null) p.child.drop_time = p.drop_time;
        scene.settle();
    }

    /// Drives ahead for some seconds, then drops the line's second end.
    static pin run_line(boat b)
    {
        // Five seconds at full throttle, then stopped, puts distance between the first end and the
        // second end dropped below.
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(5);
        scene.tap("boat_controls", "force_throttle", "0");
        scene.tap("boat_controls", "toggle_drop_line");
        // After the drop the second end is the only pin in the list, and the first end hangs under
        // it as its child.
        return Assert.Single(b.pin_list);
    }

    /// <summary>
    /// Runs a full engine cycle on the skiff: fuel and hull wear while under way, breakdown and
    /// empty tank, refuel with a blue chip, then repair.
    /// </summary>
    [Fact]
    public void under_way_fuel_burns_and_the_hull_wears_a_breakdown_and_an_empty_tank_stop_the_throttle()
    {
        var b = skiff_at_sea();
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(3);
        // Burnt fuel is read as capacity minus what is left in the tank.
        float burnt = b.fuel_capacity - b.current_fuel_capacity;
        Assert.True(burnt > 10f);
        Assert.Equal(b.transform.position.z, burnt, 2); // a unit of fuel a metre
        Assert.Equal(1f - burnt / (150f * 100f), b.current_hull_health, 5); // a hull lasts max fuel x durability
        EngineHost.run_seconds(4); // the engine breaks at 45 (50 x 0.9 reliability) and the boat coasts dry
        Assert.True(b.broken_down && b.out_of_fuel);
        // Once the boat is broken down, the throttle control is hidden and its input is zeroed, so
        // the boat only coasts.
        Assert.False(controls.throttle.activeSelf);
        Assert.Equal(0f, b.controller.input.throttle);
        Assert.Contains("caption_text: ENGINE BROKEN", scene.screen());

        scene.tap("boat_controls", "toggle_radio");
        scene.tap("info_stripe", "toggle_refuel");
        // With no blue chips, asking for fuel opens the blue chip purchase screen and the tank
        // stays empty.
        Assert.Equal(menu_state.purchase_blue_chip, menu);
        Assert.True(b.out_of_fuel);
        gm.auto_soaks_remaining = 1;
        scene.tap("ui_hud", "switch_menu", "boat");
        scene.tap("boat_controls", "toggle_radio");
        scene.tap("info_stripe", "toggle_refuel");
        // The refuel spends the single chip and fills the tank.
        Assert.Equal((0, false), (gm.auto_soaks_remaining, b.out_of_fuel));
        Assert.True(b.current_fuel_capacity > 35f); // full, less what the coasting boat has burnt since

        scene.tap("boat_controls", "toggle_repair");
        Assert.Contains("title: ENGINE REPAIR", scene.screen());
        scene.tap("minigame_menu", "toggle_complete");
        Assert.Equal(menu_state.boat, menu);
        Assert.False(b.broken_down);
        // Completing the repair game resets the breakdown distance to 45 times hull health, so a
        // worn hull breaks down sooner; a health of 0.99 gives 44.55.
        Assert.Equal(45f * b.current_hull_health, b.breakdown_distance, 3);
        Assert.True(controls.throttle.activeSelf);
    }

    /// <summary>
    /// A cruiser deployed and then viewed on the map is expected to sit more than 5 below the water
    /// plane. After three seconds back on the boat screen it should be level with the water to one
    /// decimal place.
    /// </summary>
    [Fact]
    public void a_boat_that_sank_while_the_map_switched_the_water_off_floats_back_up()
    {
        var b = fleet.buy("cruiser");
        scene.tap("dock", "deploy");
        scene.tap("ui_hud", "switch_menu", "map");
        Assert.True(b.transform.position.y < gm.water.transform.position.y - 5f);
        scene.tap("ui_hud", "switch_menu", "boat");
        EngineHost.run_seconds(3);
        Assert.Equal(gm.water.transform.position.y, b.transform.position.y, 1);
    }

    [Fact]
    public void the_controls_show_the_fitted_gear_steer_push_the_bow_and_work_lights_gps_and_sonar()
    {
        var b = skiff_at_sea();
        // Unlocking and equipping the extras on the boat, then reloading the controls' metadata,
        // is what enables their buttons.
        foreach (var e in b.extras.Where(e => new[] { "thruster", "sonar", "gps" }.Contains(e.gear_id))) e.unlocked = e.equipped = true;
        scene.tap("boat_controls", "load_metadata");
        Assert.True(controls.button_thruster.interactable && controls.button_sonar.interactable && controls.button_gps.interactable);

        scene.tap("boat_controls", "toggle_lights", "True");
        Assert.True(b.lens_flare[0].enabled);
        scene.tap("boat_controls", "toggle_gps");
        Assert.True(controls.gps.activeSelf && gm.rig_camera.minimap_cam.gameObject.activeSelf);
        scene.tap("boat_controls", "toggle_gps");
        fleet.sail_to(b, ground("cod").hot_spots[0].transform.position);
        scene.tap("boat_controls", "toggle_sonar");
        Assert.All(controls.sonar_fish_bottom, icon => Assert.True(icon.gameObject.activeSelf)); // cod, right on a hot spot
        // Over the cod hot spot, only the bottom fish icons show; the top-water and mud icons stay
        // off.
        Assert.False(controls.sonar_fish_top[0].gameObject.activeSelf || controls.sonar_mud[0].gameObject.activeSelf);

        scene.tap("boat_controls", "toggle_thrusters", "True");
        // The thrusters take the place of the throttle, which hides while they are on.
        Assert.True(controls.thruster.activeSelf && !controls.throttle.activeSelf);
        scene.tap("boat_controls", "bow_left");
        EngineHost.run_seconds(2);
        Assert.True(b.transform.forward.x < -0.2f); // the bow pushed to port
        scene.tap("boat_controls", "bow_straight");
        scene.tap("boat_controls", "toggle_thrusters", "False");
        // The steering is set to starboard before throttling, so the forward turn below comes from
        // steering alone.
        scene.tap("boat_controls", "throttle_right");
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(3);
        Assert.True(b.transform.forward.x > 0.2f); // steered to starboard
        scene.tap("boat_controls", "toggle_gps");
        // DeltaAngle handles the wrap at 360, so the GPS arrow's rotation counts as matching the
        // heading within 5 degrees.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(b.transform.eulerAngles.y, controls.gps_arrow_rt.localEulerAngles.z)) < 5f);
    }

    [Fact]
    public void a_tow_goes_to_a_free_berth_for_5_percent_of_the_boat_or_free_with_a_tow_service_and_not_without_one()
    {
        var b = skiff_at_sea();
        // 100 cash covers the $50 tow quoted below.
        gm.cash = 100;
        var spot = new Vector3(300f, 20f, 300f);
        fleet.sail_to(b, spot);
        // With every berth locked, the tow is quoted but accepting it leaves the boat deployed
        // where it is and takes no cash.
        foreach (var bp in DataManager.instance.marina_list[0].boat_points) bp.locked = true;
        scene.tap("boat_controls", "toggle_radio");
        scene.tap("info_stripe", "toggle_tow");
        Assert.Contains("tow_cash_value: ($50)", scene.screen());
        scene.tap("info_stripe", "toggle_tow_yes");
        Assert.True(b.deployed);
        Assert.Equal(spot, b.transform.position);

        // Once berth 1 is free, the tow charges its $50 and docks the boat at that berth.
        berth(1).locked = false;
        float cash = gm.cash;
        scene.tap("boat_controls", "toggle_radio");
        scene.tap("info_stripe", "toggle_tow_yes");
        Assert.Equal(cash - 50, gm.cash);
        Assert.Same(b, berth(1).boat);
        Assert.Equal(berth(1).transform.position, b.transform.position);
        Assert.Equal((false, menu_state.dock), (b.deployed, menu));

        // With the tow service fitted, no price is shown and the tow docks the boat without
        // changing cash.
        var service = b.extras.Single(e => e.gear_id == "tow_service");
        service.unlocked = service.equipped = true;
        scene.tap("dock", "deploy");
        fleet.sail_to(b, spot);
        scene.tap("boat_controls", "toggle_radio");
        scene.tap("info_stripe", "toggle_tow");
        Assert.DoesNotContain(scene.screen(), l => l.StartsWith("tow_cash_value"));
        scene.tap("info_stripe", "toggle_tow_yes");
        Assert.Same(b, berth(1).boat);
        Assert.Equal(cash - 50, gm.cash);
    }

    [Fact]
    public void a_trap_leaves_the_inventory_fills_from_the_ground_under_it_and_comes_back_with_the_catch()
    {
        // One trap is bought, so after it is set the gear inventory is empty.
        var b = skiff_at_sea(1);
        fleet.sail_to(b, crab_ground);
        scene.tap("boat_controls", "toggle_tools", "True");
        Assert.Contains("title: CRAB TRAP", scene.screen());
        // A crab trap shows no bait line, so setting it costs nothing extra.
        Assert.DoesNotContain(scene.screen(), l => l.StartsWith("bait"));
        scene.tap("tools", "toggle_gear_selection");
        Assert.Empty(b.gear_inventory);
        var p = Assert.Single(b.pin_list);
        Assert.Equal(crab_ground, p.transform.position);
        Assert.True(p.prop.gameObject.activeSelf);
        Assert.Equal(12, p.fish_inventory["rock_crab"].quantity); // the floor: 24 % of the trap's 50
        // The catch comes out of the ground's stock of 300 as soon as the trap is set, not when it
        // is pulled.
        Assert.Equal(300 - 12, ground("rock_crab").current_amount);
        Assert.Contains("gear_title: Crab Trap", scene.screen());

        soak(p, 30);
        Assert.Equal(0.375f, controls.gear_guage.fillAmount, 3); // half its hour of soak fills three eighths
        // The trap now counts a full hour of soak and can be pulled.
        soak(p, 60);
        scene.tap("boat_controls", "toggle_gear");
        Assert.Equal((12, 12, 12), (fish(b, "rock_crab"), b.current_fish_value, b.current_crustacean_quota));
        Assert.Equal(12, CareerManager.instance.metric_dictionary["total_crustacean_count"].value);
        Assert.Empty(b.pin_list);
        Assert.False(p.prop.gameObject.activeSelf);
        // One use leaves the returned trap at 0.98 health.
        Assert.Equal(0.98f, Assert.Single(b.gear_inventory).health, 3);
    }

    /// <summary>
    /// Pulls one trap three times: first limited by the crustacean quota, then by the hold's
    /// storage, then over a depleted ground.
    /// </summary>
    [Fact]
    public void a_pulled_trap_keeps_what_its_own_quota_and_then_the_hold_have_room_for_and_a_depleted_ground_gives_none()
    {
        var b = skiff_at_sea(1);
        // 45 lobster fill the crustacean quota to 45, so only 5 of the trap's 12 crab fit under
        // the quota of 50.
        b.add_fish(DataManager.instance.fish_dictionary["lobster"], 45);
        Assert.Equal((0, 45), (b.current_fish_quota, b.current_crustacean_quota));
        fleet.sail_to(b, crab_ground);
        set_gear();
        soak(b.pin_list[0], 60);
        scene.tap("boat_controls", "toggle_gear");
        Assert.Equal((5, 50), (fish(b, "rock_crab"), b.current_crustacean_quota));
        Assert.Contains(ui_hud.instance.info_stripe.queue, m => m.message.StartsWith("You have reached your crustacean quota"));

        // The counters are reset so the quota no longer limits the catch. The 45 cod then push the
        // hold's storage up to its maximum, and that limit is what stops the crab.
        b.reset_counters();
        b.add_fish(DataManager.instance.fish_dictionary["cod"], 45, false);
        set_gear();
        soak(b.pin_list[0], 60);
        scene.tap("boat_controls", "toggle_gear");
        Assert.Equal((10, 100, 5), (fish(b, "rock_crab"), b.current_fish_value, b.current_crustacean_quota));
        Assert.Contains(ui_hud.instance.info_stripe.queue, m => m.message.StartsWith("You have exceeded the max storage"));

        // Depleting the ground zeroes its stock, so a newly set trap starts empty.
        scene.tap("ZoneManager", "deplete_population");
        Assert.True(ground("rock_crab").depleted);
        set_gear();
        Assert.Empty(b.pin_list[0].fish_inventory);
        Assert.Equal(0, ground("rock_crab").current_amount);
    }

    [Fact]
    public void a_net_lowered_from_its_rig_fills_as_it_is_towed_over_the_ground_and_is_raised_into_the_hold()
    {
        var b = rigged_skiff_at_sea(0, new Vector3(500f, 20f, 160f)); // herring
        scene.tap("boat_controls", "toggle_tools", "True");
        // This is the depth label shown on screen for the net.
        Assert.Contains("depth: PELAGRIC", scene.screen());
        scene.tap("tools", "toggle_gear_selection");
        EngineHost.run_seconds(3);
        // Lowering the net takes time, hence the three seconds before it counts as lowered and
        // dragging.
        Assert.True(gm.rope_rig_primary_left.lowered && b.dragging && controls.retrieve.activeSelf);
        // While the net drags, the engine's maximum thrust is swapped to the drag force; it
        // returns to the drive force after retrieval.
        Assert.Equal(b.engine_drag_force, b.controller.engines[0].maxThrust);
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(10);
        int caught = b.rig_pin.fish_inventory["herring"].quantity;
        Assert.True(caught >= 17 && caught % 17 == 0); // a sixth of the net's interval of 100, each 15 m towed
        Assert.Equal(300 - caught, ground("herring").current_amount);

        scene.tap("boat_controls", "force_throttle", "0");
        scene.tap("boat_controls", "toggle_retrieve");
        EngineHost.run_seconds(3);
        Assert.False(b.dragging || gm.rope_rig_primary_left.lowered);
        Assert.Null(b.rig_pin);
        // The hold holds exactly what the ground lost while towing.
        Assert.Equal(300 - ground("herring").current_amount, fish(b, "herring"));
        Assert.Equal("net_basic", Assert.Single(b.gear_inventory).gear_id);
        Assert.Equal(b.engine_drive_force, b.controller.engines[0].maxThrust);
        Assert.True(controls.button_tools.interactable);
    }

    [Fact]
    public void a_baited_long_line_pays_each_stretch_over_the_ground_and_is_hauled_in_the_retrieve_game()
    {
        var b = rigged_skiff_at_sea(2, new Vector3(200f, 20f, 160f)); // cod, on the bottom, taking squid
        clear_hot_spots("cod");
        scene.tap("boat_controls", "toggle_tools", "True");
        // Two taps on the depth setting select BOTTOM, and one tap on the bait selects squid.
        scene.tap("tools", "toggle_depth");
        scene.tap("tools", "toggle_depth");
        scene.tap("tools", "toggle_bait");
        Assert.Contains("depth: BOTTOM", scene.screen());
        Assert.Contains("bait_cost: ($90)", scene.screen()); // squid: a line of 300 / 5 x 1.5
        float cash = gm.cash;
        scene.tap("tools", "toggle_gear_selection");
        // The bait is paid for when the line is set.
        Assert.Equal(cash - 90, gm.cash);
        Assert.True(controls.drop_line.activeSelf);
        var first = b.longline_pin;
        var p = run_line(b);
        Assert.Same(first, p.child);
        Assert.Empty(b.gear_inventory);
        int caught = p.fish_inventory["cod"].quantity;
        Assert.True(caught >= 5 && caught % 5 == 0); // the floor of each 25 m stretch over the ground
        // Both ends of the line carry the same catch.
        Assert.Equal(caught, first.fish_inventory["cod"].quantity);
        Assert.Equal(200 - caught, ground("cod").current_amount);

        // The line is hauled from its first end, so the boat sails back to it first.
        fleet.sail_to(b, first.transform.position);
        soak(first, 30);
        scene.tap("boat_controls", "toggle_gear");
        Assert.Contains("title: RETRIEVE GEAR", scene.screen());
        scene.tap("minigame_menu", "toggle_complete");
        Assert.Equal(menu_state.boat, menu);
        Assert.Equal(caught, fish(b, "cod"));
        Assert.Empty(b.pin_list);
        Assert.Equal("long_line_basic", Assert.Single(b.gear_inventory).gear_id);
    }

    [Fact]
    public void a_line_run_out_past_its_length_drops_its_second_end()
    {
        var b = rigged_skiff_at_sea(2, new Vector3(200f, 20f, 160f));
        set_gear();
        var first = b.longline_pin;
        (b.current_fuel_capacity, b.breakdown_distance) = (1000f, 10000f); // a tank for the line's 300 m
        scene.tap("boat_controls", "force_throttle", "1");
        // The loop stops when the drop button hides, and is capped at 3600 frames so a line that
        // never drops cannot loop forever.
        for (int i = 0; i < 120 * 30 && controls.drop_line.activeSelf; i++) EngineHost.frame();
        scene.tap("boat_controls", "force_throttle", "0");
        Assert.False(controls.drop_line.activeSelf);
        Assert.Same(first, Assert.Single(b.pin_list).child);
    }

    [Fact]
    public void a_gill_net_is_checked_in_the_check_game_and_soaks_on()
    {
        var b = rigged_skiff_at_sea(3, new Vector3(350f, 20f, 160f)); // mackerel, at the top
        float cash = gm.cash;
        set_gear();
        // The gill net is set without any bait cost.
        Assert.Equal(cash, gm.cash);
        var first = b.longline_pin;
        var p = run_line(b);
        int caught = first.fish_inventory["mackerel"].quantity;
        fleet.sail_to(b, first.transform.position);
        soak(first, 45);
        scene.tap("boat_controls", "toggle_check_gear");
        Assert.Contains("title: CHECK GEAR", scene.screen());
        scene.tap("minigame_menu", "toggle_complete");
        // Checking moves the catch into the hold but leaves the net out, so the pin stays and no
        // gear comes back.
        Assert.Equal(caught, fish(b, "mackerel"));
        Assert.Same(p, Assert.Single(b.pin_list));
        Assert.True(first.fish_inventory["mackerel"].quantity > 0); // filled again from the ground under it
        Assert.Empty(b.gear_inventory);
    }
}
