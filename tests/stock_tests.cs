/*
 * Tests run the game scene through scene.tap and check the fish zones and market prices
 * afterwards. They cover four things: restoring every zone's stock, or surging one species, in
 * exchange for blue chips (gm.auto_soaks_remaining); how grab_fish looks up a zone by position and
 * depth; the chart toggles that show or hide zone meshes; and the market price list. Each test
 * reads shared singletons (GameManager, ZoneManager, ui_hud, DataManager). restart() checks that a
 * result is saved and comes back after a reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J21: the fish stock of the zones, bought back or surged with blue chips, shown on the charts, and the market prices.
public class stock_tests : game
{
    static GameManager gm => GameManager.instance;
    /// <summary>
    /// Always takes the first zone listed under a species id, so each assertion follows one zone
    /// per species.
    /// </summary>
    static zone zone_of(string id) { return ZoneManager.instance.fish_zones[id][0]; }

    [Fact]
    public void restoring_the_fish_takes_ten_chips_adds_three_recoveries_to_every_zone_and_is_kept()
    {
        // Draining every zone first gives a known zero base, so the later amounts show exactly
        // what one restore adds.
        scene.tap("ZoneManager", "deplete_population");
        Assert.All(ZoneManager.instance.fish_zones.Values.SelectMany(z => z), z => Assert.Equal(0, z.current_amount));
        Assert.Same(ui_hud.instance.material_zone_low, zone_of("cod").mesh_renderer.sharedMaterial);
        scene.tap("ui_hud", "switch_menu", "map");
        // Nine chips is one short of the ten the restore costs, so the tap must open the blue chip
        // store and leave rock_crab at 0.
        gm.auto_soaks_remaining = 9;
        scene.tap("map_menu", "toggle_restore_fish");
        scene.tap("info_stripe", "toggle_fish_population_yes");
        Assert.Equal(menu_state.purchase_blue_chip, ui_hud.instance.menu_state);
        Assert.Equal(0, zone_of("rock_crab").current_amount);
        scene.tap("ui_hud", "back");
        Assert.Equal(menu_state.map, ui_hud.instance.menu_state);

        // Twelve chips covers the cost: 12 - 10 leaves the 2 checked below.
        gm.auto_soaks_remaining = 12;
        scene.tap("info_stripe", "open_fish_population_dialog");
        scene.tap("info_stripe", "toggle_fish_population_yes");
        Assert.Equal(2, gm.auto_soaks_remaining);
        // From empty, three recoveries give rock_crab 90 and cod 60.
        Assert.Equal(90, zone_of("rock_crab").current_amount);
        Assert.Equal(60, zone_of("cod").current_amount);
        // Cod at 60 keeps the low material, so a restore alone does not lift a zone's colour out
        // of the low band.
        Assert.Same(ui_hud.instance.material_zone_low, zone_of("cod").mesh_renderer.sharedMaterial);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message == "All fish populations have been restored!");
        // After a reload the stock and chip counts must be the same as before it.
        restart();
        Assert.Equal(90, zone_of("rock_crab").current_amount);
        Assert.Equal(2, gm.auto_soaks_remaining);
    }

    [Fact]
    public void a_surge_triples_one_species_for_its_chips_and_the_days_recovery_stops_at_the_total()
    {
        scene.tap("info_stripe", "open_surge_dialog", "rock_crab");
        Assert.Contains("fish_surge_header: ROCK CRAB SURGE", scene.screen());
        // The dialog shows a surge price of 5 chips, so the 4 chips set below fall one short.
        Assert.Contains("fish_surge_value: 5", scene.screen());
        gm.auto_soaks_remaining = 4;
        scene.tap("info_stripe", "toggle_fish_surge_yes");
        Assert.Equal(menu_state.purchase_blue_chip, ui_hud.instance.menu_state);
        // The refused surge leaves rock_crab at its untouched 300.
        Assert.Equal(300, zone_of("rock_crab").current_amount);

        gm.auto_soaks_remaining = 5;
        scene.tap("info_stripe", "open_surge_dialog", "rock_crab");
        scene.tap("info_stripe", "toggle_fish_surge_yes");
        Assert.Equal(0, gm.auto_soaks_remaining);
        // Five chips pay exactly, leaving 0, and rock_crab triples from 300 to 900; herring stays
        // at 300, so a surge touches only one species.
        Assert.Equal(900, zone_of("rock_crab").current_amount);
        Assert.Same(ui_hud.instance.material_zone_surge, zone_of("rock_crab").mesh_renderer.sharedMaterial);
        Assert.Equal(300, zone_of("herring").current_amount);

        // Taking 15 cod and then advancing one day brings cod back to 200 and no higher, while the
        // surged rock_crab stays at 900.
        zone_of("cod").extract_fish(15);
        scene.tap("ZoneManager", "reset_counters", "1");
        Assert.Equal(200, zone_of("cod").current_amount);
        Assert.Equal(900, zone_of("rock_crab").current_amount);
    }

    [Fact]
    public void a_rod_finds_a_fish_only_in_a_zone_of_its_depth_and_an_empty_zone_bites_less()
    {
        var tuna = zone_of("tuna");
        var data = new handline_fishing_data();
        // The same spot and zone fail at the wrong depth, and a far-off point fails at the right
        // depth, so a bite needs both the zone and its depth to match.
        Assert.False(ZoneManager.instance.grab_fish(tuna.center, depth_profile.bottom, data));
        Assert.False(ZoneManager.instance.grab_fish(new Vector3(0f, 20f, -2000f), depth_profile.top, data));
        Assert.True(ZoneManager.instance.grab_fish(tuna.center, depth_profile.top, data));
        // A catch lowers the zone's stock by the weight rounded up, e.g. 12.3 lb removes 13.
        Assert.Equal(tuna.amount_total - Mathf.CeilToInt(data.weight), tuna.current_amount);
        // Once the zone is emptied a bite is still possible at a hot spot, but data.hook_chance
        // drops to the 0.1618 checked below.
        tuna.extract_fish(tuna.current_amount);
        Assert.True(ZoneManager.instance.grab_fish(tuna.hot_spots[0].transform.position, depth_profile.top, data));
        Assert.Equal(0.1618f, data.hook_chance);
    }

    [Fact]
    public void the_charts_show_and_hide_each_species_zones_and_hide_all_clears_them()
    {
        scene.tap("ui_hud", "switch_menu", "map");
        var tiles = ui_hud.instance.map_menu.visibility_tiles;
        var crab = tiles.First(t => t.metadata.id == "rock_crab");
        // Setting toggle.isOn directly fires each tile's change handler, so nothing else is tapped
        // here.
        crab.toggle.isOn = true;
        tiles.First(t => t.metadata.id == "cod").toggle.isOn = true;
        Assert.True(zone_of("rock_crab").mesh_renderer.enabled);
        // An unfished zone is drawn with the full material.
        Assert.Same(ui_hud.instance.material_zone_full, zone_of("rock_crab").mesh_renderer.sharedMaterial);
        Assert.False(zone_of("herring").mesh_renderer.enabled);
        crab.toggle.isOn = false;
        Assert.False(zone_of("rock_crab").mesh_renderer.enabled);

        // Hide all must turn off every species tile, the zone labels and the traps, and leave the
        // trap button reading HIDE ALL TRAPS.
        scene.tap("map_menu", "toggle_hide_all");
        Assert.False(zone_of("cod").mesh_renderer.enabled);
        Assert.All(tiles, t => Assert.False(t.toggle.isOn));
        Assert.False(ui_hud.instance.map_menu.button_labels.isOn);
        Assert.Equal("HIDE ALL TRAPS", ui_hud.instance.map_menu.trap_toggle_label.text);
    }

    [Fact]
    public void the_market_prices_list_the_open_locations_within_three_deviations_of_the_average()
    {
        // Metrics are reset before the list opens, so the prices and locations shown start from
        // that reset state.
        scene.tap("GameManager", "reset_metrics");
        scene.tap("home", "toggle_market_prices");
        var lines = scene.screen();
        Assert.Contains("title: Home Marina", lines);
        Assert.Contains("title: Harbour Port", lines);
        Assert.DoesNotContain("title: East Port", lines);
        var marina = DataManager.instance.marina_list[0];
        // The price line uses two decimals, e.g. 3.5 becomes "price: $3.50/lb".
        Assert.Contains("price: $" + marina.get_market_price("rock_crab").ToString("0.00") + "/lb", lines);
        foreach (var m in DataManager.instance.marina_list.Concat(DataManager.instance.port_list.Take(1)))
            foreach (var f in m.fish.Concat(m.crustaceans).Concat(m.shellfish))
                Assert.InRange(m.get_market_price(f.id), f.market_price_average * 0.7f - 0.001f, f.market_price_average * 1.3f + 0.001f);
        Assert.Equal(20, ui_hud.instance.main_menu.market_prices.fish_tiles.Count);
    }
}
