// The content a scene would hold (not game code), given to the placeholder scene by the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public static class content
{
    public static readonly string[] species = { "cod", "mackerel", "herring", "tuna", "rock_crab", "lobster", "shrimp", "scallop", "oyster", "clam" };

    public static void add(GameManager gm)
    {
        var hud = find<ui_hud>();
        var data = find<DataManager>();
        // The sea lies at the height of 20 the code takes it at, over a seabed at 0; the marinas and discoveries sit on it.
        gm.water.transform.position = gm.locations.transform.position = gm.discovery.transform.position = new Vector3(0f, 20f, 0f);
        var seabed = new GameObject("seabed");
        seabed.transform.SetParent(gm.world.transform, false);
        seabed.AddComponent<BoxCollider>().size = new Vector3(20000f, 1f, 20000f);
        seabed.transform.position = new Vector3(0f, -0.5f, 0f);
        data.marina_list = new[] { add_marina("marina_0", false, gm) };
        data.port_list = new[] { add_marina("port_0", true, gm) };
        data.engine_profiles = new[] {
            new engine_profile { id = "engine_outboard", speed = 20f, acceleration = 1f, reliability = 0.9f, efficiency = 1f },
            new engine_profile { id = "engine_diesel", speed = 28f, acceleration = 1.4f, reliability = 0.95f, efficiency = 0.8f } };
        add_boat(gm);
        add_zones();

        var exp = find<exp_manager>();
        exp.level_table = new List<int> { 100, 250, 500, 1000, 2000, 4000, 8000 };
        exp.upgrade_table = new List<float> { 10f, 15f, 20f, 25f, 30f };
        exp.tier_table = new List<tier> { new tier { level = 0, title = "Deckhand" }, new tier { level = 3, title = "Skipper" }, new tier { level = 6, title = "Captain" } };

        find<CareerManager>().base_metrics = new[] { "marina_count", "money_made", "total_boat_count", "total_chest_count", "total_contract_count",
            "total_crustacean_count", "total_fish_count", "total_shellfish_count", "total_trophy_count" };

        add_materials(hud);
        add_pools();
        add_fishing();
        add_dock_mods(gm, hud);
        gm.current_fishing_profile.isEmpty = true;
        add_rod_fishing(gm, hud);
        hud.gameplay_menu_state = menu_state.dock;
        hud.main_menu.home.tips = new[] { "Traps fill from the fish zone under them.", "Sell your catch at a marina to fill contracts." };
        hud.map_menu.waypoints = new waypoint[5];

        gm.rig_camera.vcam_follow.AddCinemachineComponent<Cinemachine.CinemachineTransposer>();
        gm.map.vcam_overhead.AddCinemachineComponent<Cinemachine.CinemachineTransposer>();
        hud.aquarium.vcam_fish.AddCinemachineComponent<Cinemachine.CinemachineFramingTransposer>();

        var detector = gm.time_hack_detector;
        detector.errorEvent.AddListener(gm.timer_warning);
        detector.detectionEvent.AddListener(gm.timer_cheat);
        add_career(gm, hud);

        // Screens start switched off; the HUD switches on the one the game asks for.
        foreach (var screen in new Component[] { hud.shop, hud.transfer, hud.screenshot, hud.tools, hud.boat_controls, hud.dock, hud.map_menu, hud.results,
            hud.tacklebox, hud.main_menu, hud.purchase, hud.fishing_controls, hud.aquarium, hud.help_menu, hud.dinghy_menu, hud.minigame_menu, hud.drone_controls, hud.info_stripe,
            gm.map, gm.loot_scene, gm.drone_controller })
            screen.gameObject.SetActive(false);
        foreach (var go in new[] { hud.boat_controls.drop_line, hud.boat_controls.retrieve, hud.boat_controls.notification, gm.aquarium_scene, gm.shop, gm.boat_range, hud.overlay.pop_up.gameObject, hud.overlay.tacklebox_menu.gameObject })
            go.SetActive(false);
        add_sale(gm, hud);
        add_dock(gm, hud);
        add_chests(gm, hud);
        add_save(gm, hud);
        add_dinghy(gm, hud);
        add_small_screens(gm, hud);
        add_sea(gm, hud);
        add_map(gm, hud);
        add_clips(gm, hud);
        add_layers(gm);
    }

    // The clips whose events the game's methods wait for, each a second long: the strip's "open" ends in callback and its
    // "close" in finish_message (each notice's parts sit inside its panel); the soak clock, hidden until a soak, ends in
    // show_payout and hides; the fish results' "close" ends in reset_fish; the chest's "enter" ends in open_sfx.
    static void add_clips(GameManager gm, ui_hud hud)
    {
        var s = hud.info_stripe;
        s.anim = clips(s.gameObject, "open: callback", "close: finish_message");
        under(s.text, s.text_message); under(s.picture, s.picture_sprite, s.picture_message); under(s.flag, s.flag_texture, s.flag_message);
        under(s.achievement, s.achievement_stars, s.achievement_title, s.achievement_description, s.achievement_completed, s.achievement_reward_gold,
            s.achievement_reward_cash, s.achievement_reward_exp, s.achievement_prompt);
        gm.loot_scene.anim = clips(gm.loot_scene.gameObject, "enter: open_sfx", "open");
        var clock = hud.overlay.clock.gameObject;
        clock.AddComponent<ui_util>().go = clock;
        clips(clock, "spin: show_payout, turn_off_go", "spin_long: show_payout, turn_off_go");
        clock.SetActive(false);
        gm.rig_fishing.fish_results_anim.gameObject.AddComponent<ui_util>();
        clips(gm.rig_fishing.fish_results_anim.gameObject, "open", "close: reset_fish");
    }

    // Each clip as "name: event, event", its events at its end.
    static Animator clips(GameObject go, params string[] list)
    {
        var anim = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        anim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = list.Select(c => c.Split(':')).Select(c => new AnimationClip { name = c[0],
            events = c.Skip(1).SelectMany(f => f.Split(',')).Select(f => new AnimationEvent { time = 1f, functionName = f.Trim() }).ToArray() }).ToArray() };
        return anim;
    }

    // J8-J10 at sea: the camera moves the world's origin only past 2 km, beyond this small world; gear left three hours
    // earns the soak bonus; each boat's ship controller sits on the boat itself; the skiff has bow and stern thrusters, a
    // deck light, a tow service, sonar and GPS to fit, a blue chip refuel, and net, dredge, long line and gill net rigs
    // with rope-only arms beside its crab block, with their gear; the boat controls, the gear panel and the tow and radio
    // dialogs hold their parts, the gear button showing once a pin is in reach; the fish zones lie on their own layer for
    // the zone raycasts; a pin is a trigger the pickup sensor finds, its map marker drawing a line only when the map gives
    // it one; the sonar rows hold three icons; the winch ropes reel and report to the game manager.
    static void add_sea(GameManager gm, ui_hud hud)
    {
        foreach (Transform child in gm.shop.transform)
        {
            var b = child.GetComponent<boat>();
            var c = b.gameObject.AddComponent<AdvancedShipController>();
            c.engines = b.controller.engines;
            b.controller.enabled = false;
            b.controller = c;
            b.speed_profile = 0.05f;
        }
        gm.rig_camera.warp_distance = 2000f;
        gm.super_soak_time = 180f;
        var skiff = gm.shop.transform.Find("skiff").GetComponent<boat>();
        skiff.controller.thrusters = new List<AdvancedShipController.Thruster> {
            new AdvancedShipController.Thruster { position = AdvancedShipController.ThrusterPosition.BowThruster },
            new AdvancedShipController.Thruster { position = AdvancedShipController.ThrusterPosition.SternThruster } };
        var light = new GameObject("deck_light");
        light.transform.SetParent(skiff.transform, false);
        skiff.lights = new[] { light.AddComponent<VLB.VolumetricLightBeam>() };
        skiff.lens_flare = new[] { light.AddComponent<LensFlare>() };
        skiff.extras = skiff.extras.Concat(new[] { gear("tow_service"), gear("sonar"), gear("gps") }).ToArray();
        skiff.blue_chip_cost = 1;

        var om = find<ObjectManager>();
        var pin_box = om.pin.gameObject.AddComponent<BoxCollider>();
        pin_box.isTrigger = true;
        pin_box.size = new Vector3(2f, 2f, 2f);
        om.pop_up_pin.GetComponent<pop_up_pin>().content_pin_line = om.pop_up_pin_bottom.GetComponent<pop_up_pin>().content_pin_line = null;

        var bc = hud.boat_controls;
        var t = hud.tools;
        under(bc.gear, bc.gear_button, bc.gear_icon, bc.gear_guage, bc.gear_title, bc.gear_health,
            bc.gear_button_check, bc.gear_button_retrieve, bc.gear_retrieve_prompt, bc.gear_super_soaked);
        under(bc.drop_line, bc.line_remaining);
        under(bc.inventory, bc.inventory_content);
        under(t.gear_window, t.icon, t.stars, t.title, t.value, t.button_depth, t.button_bait, t.arrow_left, t.arrow_right);
        under(t.button_depth, t.depth);
        under(t.button_bait, t.bait, t.bait_cost);
        under(hud.info_stripe.tow, hud.info_stripe.tow_cash_value, hud.info_stripe.tow_blue_chip_value);
        under(hud.info_stripe.radio_menu, hud.info_stripe.radio_menu_contracts_slots, hud.info_stripe.radio_menu_timemachine_blue_chip_value);
        bc.gear.SetActive(false);
        System.Func<string, Animator[]> icons = row => Enumerable.Range(0, 3).Select(i => {
            var icon = new GameObject(row + "_" + i);
            icon.transform.SetParent(bc.sonar.transform, false);
            return icon.AddComponent<Animator>(); }).ToArray();
        bc.sonar_fish_bottom = icons("sonar_fish_bottom"); bc.sonar_fish_mid = icons("sonar_fish_mid");
        bc.sonar_fish_top = icons("sonar_fish_top"); bc.sonar_mud = icons("sonar_mud");

        var rope = om.rope_rig.GetComponent<obi_controller>();
        rope.reel_speed = 20f;
        rope.lowered_event_primary.add_persistent(gm, "gear_lowered_primary");
        rope.raised_event_primary.add_persistent(gm, "gear_raised_primary");
        rope.lowered_event_secondary.add_persistent(gm, "gear_lowered_secondary");
        rope.raised_event_secondary.add_persistent(gm, "gear_raised_secondary");

        var kinds = new[] { ("net", rig_type.net), ("dredge", rig_type.dredge), ("long_line", rig_type.long_line), ("gill_net", rig_type.long_line) };
        skiff.rigs = skiff.rigs.Concat(kinds.Select(k => {
            var r = (rig)SceneBuilder.build(typeof(rig), skiff.transform, "rig_" + k.Item1);
            r.primary = true;
            r.type = k.Item2;
            r.arm_left.primary = r.arm_right.primary = true;
            r.arm_left.barebones = r.arm_right.barebones = true;
            return gear("rig_" + k.Item1, r); })).ToArray();
        skiff.traps = skiff.traps.Concat(kinds.Select(k => gear(k.Item1 + "_basic"))).ToArray();
    }

    // The sale: the marinas fly their country's flag, and the contract dialog holds its texts, orders and buttons.
    static void add_sale(GameManager gm, ui_hud hud)
    {
        foreach (var m in find<DataManager>().marina_list.Concat(find<DataManager>().port_list)) m.flag_country_id = "flag_country";
        var s = hud.info_stripe;
        under(s.contract_posting, s.contract_posting_marina, s.contract_posting_reward_cash, s.contract_posting_reward_exp, s.contract_posting_content,
            s.contract_posting_prompt, s.contract_posting_complete, s.contract_posting_button_decline, s.contract_posting_button_accept,
            s.contract_posting_button_cancel_contract, s.contract_posting_button_return);
    }

    // Chests: a chest point at the marina, the chest
    // pin the map places there (a hidden kinematic trigger body tagged as gear, so a boat's pickup sensor finds it),
    // and the loot room's sun angle.
    static void add_chests(GameManager gm, ui_hud hud)
    {
        var point = new GameObject("chest_point_0");
        point.transform.SetParent(find<DataManager>().marina_list[0].chest_points, false);
        point.transform.localPosition = new Vector3(0f, 0f, 80f);
        var chest = gm.chest;
        chest.tag = "trap";
        ((pin)SceneBuilder.add(chest, typeof(pin))).type = pin_type.chest;
        chest.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        chest.AddComponent<Rigidbody>().isKinematic = true;
        chest.SetActive(false);
        gm.loot_scene.sun_rotation = new Vector3(30f, 200f, 0f);
    }

    // Keeping progress: a wreck waits to be discovered.
    static void add_save(GameManager gm, ui_hud hud)
    {
        var wreck = new GameObject("wreck_0");
        wreck.transform.SetParent(gm.discovery.transform, false);
        SceneBuilder.add(wreck, typeof(pin));
    }

    // J19-J21: the overhead camera looks down on the map's cursor and the map camera follows it; a water plane under the
    // map and an island in the world answer the map's taps; pins sit on a layer only the map and minimap cameras draw;
    // each marina has a marker pin, and a locked port waits to be unlocked. The labels toggle shows region names.
    // The map's drag pin and travel buttons, the minimap and the GPS overlay start hidden.
    static void add_map(GameManager gm, ui_hud hud)
    {
        var map = gm.map;
        map.y_min = 1500f; map.y_max = 6000f; map.near_clip_min = 1f; map.near_clip_max = 10f;
        map.far_clip_min = 5000f; map.far_clip_max = 20000f; map.pan_speed_min = 1500f; map.pan_speed_max = 6000f;
        map.vcam_overhead.Follow = map.vcam_overhead.LookAt = map.cursor;
        map.vcam_overhead.Priority = 100;
        map.camera_map.gameObject.AddComponent<Cinemachine.CinemachineBrain>().m_DefaultBlend.m_Style = Cinemachine.CinemachineBlendDefinition.Style.Cut;

        var water = new GameObject("map_water") { tag = "Water", layer = LayerMask.NameToLayer("Water") };
        water.transform.SetParent(map.transform, false);
        water.transform.localPosition = new Vector3(0f, 19.5f, 0f);
        water.AddComponent<BoxCollider>().size = new Vector3(20000f, 1f, 20000f);
        var island = new GameObject("island") { tag = "Terrain", layer = LayerMask.NameToLayer("terrain") };
        island.transform.SetParent(gm.world.transform, false);
        island.transform.position = new Vector3(0f, 20f, 1000f);
        island.AddComponent<Terrain>();
        island.AddComponent<BoxCollider>().size = new Vector3(400f, 40f, 200f);
        var menu = hud.map_menu;
        menu.layermask = LayerMask.GetMask("Water", "terrain");
        menu.trap_toggle_label.text = "SHOW ALL TRAPS";
        menu.button_labels.isOn = true;
        menu.button_labels.onValueChanged.AddListener(menu.toggle_labels);
        (menu.waypoint_A, menu.waypoint_B, menu.waypoint_C, menu.waypoint_D, menu.waypoint_E) = (Color.red, Color.yellow, Color.green, Color.cyan, Color.magenta);
        menu.button_travel_here.gameObject.SetActive(false);
        menu.button_place_drag_pin.SetActive(false);
        hud.boat_controls.gps.SetActive(false);
        gm.rig_camera.minimap_cam.gameObject.SetActive(false);

        int layer = LayerMask.NameToLayer("map");
        gm.rig_camera.root_cam.cullingMask = ~(1 << layer);
        var data = find<DataManager>();
        var port = add_marina("port_1", true, gm);
        port.title = "East Port"; port.locked = true; port.flag_country_id = "flag_country";
        port.transform.position = new Vector3(1500f, 20f, -600f);
        data.port_list = data.port_list.Append(port).ToArray();
        foreach (var m in data.marina_list.Concat(data.port_list))
        {
            m.marker.name = m.name + "_marker";
            var p = m.marker.AddComponent<pin>();
            p.type = pin_type.location; p.marina = m; p.title = m.title;
        }
        var om = find<ObjectManager>();
        om.boat_marker.GetComponent<pin>().type = pin_type.boat;
        var region = gm.discovery.transform.Find("region_north").gameObject;
        foreach (var go in new[] { om.pin.gameObject, om.boat_marker.gameObject, gm.chest, region }.Concat(data.marina_list.Concat(data.port_list).Select(m => m.marker)))
        {
            go.layer = layer;
            if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
        }
    }

    static T find<T>() where T : Object { return Object.FindObjectOfType<T>(true); }

    // An exp bar on the home page, the metrics that discoveries count, and a region to discover away from the marinas.
    static void add_career(GameManager gm, ui_hud hud)
    {
        find<exp_manager>().exp_bars = new[] { (exp_bar)SceneBuilder.build(typeof(exp_bar), hud.main_menu.home.transform, "exp_bar") };
        var cm = find<CareerManager>();
        cm.base_metrics = cm.base_metrics.Concat(new[] { "total_region_count", "total_lighthouse_count" }).ToArray();

        var region = new GameObject("region_north");
        region.transform.SetParent(gm.discovery.transform, false);
        region.transform.position = new Vector3(0f, 20f, -500f);
        var p = region.AddComponent<pin>();
        p.type = pin_type.region;
        p.title = "North Banks";
        region.AddComponent<discovery_sensor>().pin = p;
        var box = region.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(100f, 20f, 100f);
        region.AddComponent<Rigidbody>().isKinematic = true;
        // The level-up dialog's text sits in its window.
        under(hud.info_stripe.level_up, hud.info_stripe.level_up_text);
    }

    static marina add_marina(string name, bool port, GameManager gm)
    {
        var m = (marina)SceneBuilder.build(typeof(marina), gm.locations.transform, name);
        m.port = port;
        m.title = port ? "Harbour Port" : "Home Marina";
        m.color = Color.white;
        m.cash_value = 5000;
        m.boat_points = new boat_point[3];
        for (int i = 0; i < 3; i++)
        {
            var bp = (boat_point)SceneBuilder.build(typeof(boat_point), m.transform, "boat_point_" + i);
            bp.marina = m;
            bp.index = i;
            bp.cost_cash = 2000;
            bp.cost_gold = 20;
            bp.locked = i == 2;
            bp.transform.localPosition = new Vector3(i * 12f, 0f, 0f);
            m.boat_points[i] = bp;
        }
        return m;
    }

    static void add_boat(GameManager gm)
    {
        var b = (boat)SceneBuilder.build(typeof(boat), gm.shop.transform, "skiff");
        b.id = "skiff"; b.title = "Skiff"; b.class_type = "Work Boat"; b.star_rating = 1; b.boat_size = boat_size.small;
        b.cash_value = 1000; b.gold_value = 10; b.hull_durability = 100; b.cost_per_km = 1f; b.auto_soak_range_km = 5f;
        b.min_fuel_storage = 50; b.max_fuel_storage = 150; b.min_fish_storage = 100; b.max_fish_storage = 400;
        b.min_gear_storage = 4; b.max_gear_storage = 12; b.min_fish_quota = 50; b.max_fish_quota = 200;
        b.min_shellfish_quota = 50; b.max_shellfish_quota = 200; b.min_crustacean_quota = 50; b.max_crustacean_quota = 200;
        b.pickup_sensor.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        b.engine = new[] { new gear_data { gear_id = "engine_outboard", unlocked = true, equipped = true, health = 1f } };
    }

    // The fleet and the berths: a chest-only insured boat beside the skiff; boats on the boat layer with a body, a hull
    // collider and a davit line of four points; a trigger in front of each berth's dock sensor; the last berth of a row stepping
    // back into it; the port and the shop's preview away from the marina; texts inside their panels.
    static void add_dock(GameManager gm, ui_hud hud)
    {
        var t = (boat)SceneBuilder.build(typeof(boat), gm.shop.transform, "trawler");
        t.id = "trawler"; t.title = "Trawler"; t.class_type = "Work Boat"; t.star_rating = 3; t.boat_size = boat_size.medium; t.chest_only = true;
        t.cash_value = 20000; t.gold_value = 200; t.hull_durability = 200; t.cost_per_km = 3f; t.auto_soak_range_km = 10f;
        t.min_fuel_storage = 60000; t.max_fuel_storage = 180000; t.min_fish_storage = 1000; t.max_fish_storage = 4000;
        t.min_gear_storage = 20; t.max_gear_storage = 60; t.min_fish_quota = 200; t.max_fish_quota = 800;
        t.min_shellfish_quota = 200; t.max_shellfish_quota = 800; t.min_crustacean_quota = 200; t.max_crustacean_quota = 800;
        t.pickup_sensor.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        t.engine = new[] { new gear_data { gear_id = "engine_diesel", unlocked = true, equipped = true, health = 1f } };
        t.extras = new[] { new gear_data { gear_id = "insurance", unlocked = true, equipped = true, health = 1f } };
        foreach (Transform child in gm.shop.transform)
        {
            var b = child.GetComponent<boat>();
            b.gameObject.layer = LayerMask.NameToLayer("boat");
            b.rb = b.GetComponent<Rigidbody>() ?? b.gameObject.AddComponent<Rigidbody>();
            (b.GetComponent<BoxCollider>() ?? b.gameObject.AddComponent<BoxCollider>()).size = new Vector3(4f, 2f, 10f);
        }
        var data = find<DataManager>();
        foreach (var m in data.marina_list.Concat(data.port_list))
        {
            foreach (var bp in m.boat_points)
            {
                var box = bp.sensor_dock.gameObject.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.center = new Vector3(0f, 0f, 12f);
                box.size = new Vector3(6f, 4f, 12f);
            }
            m.boat_points[m.boat_points.Length - 1].invert_index_increment = true;
        }
        data.port_list[0].transform.position = new Vector3(-1000f, 20f, 0f);
        gm.shop.transform.position = new Vector3(0f, 20f, -500f);
        under(hud.boat_controls.notification, hud.boat_controls.notification_text);
        under(hud.info_stripe.sell, hud.info_stripe.sell_dialog);
        under(hud.shop.button_buy_cash, hud.shop.price_cash);
        under(hud.shop.button_buy_gold, hud.shop.price_gold);
        under(hud.shop.button_unlock_level, hud.shop.level);
        under(hud.dock.dock_boat_build_pier_spot, hud.dock.pier_spot_price_cash, hud.dock.pier_spot_price_gold);
        under(hud.dock.dock_boat_button_autosoak, hud.dock.dock_boat_button_autosoak_cost);
        under(hud.top_bar.boat_info, hud.top_bar.boat_title, hud.top_bar.boat_class, hud.top_bar.boat_star);
    }

    // J15, J16: the skiff's gear slots, stat rows, paint groups and name label; the customize bars hold their contents.
    static void add_dock_mods(GameManager gm, ui_hud hud)
    {
        var b = gm.shop.GetComponentInChildren<boat>(true);
        b.gold_only_upgrade_value = 50;
        var crab_block = (rig)SceneBuilder.build(typeof(rig), b.transform, "rig_crab_block");
        crab_block.primary = true;
        var davit = (rig)SceneBuilder.add(b.davit_rig.gameObject, typeof(rig));
        davit.type = rig_type.davit;
        b.traps = new[] { gear("trap_basic"), gear("trap_large") };
        b.rigs = new[] { gear("rig_crab_block", crab_block) };
        b.engine = new[] { b.engine[0], gear("engine_diesel") };
        b.extras = new[] { gear("thruster"), gear("davit", davit) };
        b.material_groups = new[] { paint_group(b, "hull", material_type.wood, 1, true), paint_group(b, "deck", material_type.plastic, 0, false),
            paint_group(b, "canvas", material_type.fabric, 0, false), paint_group(b, "rails", material_type.metal, 0, false) };
        var label = new GameObject("name_label");
        label.transform.SetParent(b.names_container.transform, false);
        label.AddComponent<TMPro.TextMeshPro>();

        // The rope rig's cursor reels the rope on its own object, as on the prefab.
        var rope_rig = find<ObjectManager>().rope_rig.GetComponent<obi_controller>();
        rope_rig.cursor = rope_rig.rope.gameObject.AddComponent<Obi.ObiRopeCursor>();

        var menu = hud.dock.upgrade.upgrade_menu;
        menu.stats = new[] { stat_type.gear_capacity, stat_type.storage, stat_type.fuel_capacity, stat_type.hull, stat_type.fish_quota,
            stat_type.crustacean_quota, stat_type.shellfish_quota, stat_type.crew }.Select(t => {
                var tile = (level_stat_tile)SceneBuilder.build(typeof(level_stat_tile), menu.transform, "stat_" + t);
                tile.type = t; tile.description_text = "Raise " + t; tile.description_text_max_out = "Max out " + t;
                return tile; }).ToArray();
        menu.upgrade_cost_gold.gameObject.SetActive(false);
        foreach (var state in new[] { upgrade_menu_state.rigs, upgrade_menu_state.traps })
        {
            var tile = (upgrade_menu_tile)SceneBuilder.build(typeof(upgrade_menu_tile), hud.dock.upgrade.main_menu.transform, "tile_" + state);
            tile.menu_state = state; tile.title.text = state.ToString().ToUpper();
            tile.arrow.SetActive(false);
        }

        // Each panel holds its own parts, as in the scene, so a hidden panel hides them.
        var u = hud.dock.upgrade;
        nest(u, u.main_menu, f => f.FieldType == typeof(UnityEngine.UI.Button));
        nest(u, u.viewer, f => f.FieldType != typeof(UnityEngine.UI.Button) && new[] { "gear_", "guage_", "info_", "prop_window", "requirement", "button_" }.Any(f.Name.StartsWith));
        nest(u, u.inventory, f => f.Name == "inventory_content");
        var c = hud.dock.customize;
        foreach (var panel in new[] { "name", "decal", "paint", "flag" })
            nest(c, (GameObject)typeof(customize).GetField(panel).GetValue(c), f => f.Name.StartsWith(panel + "_") || panel == "decal" && f.Name.StartsWith("layer_"));
        under(u.button_buy_cash, u.cash);
        under(u.button_buy_gold, u.gold);
        under(u.requirement, u.requirement_text);
        under(u.info_gear, u.guage_deterioration_rate, u.guage_max_yield);
        under(u.info_engine, u.guage_speed, u.guage_reliability, u.guage_efficiency);
        under(c.flag_bar_national, c.flag_bar_national_content);
        under(c.flag_bar_regional, c.flag_bar_regional_content);
        under(c.flag_bar_novelty, c.flag_bar_novelty_content);
        under(c.paint_bar_material, c.paint_bar_material_fabric_content, c.paint_bar_material_metal_content, c.paint_bar_material_plastic_content,
            c.paint_bar_material_wood_content);
    }

    static void nest(Component owner, GameObject panel, System.Func<System.Reflection.FieldInfo, bool> pick)
    {
        foreach (var f in owner.GetType().GetFields().Where(pick))
        {
            var v = f.GetValue(owner);
            var t = v is GameObject go ? go.transform : (v as Component)?.transform;
            if (t != null) t.SetParent(panel.transform, false);
        }
    }

    static gear_data gear(string id, rig rig = null) { return new gear_data { gear_id = id, rig = rig, health = 1f }; }

    static material_group paint_group(boat b, string name, material_type type, int default_index, bool decals)
    {
        var part = new GameObject(name);
        part.transform.SetParent(b.transform, false);
        var mr = part.AddComponent<MeshRenderer>();
        return new material_group { name = name, material_type = type, material_index = default_index, default_material_index = default_index, color = Color.white,
            scale = Vector2.one, mesh_renderers = new[] { mr }, mesh_renderers_no_decal = new MeshRenderer[0], decal_enabled = decals,
            decal_color_A = Color.white, decal_scale_A = Vector2.one, decal_color_B = Color.white, decal_scale_B = Vector2.one };
    }

    // J26: a cruiser with a davit and a dinghy to ride on it; both float on the boat layer with a body and a hull collider on
    // the boat's own object. A boat's davit object is its davit extra's rig, taken as davit_rig once the davit is fitted; each
    // boat's tender sensor reaches the next berth, and its cull sensor shows the boat as the current boat's tender sensor
    // comes within 60 m.
    static void add_dinghy(GameManager gm, ui_hud hud)
    {
        var cruiser = fleet_boat(gm, "cruiser", "Cruiser", 3, 60, 2000f, 600f);
        var davit_rig = (rig)SceneBuilder.add(cruiser.davit_rig.gameObject, typeof(rig));
        davit_rig.type = rig_type.davit;
        cruiser.extras = new[] { new gear_data { gear_id = "davit", rig = davit_rig, unlocked = true, equipped = true, health = 1f } };
        var dinghy = fleet_boat(gm, "dinghy", "Dinghy", 1, 5, 300f, 60f);
        dinghy.dinghy = true;
        foreach (var d in Object.FindObjectsOfType<davit>(true)) d.line.positionCount = 4;
        int cull = LayerMask.NameToLayer("cull"), tender = LayerMask.NameToLayer("tender");
        foreach (var b in gm.shop.GetComponentsInChildren<boat>(true))
        {
            b.davit_rig = null;
            foreach (var sensor in b == cruiser ? new Component[] { davit_rig, b.tender_sensor } : new Component[] { b.tender_sensor })
            {
                sensor.transform.localPosition = new Vector3(6f, 0f, 0f);
                var box = sensor.gameObject.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(10f, 4f, 8f);
            }
            b.tender_sensor.gameObject.layer = tender;
            b.cull_sensor.terrain = b.gameObject;
            b.cull_sensor.gameObject.layer = cull;
            var sphere = b.cull_sensor.gameObject.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 60f;
        }
    }

    // The project's layer collision matrix: a stored boat's no_collision layer meets nothing; a cull sensor meets only tender
    // sensors, which only the current boat has on; a tender sensor leaves the cast lure alone; the map's water plane leaves the
    // map's regions alone.
    static void add_layers(GameManager gm)
    {
        int cull = LayerMask.NameToLayer("cull"), tender = LayerMask.NameToLayer("tender");
        for (int i = 0; i < 32; i++)
        {
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("no_collision"), i);
            Physics.IgnoreLayerCollision(cull, i, i != tender);
        }
        Physics.IgnoreLayerCollision(tender, gm.rig_fishing.rb_lure_active.gameObject.layer = LayerMask.NameToLayer("lure"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("map"), LayerMask.NameToLayer("Water"));
    }

    static boat fleet_boat(GameManager gm, string id, string title, int stars, int gold, float fuel, float hold)
    {
        var b = (boat)SceneBuilder.build(typeof(boat), gm.shop.transform, id);
        b.id = id; b.title = title; b.boat_name = title; b.class_type = "Work Boat"; b.star_rating = stars; b.boat_size = boat_size.small;
        b.cash_value = gold * 100; b.gold_value = gold; b.blue_chip_cost = stars; b.hull_durability = 100; b.cost_per_km = fuel / 100f; b.auto_soak_range_km = 5f;
        b.min_fuel_storage = fuel; b.max_fuel_storage = fuel * 2; b.min_fish_storage = hold; b.max_fish_storage = hold * 2;
        b.min_gear_storage = 4; b.max_gear_storage = 12; b.min_fish_quota = hold; b.max_fish_quota = hold * 2;
        b.min_shellfish_quota = hold; b.max_shellfish_quota = hold * 2; b.min_crustacean_quota = hold; b.max_crustacean_quota = hold * 2;
        b.engine = new[] { new gear_data { gear_id = "engine_outboard", unlocked = true, equipped = true, health = 1f } };
        b.gameObject.layer = LayerMask.NameToLayer("boat");
        b.rb = b.gameObject.AddComponent<Rigidbody>();
        (b.floatingObject = b.gameObject.AddComponent<FloatingObject>()).water = gm.water;
        b.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 5f);
        b.pickup_sensor.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        b.gameObject.SetActive(false);
        return b;
    }

    // J25, J28, J29: a reflection script for the quality setting, rain and snow in their weather, sound buffers,
    // the store's rating and support links, and three help slides.
    static void add_small_screens(GameManager gm, ui_hud hud)
    {
        var reflection = new GameObject("reflection");
        reflection.transform.SetParent(gm.water.transform, false);
        hud.main_menu.settings.reflection_scripts = new[] { reflection.AddComponent<AQUAS_Reflection>() };
        var rc = gm.rig_camera;
        rc.cloudy_rain_day.rain = rc.cloudy_rain_night.rain = rc.cloudy_snow_day.snow = rc.cloudy_snow_night.snow = true;
        find<AudioManager>().buffer_size = 4;
        var services = find<MobileServicesManager>();
        services.rating_link_android = "https://store.example/rate";
        services.rating_link_ios = "https://apps.example/rate";
        services.support_link = "https://support.example/contact";
        hud.help_menu.slides = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            hud.help_menu.slides[i] = new GameObject("slide_" + i);
            hud.help_menu.slides[i].transform.SetParent(hud.help_menu.transform, false);
        }
    }

    // The fish zones on their own layer, which the traps' and the lure's look-ups test.
    static void add_zones()
    {
        find<ZoneManager>().mask = 1 << LayerMask.NameToLayer("zone");
        var zones = find<ZoneManager>().zones.transform;
        int i = 0;
        foreach (var id in species)
        {
            var group = new GameObject(id);
            group.transform.SetParent(zones, false);
            var go = new GameObject(id + "_zone");
            go.transform.SetParent(group.transform, false);
            go.transform.localPosition = new Vector3(200f + 150f * i++, 15f, 200f);
            var mesh = new Mesh { vertices = new[] { new Vector3(-50, 0, -50), new Vector3(50, 0, -50), new Vector3(50, 0, 50), new Vector3(-50, 0, 50) } };
            go.AddComponent<MeshFilter>().mesh = mesh;
            go.AddComponent<MeshRenderer>();
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(100f, 10f, 100f);
            go.layer = LayerMask.NameToLayer("zone");
            SceneBuilder.add(go, typeof(zone));
        }
    }

    static void add_materials(ui_hud hud)
    {
        hud.flags = new[] {
            new material_flag { name = "flag_country", type = flag_type.country, texture = new Texture(), unlocked = true, free = true },
            new material_flag { name = "flag_state", type = flag_type.state, texture = new Texture(), gold_value = 5 },
            new material_flag { name = "flag_novelty", type = flag_type.novelty, texture = new Texture(), gold_value = 10 } };
        hud.woods = materials("wood"); hud.metals = materials("metal"); hud.fabrics = materials("fabric"); hud.plastics = materials("plastic");
        hud.fonts = new[] { new TMPro.TMP_FontAsset { name = "font_0" }, new TMPro.TMP_FontAsset { name = "font_1" } };
        hud.decals = new[] { new Texture { name = "decal_0" }, new Texture { name = "decal_1" } };
    }

    static material_selection[] materials(string kind)
    {
        return new[] {
            new material_selection { name = kind + "_plain", material_basic = new Material(), material_decal = new Material(), custom_colors = true, free = true },
            new material_selection { name = kind + "_fine", material_basic = new Material(), material_decal = new Material(), gold_value = 5 } };
    }

    static readonly Dictionary<string, System.Type> pool_types = new Dictionary<string, System.Type> {
        { "floater_trap", typeof(prop) }, { "floater_longline", typeof(prop) }, { "rope_rig", typeof(obi_controller) },
        { "crew_female", typeof(avatar) }, { "crew_male", typeof(avatar) },
        { "title_tile", typeof(title_tile) }, { "fish_tile", typeof(fish_tile) }, { "fish_tile_full", typeof(fish_tile) },
        { "achievement_tile", typeof(achievement_tile) }, { "inventory_tile", typeof(inventory_tile) }, { "tile_fish_entry", typeof(tile_fish_entry) },
        { "tile_storage", typeof(tile_storage) }, { "receipt_entry", typeof(receipt_entry) }, { "tile_visibility", typeof(tile_visibility) },
        { "tile_aquarium", typeof(aquarium_tile) }, { "pop_up_pin", typeof(pop_up_pin) }, { "pop_up_pin_bottom", typeof(pop_up_pin) },
        { "line", typeof(UnityEngine.UI.Extensions.UILineRenderer) }, { "order_tile", typeof(order_tile) }, { "order_tile_full", typeof(order_tile) },
        { "journal_tile", typeof(journal_tile) }, { "tacklebox_menu_tile", typeof(tacklebox_menu_tile) }, { "button_flag", typeof(button_flag) },
        { "button_material", typeof(button_material) }, { "waypoint", typeof(waypoint) }, { "fish_point", typeof(hotspot) },
        { "pin", typeof(pin) }, { "boat_marker", typeof(pin) }, { "aquarium_fish", typeof(aquarium_fish) } };

    static void add_pools()
    {
        var om = find<ObjectManager>();
        foreach (var f in typeof(ObjectManager).GetFields().Where(f => f.FieldType == typeof(objectPooler)))
        {
            var pool = (objectPooler)f.GetValue(om);
            pool.amountToPool = 8;
            pool.shouldExpand = true;
            if (pool_types.TryGetValue(f.Name, out var t)) SceneBuilder.add(pool.gameObject, t);
            pool.gameObject.SetActive(false);
        }
    }

    static void add_fishing()
    {
        var fm = find<FishingManager>();
        foreach (var part in new[] { "handle", "pole", "reel", "lure", "hook", "floater" })
        {
            var go = new GameObject(part);
            go.transform.SetParent(fm.props, false);
            System.Type t = part == "handle" ? typeof(handle) : part == "pole" ? typeof(pole) : part == "reel" ? typeof(reel) : part == "lure" ? typeof(lure) : null;
            if (t != null) SceneBuilder.add(go, t);
            go.AddComponent<objectPooler>().amountToPool = 2;
            go.SetActive(false);
        }
        foreach (var id in new[] { "cod", "mackerel", "tuna" })
        {
            var f = (fish)SceneBuilder.build(typeof(fish), fm.fish, id);
            f.gameObject.SetActive(false);
        }
        fm.very_small = profile(0.2f); fm.small = profile(0.5f); fm.medium = profile(1f); fm.large = profile(2f); fm.very_large = profile(4f);
    }

    static fish_profile profile(float scale)
    {
        var p = new fish_profile();
        foreach (var f in typeof(fish_profile).GetFields().Where(x => x.FieldType == typeof(float)))
        {
            int rank = f.Name.EndsWith("min") ? 0 : f.Name.EndsWith("q1") ? 1 : f.Name.EndsWith("median") ? 2 : f.Name.EndsWith("q3") ? 3 : f.Name.EndsWith("max") ? 4 : 5;
            f.SetValue(p, scale * (f.Name.StartsWith("length") ? 20f : 1f) * (1f + rank * 0.5f));
        }
        return p;
    }

    // The rod rig as the scene holds it: two rod spots on the boat (the second bought with gold), the rig's parts and
    // limits, a lure body, hidden until cast, that floats on top-water density and sinks on the others, and rod props
    // with their guides.
    static void add_rod_fishing(GameManager gm, ui_hud hud)
    {
        var b = find<boat>();
        b.fishing_spots = new fishing_profile[2];
        for (int i = 0; i < 2; i++)
        {
            var spot = new fishing_profile { isEmpty = true, locked = i == 1 };
            spot.rod_holder = child(b.transform, "rod_holder_" + i, new Vector3(i == 0 ? 1.5f : -1.5f, 1f, -2f)).gameObject;
            spot.rod_cylinder = child(spot.rod_holder.transform, "rod_cylinder", Vector3.zero);
            spot.fishing_pivot = child(b.transform, "fishing_pivot_" + i, new Vector3(i == 0 ? 1.5f : -1.5f, 1f, -2f));
            spot.trolling_pivot = child(b.transform, "trolling_pivot_" + i, new Vector3(i == 0 ? 1.5f : -1.5f, 1f, -3f));
            b.fishing_spots[i] = spot;
        }

        // The cast stick sits in the cast panel and the tilt stick in the reel panel.
        var fc = hud.fishing_controls;
        under(fc.cast, fc.joystick_cast_base);
        under(fc.joystick_cast_base, fc.joystick_cast);
        under(fc.reel, fc.joystick_tilt_base);
        under(fc.joystick_tilt_base, fc.joystick_tilt);
        fc.rod_holder.slots_2 = new[] {
            (rod_slot)SceneBuilder.build(typeof(rod_slot), fc.rod_holder.slots_2_root.transform, "rod_slot_0"),
            (rod_slot)SceneBuilder.build(typeof(rod_slot), fc.rod_holder.slots_2_root.transform, "rod_slot_1") };

        // The rig reads the fishing controls' sticks; the line's limits and forces, and the parts of the rod and lure.
        var rf = gm.rig_fishing;
        Object.DestroyImmediate(rf.joystick.gameObject);
        rf.joystick = fc.joystick_cast;
        rf.line_total_length = 50f; rf.line_break_tension = 80f; rf.rod_break_tension = 60f; rf.reel_break_tension = 40f;
        rf.base_force_min_reel = 600f; rf.base_force_reel = 1800f; rf.bezier_vertex_count = 10;
        rf.bezier_line.positionCount = rf.bezier_vertex_count + 1;
        rf.fishing_pole_root.SetParent(rf.fishing_pole, false);
        rf.lure_starting_position.SetParent(rf.pivot, false);
        rf.lure_firing_direction.SetParent(rf.lure_starting_position, false);
        rf.lure_firing_direction.localEulerAngles = new Vector3(-15f, 0f, 0f);
        var lure = rf.rb_lure_active;
        lure.gameObject.tag = "lure";
        lure.mass = 2f;
        lure.drag = 0.2f;
        lure.gameObject.AddComponent<SphereCollider>().radius = 0.035f;
        rf.floating_object_lure_active = rf.floatingObject_lure_active = lure.gameObject.AddComponent<FloatingObject>();
        rf.floating_object_lure_active.water = gm.water;
        rf.floating_object_lure_active.waterDrag = 4f;
        rf.lure_pt.SetParent(lure.transform, false);
        lure.gameObject.SetActive(false);
        // The resting lure hangs from the rod tip on the fishing rope.
        rf.rb_lure_static.gameObject.AddComponent<Obi.ObiRigidbody>();
        gm.rope_fishing.rope.end_attachment = rf.rb_lure_static.transform;
        gm.rope_fishing.rope.rest_length = 0.3f;
        gm.rope_fishing.follow_target = rf.end_pt;
        // The lure is taken back in when reeled under the rod.
        rf.lure_trigger.AddComponent<lure_trigger>();
        var trigger = rf.lure_trigger.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(8f, 4f, 8f);
        rf.lure_trigger.transform.localPosition = new Vector3(0f, -1f, 0f);
        rf.lure_trigger.SetActive(false);
        find<FishingManager>().min_fish_bite_distance = 8f;
        // The tackle window shows a part before a category is first opened.
        hud.tacklebox.current_gear = Resources.Load<metadata_fishing_gear>("metadata_fishing_gear/rod_light");

        // The pole's guides and joints, and the reel's line point.
        var props = find<FishingManager>().props;
        var pole = props.Find("pole").GetComponent<pole>();
        pole.length = 6;
        pole.joints = new Transform[3];
        for (int i = 0; i < 3; i++) pole.joints[i] = child(i == 0 ? pole.transform : pole.joints[i - 1], "joint_" + i, new Vector3(0f, 0f, i == 0 ? 0.5f : 1.2f));
        pole.line_pts = new[] { pole.joints[1], pole.joints[2] };
        var reel = props.Find("reel").GetComponent<reel>();
        reel.line_pts = new[] { child(reel.transform, "line_pt", Vector3.zero) };

        // Panels hold their texts and buttons, so the screen shows only the panels that are open.
        under(fc.results, fc.results_stars, fc.results_legend, fc.results_title, fc.results_lbs, fc.results_size, fc.results_new_record, fc.button_release, fc.button_keep, fc.fish_icon);
        under(fc.exclamation, fc.exclamation_instructions);
        under(fc.reel, fc.line_out, fc.button_troll, fc.button_gaff, fc.slider);
        var tb = hud.tacklebox;
        under(tb.sub_menu, tb.sub_menu_content, tb.window_gear, tb.header_title, tb.header_arrow_left, tb.header_arrow_right, tb.incompatible, tb.perks, tb.inventory);
        under(tb.window_gear, tb.gear_title, tb.gear_description, tb.gear_stars, tb.window_arrow_left, tb.window_arrow_right, tb.button_buy_cash, tb.button_buy_gold,
            tb.button_unlock_level, tb.button_buy_install, tb.button_buy_installed, tb.button_sell, tb.button_repair_part);
        under(tb.button_buy_cash, tb.cash); under(tb.button_buy_gold, tb.gold); under(tb.button_unlock_level, tb.unlock);
        under(tb.button_sell, tb.sell_amount); under(tb.button_repair_part, tb.repair_part_price);
        under(tb.main_menu, tb.repair_price);
        tb.part_info_list = new[] { tacklebox_menu.rod, tacklebox_menu.reel, tacklebox_menu.line, tacklebox_menu.lure }.Select(t =>
        {
            var pi = (part_info)SceneBuilder.build(typeof(part_info), tb.main_menu.transform, "part_" + t);
            pi.type = t;
            under(pi.info, pi.title, pi.percentage, pi.star_rating);
            return pi;
        }).ToArray();
        var aq = hud.aquarium;
        under(aq.window, aq.star_rating, aq.title, aq.description, aq.fish_data, aq.trophy, aq.legend);
        under(aq.fish_data, aq.weight, aq.length, aq.reel, aq.rod, aq.lure, aq.line, aq.date);
    }

    static void under(Object parent, params Object[] children)
    {
        var p = parent is GameObject g ? g.transform : ((Component)parent).transform;
        foreach (var c in children) (c is GameObject cg ? cg.transform : ((Component)c).transform).SetParent(p, false);
    }

    static Transform child(Transform parent, string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go.transform;
    }
}
