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
        var data = find<DataManager>();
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

        add_materials(find<ui_hud>());
        add_pools();
        add_fishing();
        gm.current_fishing_profile.isEmpty = true;
        add_rod_fishing(gm, find<ui_hud>());
        find<ui_hud>().gameplay_menu_state = menu_state.dock;
        find<ui_hud>().main_menu.home.tips = new[] { "Traps fill from the fish zone under them.", "Sell your catch at a marina to fill contracts." };
        find<ui_hud>().map_menu.waypoints = new waypoint[5];

        gm.rig_camera.vcam_follow.AddCinemachineComponent<Cinemachine.CinemachineTransposer>();
        gm.map.vcam_overhead.AddCinemachineComponent<Cinemachine.CinemachineTransposer>();
        find<ui_hud>().aquarium.vcam_fish.AddCinemachineComponent<Cinemachine.CinemachineFramingTransposer>();

        var detector = gm.time_hack_detector;
        detector.errorEvent.AddListener(gm.timer_warning);
        detector.detectionEvent.AddListener(gm.timer_cheat);

        // Screens start switched off; the HUD switches on the one the game asks for.
        var hud = find<ui_hud>();
        foreach (var screen in new Component[] { hud.shop, hud.transfer, hud.screenshot, hud.tools, hud.boat_controls, hud.dock, hud.map_menu, hud.results,
            hud.tacklebox, hud.main_menu, hud.purchase, hud.fishing_controls, hud.aquarium, hud.help_menu, hud.dinghy_menu, hud.minigame_menu, hud.drone_controls, hud.info_stripe,
            gm.map, gm.loot_scene, gm.drone_controller })
            screen.gameObject.SetActive(false);
        foreach (var go in new[] { hud.boat_controls.drop_line, hud.boat_controls.retrieve, hud.boat_controls.notification, gm.aquarium_scene, gm.shop, gm.boat_range, hud.overlay.pop_up.gameObject, hud.overlay.tacklebox_menu.gameObject })
            go.SetActive(false);
    }

    static T find<T>() where T : Object { return Object.FindObjectOfType<T>(true); }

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

    static void add_zones()
    {
        var zones = find<ZoneManager>().zones.transform;
        int i = 0;
        foreach (var id in species)
        {
            var group = new GameObject(id);
            group.transform.SetParent(zones, false);
            var go = new GameObject(id + "_zone");
            go.transform.SetParent(group.transform, false);
            go.transform.localPosition = new Vector3(200f + 150f * i++, -5f, 200f);
            var mesh = new Mesh { vertices = new[] { new Vector3(-50, 0, -50), new Vector3(50, 0, -50), new Vector3(50, 0, 50), new Vector3(-50, 0, 50) } };
            go.AddComponent<MeshFilter>().mesh = mesh;
            go.AddComponent<MeshRenderer>();
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(100f, 10f, 100f);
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

    // The rod rig as the scene holds it: two rod spots on the boat (the second bought with gold), the rig's
    // parts and limits, a lure body that floats, rod props with their guides, and the zones on their own layer.
    static void add_rod_fishing(GameManager gm, ui_hud hud)
    {
        var b = find<boat>();
        // A bought boat's davit draws a four-point line; the cast takes the boat's velocity from its ship body.
        b.davit_rig.line.positionCount = 4;
        if (b.controller.ShipRigidbody == null) b.controller.gameObject.AddComponent<Rigidbody>();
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
        fc.joystick_cast_base.transform.SetParent(fc.cast.transform, false);
        fc.joystick_cast.transform.SetParent(fc.joystick_cast_base.transform, false);
        fc.joystick_tilt_base.transform.SetParent(fc.reel.transform, false);
        fc.joystick_tilt.transform.SetParent(fc.joystick_tilt_base.transform, false);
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
        lure.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
        rf.floating_object_lure_active = rf.floatingObject_lure_active = lure.gameObject.AddComponent<FloatingObject>();
        rf.floating_object_lure_active.water = gm.water;
        rf.floating_object_lure_active.waterDrag = 4f;
        rf.lure_pt.SetParent(lure.transform, false);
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

        // A bite looks for the fish zone under the lure on the zones' own layer.
        int zone_layer = LayerMask.NameToLayer("zone");
        foreach (var z in Object.FindObjectsOfType<zone>(true)) z.gameObject.layer = zone_layer;
        find<ZoneManager>().mask = 1 << zone_layer;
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
