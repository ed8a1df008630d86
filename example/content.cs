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
        add_dinghy(gm, hud);
        add_small_screens(gm, hud);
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

    // J26: a cruiser with a davit and a tender sensor reaching the next berth, and a dinghy to ride on it; both float
    // on the boat layer with a body and a hull collider on the boat's own object. The notice's text sits in the notice.
    static void add_dinghy(GameManager gm, ui_hud hud)
    {
        var cruiser = fleet_boat(gm, "cruiser", "Cruiser", 3, 60, 200f, 600f);
        var davit_rig = (rig)SceneBuilder.add(cruiser.davit_rig.gameObject, typeof(rig));
        davit_rig.type = rig_type.davit;
        cruiser.extras = new[] { new gear_data { gear_id = "davit", rig = davit_rig, unlocked = true, equipped = true, health = 1f } };
        foreach (var sensor in new Component[] { davit_rig, cruiser.tender_sensor })
        {
            sensor.transform.localPosition = new Vector3(6f, 0f, 0f);
            var box = sensor.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(10f, 4f, 8f);
        }
        hud.boat_controls.notification_text.transform.SetParent(hud.boat_controls.notification.transform, false);
        var dinghy = fleet_boat(gm, "dinghy", "Dinghy", 1, 5, 30f, 60f);
        dinghy.dinghy = true;
        dinghy.davit_rig = null;
        foreach (var d in Object.FindObjectsOfType<davit>(true)) d.line.positionCount = 4;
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
        b.floatingObject = b.gameObject.AddComponent<FloatingObject>();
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
