/*
 * Checks that progress saved by SaveManager's separate calls (user data, core unlocks, daily
 * metrics and each boat's boat_N and dat_N files) comes back after a restart. One test fills every
 * group and reads it all back. The others alter the files on disk before restarting, by deleting a
 * pin file, removing a single tag, writing unknown ids, copying boat files to new indices,
 * switching culture or cutting the user file short, and check what loading keeps and what it
 * drops.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// J3: progress kept in usr, core, logs, metrics, boat_N and dat_N comes back after a restart.
public class save_tests : game
{
    static DataManager data => DataManager.instance;

    static boat buy_boat()
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("GameManager", "apply_gold_profit", "100");
        scene.tap("shop", "toggle_buy_gold");
        // The first boat is index 0 of owned_boats.
        return data.owned_boats[0];
    }

    // A trap in the water with crabs in it, built the way read_pin_data builds one.
    static pin set_trap(boat b, Vector3 at, int crabs)
    {
        var p = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
        p.load_metadata(data.gear_dictionary["trap_basic"]);
        p.boat = b;
        p.transform.SetParent(GameManager.instance.pins.transform);
        // The pin is parented first, so localPosition is relative to the pins object.
        p.transform.localPosition = at;
        p.fish_inventory["rock_crab"] = new fish_data(data.fish_dictionary["rock_crab"], crabs);
        b.pin_list.Add(p);
        return p;
    }

    static void write<T>(string file, string tag, T value)
    {
        // Writes or overwrites one tag in a save file.
        using (var w = ES2Writer.Create(file)) { w.Write<T>(value, tag); w.Save(); }
    }

    void drop_tag(string file, string tag)
    {
        string path = Path.Combine(save, file);
        var tags = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        // The tag must exist, so the test fails if a tag name changes rather than passing without
        // cutting anything.
        Assert.True(tags.Remove(tag));
        File.WriteAllText(path, tags.ToJsonString());
    }

    [Fact]
    public void progress_saved_in_one_run_comes_back_in_the_next()
    {
        var b = buy_boat();
        scene.tap("ui_hud", "switch_menu", "main_menu_settings");
        // Toggling measurements is what makes imperial true after the restart.
        scene.tap("settings", "toggle_measurements");
        scene.tap("ui_hud", "back");
        var gm = GameManager.instance; var cm = CareerManager.instance; var fm = FishingManager.instance;
        gm.level = 3;
        cm.contract_B_active = true;
        cm.contract_B = new contract { marina = data.port_list[0], reward_cash = 40, reward_exp = 90 };
        cm.contract_B.add_order(new order { metadata = data.fish_dictionary["cod"], total_quantity = 10, current_quantity = 4 });
        fm.loadout_A_unlocked = true;
        fm.loadout_A.metadata_rod = fm.gear_dictionary["rod_light"];
        ui_hud.instance.map_menu.place_waypoint(new Vector3(10f, 0f, 20f));
        SaveManager.instance.save_user_data();

        ui_hud.instance.flags[1].unlocked = true;
        data.marina_list[0].boat_points[2].locked = false;
        cm.metric_dictionary["cod"].value = 12;
        cm.achievement_dictionary["earn_1000"] = true;
        cm.discovery_dictionary["wreck_0"].discovered = true;
        fm.gear_inventory["rod_light"] = 2;
        fm.aquarium_dictionary["cod"].weight = 3.5f;
        SaveManager.instance.save_core_unlocks();

        ZoneManager.instance.fish_zones["cod"][0].current_amount = 42;
        data.port_list[0].market_prices["cod"] = 8.5f;
        SaveManager.instance.save_daily_metrics();

        b.boat_name = "Nelly";
        b.material_groups[0].color = Color.red;
        b.material_flag = ui_hud.instance.flags[1];
        b.crew_level = 2;
        b.fish_inventory["cod"] = new fish_data(data.fish_dictionary["cod"], 3);
        b.gear_inventory.Add(new gear_data { gear_id = "trap_basic", tier_index = 1, health = 0.5f });
        var trap = set_trap(b, new Vector3(5f, 0f, 6f), 7);
        // The second trap is hung from the first and then taken out of pin_list, so it can only
        // come back through the first trap's child.
        trap.child = set_trap(b, new Vector3(8f, 0f, 9f), 7);
        b.pin_list.Remove(trap.child);
        SaveManager.instance.save_boat(b);

        restart();
        gm = GameManager.instance; cm = CareerManager.instance; fm = FishingManager.instance;
        // Gold is 90 because the boat cost 10 of the 100 gold.
        Assert.Equal((3, 90, true), (gm.level, gm.gold, gm.imperial));
        Assert.Equal(data.port_list[0], cm.contract_B.marina);
        Assert.Equal(4, cm.contract_B.order_dictionary["cod"].current_quantity);
        Assert.Equal("rod_light", fm.loadout_A.metadata_rod.name);
        Assert.Equal(new Vector3(10f, 0f, 20f), ui_hud.instance.map_menu.waypoints[0].transform.localPosition);

        Assert.True(ui_hud.instance.flags[1].unlocked);
        Assert.False(data.marina_list[0].boat_points[2].locked);
        Assert.Equal(12, cm.metric_dictionary["cod"].value);
        Assert.True(cm.achievement_dictionary["earn_1000"]);
        Assert.True(cm.discovery_dictionary["wreck_0"].discovered);
        Assert.Equal(2, fm.gear_inventory["rod_light"]);
        Assert.Equal(3.5f, fm.aquarium_dictionary["cod"].weight);

        // The purchase log comes back with the logs.
        Assert.Contains("You purchased the Skiff.", cm.journal_list[0].logs);
        Assert.Equal(42, ZoneManager.instance.fish_zones["cod"][0].current_amount);
        Assert.Equal(8.5f, data.port_list[0].market_prices["cod"]);

        b = Assert.Single(data.owned_boats);
        Assert.Equal(data.marina_list[0].boat_points[0], b.boat_point);
        // The flag is stored by reference and restored as the flag named flag_state.
        Assert.Equal(("Nelly", Color.red, "flag_state"), (b.boat_name, b.material_groups[0].color, b.material_flag.name));
        Assert.Equal(2, b.crew_level);
        Assert.Equal(3, b.fish_inventory["cod"].quantity);
        Assert.Equal((1, 0.5f), (b.gear_inventory[0].tier_index, b.gear_inventory[0].health));
        // Only the parent trap is listed; the child is restored under it with its own position.
        trap = Assert.Single(b.pin_list);
        Assert.Equal(new Vector3(5f, 0f, 6f), trap.transform.localPosition);
        Assert.Equal(7, trap.fish_inventory["rock_crab"].quantity);
        Assert.Equal(new Vector3(8f, 0f, 9f), trap.child.transform.localPosition);
    }

    [Fact]
    public void a_boat_without_its_pin_file_comes_back_empty_and_a_deleted_boat_stays_gone()
    {
        var b = buy_boat();
        set_trap(b, new Vector3(5f, 0f, 6f), 7);
        b.fish_inventory["cod"] = new fish_data(data.fish_dictionary["cod"], 3);
        b.current_fish_value = 30;
        SaveManager.instance.save_boat(b);
        // Deleting dat_0 makes the boat come back at its berth with no pins and an empty hold.
        File.Delete(Path.Combine(save, "dat_0.txt"));

        restart();
        b = Assert.Single(data.owned_boats);
        Assert.Equal(data.marina_list[0].boat_points[0], b.boat_point);
        Assert.Empty(b.pin_list);
        Assert.Empty(b.fish_inventory);
        Assert.Equal(0, b.current_fish_value);

        SaveManager.instance.delete_boat(b);
        // delete_boat removes the boat's file at once, and the boat stays absent after a restart.
        Assert.False(File.Exists(Path.Combine(save, "boat_0.txt")));
        restart();
        Assert.Empty(data.owned_boats);
    }

    [Fact]
    public void a_missing_tag_keeps_what_was_read_before_it_and_frees_the_pins_with_the_catch()
    {
        var b = buy_boat();
        GameManager.instance.level = 2;
        GameManager.instance.light_settings_index = 1;
        SaveManager.instance.save_user_data();
        b.gear_inventory.Add(new gear_data { gear_id = "trap_basic", tier_index = 1, health = 1f });
        var first = set_trap(b, new Vector3(5f, 0f, 6f), 7);
        set_trap(b, new Vector3(8f, 0f, 9f), 5);
        b.fish_inventory["cod"] = new fish_data(data.fish_dictionary["cod"], 3);
        SaveManager.instance.save_boat(b);
        // One tag is removed from each of the user file, the boat file and the pin file.
        drop_tag("usr.txt", "chest_spawn_timestamp");
        drop_tag("boat_0.txt", "gear_tier_index_0");
        drop_tag("dat_0.txt", "pin_1_fish_count");

        restart();
        // Values read before the missing tag are kept, such as level 2. light_settings_index
        // returns to 0, so values read after it keep their defaults.
        Assert.Equal((2, 0), (GameManager.instance.level, GameManager.instance.light_settings_index));
        b = Assert.Single(data.owned_boats);
        // A missing tier tag leaves that gear at tier 0.
        Assert.Equal(0, b.gear_inventory[0].tier_index);
        // One missing pin tag drops every pin, and the catch with them.
        Assert.Empty(b.pin_list);
        Assert.Empty(b.fish_inventory);
    }

    [Fact]
    public void unknown_boat_and_gear_ids_are_skipped()
    {
        var b = buy_boat();
        b.gear_inventory.Add(new gear_data { gear_id = "trap_basic", health = 1f });
        b.gear_inventory.Add(new gear_data { gear_id = "trap_retired", health = 1f });
        set_trap(b, new Vector3(5f, 0f, 6f), 7);
        set_trap(b, new Vector3(8f, 0f, 9f), 5);
        b.fish_inventory["cod"] = new fish_data(data.fish_dictionary["cod"], 3);
        SaveManager.instance.save_boat(b);
        // The first pin's gear is renamed to an unknown id, so only the five-crab pin should load.
        write("dat_0.txt", "pin_0_gear_id", "trap_retired");
        File.Copy(Path.Combine(save, "boat_0.txt"), Path.Combine(save, "boat_1.txt"));
        File.Copy(Path.Combine(save, "boat_0.txt"), Path.Combine(save, "boat_2.txt"));
        File.Copy(Path.Combine(save, "dat_0.txt"), Path.Combine(save, "dat_2.txt"));
        write("boat_1.txt", "id", "boat_retired");
        // With sale_count 3, indices 0, 1 and 2 are tried. Index 1 carries an unknown boat id and
        // is skipped, leaving sale indices 0 and 2.
        write("usr.txt", "sale_count", 3);

        restart();
        Assert.Equal(new[] { 0, 2 }, data.owned_boats.Select(o => o.sale_index));
        foreach (var owned in data.owned_boats)
        {
            // The unknown gear entry is skipped, leaving only trap_basic.
            Assert.Equal("trap_basic", Assert.Single(owned.gear_inventory).gear_id);
            Assert.Equal(5, Assert.Single(owned.pin_list).fish_inventory["rock_crab"].quantity);
            Assert.Equal(3, owned.fish_inventory["cod"].quantity);
        }
    }

    [Fact]
    public void a_game_saved_under_another_culture_keeps_its_progress()
    {
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            GameManager.instance.level = 4;
            // A day of the month above 12 cannot be read as a month, so swapping day and month
            // would not parse.
            GameManager.instance.last_logged_in_timestamp = new DateTime(2026, 12, 15);
            SaveManager.instance.save_user_data();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            restart();
            Assert.Equal(4, GameManager.instance.level);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void an_empty_or_cut_off_user_file_starts_a_new_game_and_is_written_anew()
    {
        string path = Path.Combine(save, "usr.txt");
        // Both an empty file and the first 100 characters of a real one must start a new game at
        // the home menu and write a user file again, one that parses and has a username.
        foreach (string text in new[] { "", File.ReadAllText(path).Substring(0, 100) })
        {
            File.WriteAllText(path, text);
            restart();
            Assert.Equal(menu_state.main_menu_home, ui_hud.instance.menu_state);
            Assert.NotNull(JsonNode.Parse(File.ReadAllText(path))["username"]);
        }
    }
}
