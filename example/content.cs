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
        add_dock_mods(gm, find<ui_hud>());
        gm.current_fishing_profile.isEmpty = true;
        find<ui_hud>().gameplay_menu_state = menu_state.dock;
        find<ui_hud>().main_menu.home.tips = new[] { "Traps fill from the fish zone under them.", "Sell your catch at a marina to fill contracts." };
        find<ui_hud>().map_menu.waypoints = new waypoint[5];

        gm.rig_camera.vcam_follow.AddCinemachineComponent<Cinemachine.CinemachineTransposer>();
        gm.map.vcam_overhead.AddCinemachineComponent<Cinemachine.CinemachineTransposer>();
        find<ui_hud>().aquarium.vcam_fish.AddCinemachineComponent<Cinemachine.CinemachineFramingTransposer>();

        var detector = gm.time_hack_detector;
        detector.errorEvent.AddListener(gm.timer_warning);
        detector.detectionEvent.AddListener(gm.timer_cheat);
        add_career(gm, find<ui_hud>());

        // Screens start switched off; the HUD switches on the one the game asks for.
        var hud = find<ui_hud>();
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
        add_map(gm, hud);
    }

    // The sale: the marinas fly their country's flag, and the contract dialog holds its texts, orders and buttons.
    static void add_sale(GameManager gm, ui_hud hud)
    {
        foreach (var m in find<DataManager>().marina_list.Concat(find<DataManager>().port_list)) m.flag_country_id = "flag_country";
        var s = hud.info_stripe;
        foreach (var c in new Component[] { s.contract_posting_marina, s.contract_posting_reward_cash, s.contract_posting_reward_exp, s.contract_posting_content })
            c.transform.SetParent(s.contract_posting.transform, false);
        foreach (var go in new[] { s.contract_posting_prompt, s.contract_posting_complete, s.contract_posting_button_decline, s.contract_posting_button_accept,
            s.contract_posting_button_cancel_contract, s.contract_posting_button_return })
            go.transform.SetParent(s.contract_posting.transform, false);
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
    // each marina has a marker pin, and a locked port waits to be unlocked; the zones lie on a layer of their own.
    // The labels toggle shows region names; gear soaked three hours past its soak time is super soaked.
    // The map's drag pin and travel buttons, the minimap and the GPS overlay start hidden; a pop-up has no line of its own.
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
        water.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        water.AddComponent<BoxCollider>().size = new Vector3(20000f, 1f, 20000f);
        var island = new GameObject("island") { tag = "Terrain", layer = LayerMask.NameToLayer("terrain") };
        island.transform.SetParent(gm.world.transform, false);
        island.transform.position = new Vector3(0f, 0f, 1000f);
        island.AddComponent<Terrain>();
        island.AddComponent<BoxCollider>().size = new Vector3(400f, 40f, 200f);
        var menu = hud.map_menu;
        menu.layermask = LayerMask.GetMask("Water", "terrain");
        menu.trap_toggle_label.text = "SHOW ALL TRAPS";
        menu.button_labels.isOn = true;
        menu.button_labels.onValueChanged.AddListener(menu.toggle_labels);
        gm.super_soak_time = 180f;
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
        port.transform.position = new Vector3(1500f, 0f, -600f);
        data.port_list = data.port_list.Append(port).ToArray();
        foreach (var m in data.marina_list.Concat(data.port_list))
        {
            m.marker.name = m.name + "_marker";
            var p = m.marker.AddComponent<pin>();
            p.type = pin_type.location; p.marina = m; p.title = m.title;
        }
        var om = find<ObjectManager>();
        om.boat_marker.GetComponent<pin>().type = pin_type.boat;
        om.pop_up_pin.GetComponent<pop_up_pin>().content_pin_line = om.pop_up_pin_bottom.GetComponent<pop_up_pin>().content_pin_line = null;
        var region = gm.discovery.transform.Find("region_north").gameObject;
        foreach (var go in new[] { om.pin.gameObject, om.boat_marker.gameObject, gm.chest, region }.Concat(data.marina_list.Concat(data.port_list).Select(m => m.marker)))
        {
            go.layer = layer;
            if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
        }

        var zm = find<ZoneManager>();
        zm.mask = LayerMask.GetMask("zone");
        foreach (var z in zm.zones.GetComponentsInChildren<zone>(true)) z.gameObject.layer = LayerMask.NameToLayer("zone");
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
        region.transform.position = new Vector3(0f, 0f, -500f);
        var p = region.AddComponent<pin>();
        p.type = pin_type.region;
        p.title = "North Banks";
        region.AddComponent<discovery_sensor>().pin = p;
        var box = region.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(100f, 20f, 100f);
        region.AddComponent<Rigidbody>().isKinematic = true;
        // The level-up dialog's text sits in its window.
        hud.info_stripe.level_up_text.transform.SetParent(hud.info_stripe.level_up.transform, false);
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
    // collider and a davit line of four points; a trigger on each berth's dock sensor; the last berth of a row stepping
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
            b.davit_rig.line.positionCount = 4;
        }
        var data = find<DataManager>();
        foreach (var m in data.marina_list.Concat(data.port_list))
        {
            foreach (var bp in m.boat_points)
            {
                var box = bp.sensor_dock.gameObject.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(6f, 4f, 12f);
            }
            m.boat_points[m.boat_points.Length - 1].invert_index_increment = true;
        }
        data.port_list[0].transform.position = new Vector3(-1000f, 0f, 0f);
        gm.shop.transform.position = new Vector3(0f, 0f, -500f);
        var texts = new (Component text, GameObject panel)[] {
            (hud.boat_controls.notification_text, hud.boat_controls.notification), (hud.info_stripe.sell_dialog, hud.info_stripe.sell),
            (hud.shop.price_cash, hud.shop.button_buy_cash), (hud.shop.price_gold, hud.shop.button_buy_gold), (hud.shop.level, hud.shop.button_unlock_level),
            (hud.dock.pier_spot_price_cash, hud.dock.dock_boat_build_pier_spot), (hud.dock.pier_spot_price_gold, hud.dock.dock_boat_build_pier_spot),
            (hud.dock.dock_boat_button_autosoak_cost, hud.dock.dock_boat_button_autosoak),
            (hud.top_bar.boat_title, hud.top_bar.boat_info), (hud.top_bar.boat_class, hud.top_bar.boat_info), (hud.top_bar.boat_star, hud.top_bar.boat_info) };
        foreach (var (text, panel) in texts) text.transform.SetParent(panel.transform, false);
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
        foreach (var (child, parent) in new (Component, GameObject)[] { (u.cash, u.button_buy_cash), (u.gold, u.button_buy_gold), (u.requirement_text, u.requirement),
            (u.guage_deterioration_rate, u.info_gear), (u.guage_max_yield, u.info_gear), (u.guage_speed, u.info_engine), (u.guage_reliability, u.info_engine),
            (u.guage_efficiency, u.info_engine), (c.flag_bar_national_content, c.flag_bar_national), (c.flag_bar_regional_content, c.flag_bar_regional),
            (c.flag_bar_novelty_content, c.flag_bar_novelty), (c.paint_bar_material_fabric_content, c.paint_bar_material), (c.paint_bar_material_metal_content, c.paint_bar_material),
            (c.paint_bar_material_plastic_content, c.paint_bar_material), (c.paint_bar_material_wood_content, c.paint_bar_material) })
            child.transform.SetParent(parent.transform, false);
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
}
