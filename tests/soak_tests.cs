/*
 * Checks auto-soaking, where gear is set on the map from the dock. skiff_soaking fits the crab
 * rig, buys traps, grants blue chips and opens the soak menu. set_trap selects gear and places a
 * pin at a world point. A soak spends chips and pays the catch at market price; cancelling or
 * tapping a pin gives gear back. Long lines take two map taps and are paid per stretch of ground.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J20: gear set from the map at the dock soaks for blue chips and pays into the sale.
public class soak_tests : game
{
    static GameManager gm => GameManager.instance;
    static map_menu menu => ui_hud.instance.map_menu;
    static readonly Vector3 crab_zone = new Vector3(800f, 20f, 200f);

    /// The skiff at the dock with its crab block fitted, the given traps aboard and blue chips, in the soak menu.
    static boat skiff_soaking(int traps, int chips)
    {
        // Reuses the upgrade test helper to get a boat at the dock with 6000 cash.
        var b = upgrade_tests.boat_at_dock(0, 6000);
        scene.tap("upgrade", "load_gear_menu", "rigs");
        scene.tap("upgrade", "toggle_buy_cash");
        scene.tap("upgrade", "toggle_install");
        scene.tap("upgrade", "load_gear_menu", "traps");
        for (int i = 0; i < traps; i++) scene.tap("upgrade", "toggle_buy_cash");
        scene.tap("ui_hud", "switch_menu", "dock");
        // Chips are granted directly before the soak menu opens, since opening it is what the
        // tests go on to use.
        gm.auto_soaks_remaining = chips;
        scene.tap("dock", "toggle_auto_soak");
        return b;
    }

    /// <summary>
    /// Pins are placed through map_tests.at, which turns a world point into the map's tap argument.
    /// </summary>
    static void set_trap(Vector3 at)
    {
        scene.tap("tools", "toggle_gear_selection");
        scene.tap("map_menu", "place_pin", map_tests.at(at));
    }

    static int catch_of(pin p) { return p.fish_inventory.Values.Sum(f => f.quantity); }

    [Fact]
    public void traps_set_on_the_map_soak_for_a_blue_chip_and_their_catch_is_sold_and_logged()
    {
        var b = skiff_soaking(2, 1);
        var zone = ZoneManager.instance.fish_zones["rock_crab"][0];
        int stock = zone.current_amount;
        float cash = gm.cash;
        set_trap(crab_zone);
        set_trap(new Vector3(950f, 20f, 200f));
        Assert.Empty(b.gear_inventory);
        Assert.Equal(12, menu.auto_soak_pins[0].fish_inventory["rock_crab"].quantity);
        Assert.Equal(stock - 12, zone.current_amount);
        // The lobster count is read rather than fixed, and is then reused in the price and log
        // checks.
        int lobster = menu.auto_soak_pins[1].fish_inventory["lobster"].quantity;

        scene.tap("map_menu", "toggle_soak");
        // The chip is spent when the soak starts, and the continue button then appears.
        Assert.Equal((0, true), (gm.auto_soaks_remaining, menu.button_continue.activeSelf));
        Assert.Equal("+12", menu.auto_soak_pins[0].pop_up.content_fish_amount.text);
        scene.tap("map_menu", "finish_auto_soak");
        Assert.Equal(menu_state.results, ui_hud.instance.menu_state);
        var m = DataManager.instance.marina_list[0];
        float paid = 12 * m.get_market_price("rock_crab") + lobster * m.get_market_price("lobster");
        // The pay is the catch at each fish's market price at the first marina, checked to a cent.
        Assert.Equal(cash + paid, gm.cash, 0.01);
        Assert.Equal(b.boat_name + "- Sold 12 lbs of Rock Crab, " + lobster + " lbs of Lobster for $" + (int)paid + " @ Home Marina.",
            CareerManager.instance.journal_list[0].logs.Last());
        // Finishing returns both traps to the inventory and clears the pins.
        Assert.Equal((2, 0), (b.gear_inventory.Count, menu.auto_soak_pins.Count));
    }

    [Fact]
    public void with_two_chips_or_more_a_super_soak_is_offered_and_triples_the_catch_for_a_second_chip()
    {
        skiff_soaking(2, 3);
        set_trap(crab_zone);
        set_trap(crab_zone + new Vector3(20f, 0f, 0f));
        scene.tap("map_menu", "toggle_soak");
        Assert.Equal((true, 3), (ui_hud.instance.info_stripe.super_soak.activeSelf, gm.auto_soaks_remaining));
        scene.tap("info_stripe", "toggle_super_soak_yes");
        // The super soak takes a second chip, so 3 chips drop to 1.
        Assert.Equal(1, gm.auto_soaks_remaining);
        // Each trap holds 36, three times the 12 of a normal soak.
        Assert.All(menu.auto_soak_pins, p => Assert.Equal(36, catch_of(p)));
    }

    [Fact]
    public void gear_is_refused_on_land_and_out_of_range_and_no_soak_runs_without_gear()
    {
        var b = skiff_soaking(1, 1);
        scene.tap("map_menu", "toggle_soak");
        Assert.StartsWith("No traps have been deployed yet.", ui_hud.instance.info_stripe.queue.Last().message);
        set_trap(new Vector3(0f, 20f, 1000f));
        Assert.Equal("Invalid location", ui_hud.instance.overlay.caption_text.text);
        set_trap(new Vector3(0f, 20f, -5200f));
        Assert.Equal("Out of range", ui_hud.instance.overlay.caption_text.text);
        // Refused placements set no pin, keep the trap aboard and leave the chip unspent.
        Assert.Equal((0, 1, 1), (menu.auto_soak_pins.Count, b.gear_inventory.Count, gm.auto_soaks_remaining));
    }

    [Fact]
    public void a_long_line_is_set_by_two_taps_within_its_length_and_catches_along_it()
    {
        // The long line is added by hand at full health, and load_metadata ties it to this boat.
        var b = upgrade_tests.boat_at_dock(0, 0);
        sea_tests.clear_hot_spots("cod");
        var line = new gear_data(DataManager.instance.gear_dictionary["long_line_basic"]) { health = 1f };
        line.load_metadata(b);
        b.gear_inventory.Add(line);
        scene.tap("ui_hud", "switch_menu", "dock");
        gm.auto_soaks_remaining = 1;
        scene.tap("dock", "toggle_auto_soak");
        scene.tap("tools", "toggle_depth");
        scene.tap("tools", "toggle_depth");
        set_trap(new Vector3(160f, 20f, 200f));
        Assert.Equal("PLACE LONGLINE", menu.button_place_drag_pin_text.text);
        // A second end 440 m from the first is refused as beyond the line's length; 80 m is
        // accepted.
        map_tests.pan_to(new Vector3(600f, 20f, 200f));
        scene.tap("map_menu", "toggle_place_pin");
        Assert.Equal("INVALID LOCATION", ui_hud.instance.overlay.caption_text.text);
        map_tests.pan_to(new Vector3(240f, 20f, 200f));
        scene.tap("map_menu", "toggle_place_pin");
        var p = Assert.Single(menu.auto_soak_pins);
        Assert.Equal(15, catch_of(p)); // three 25 m stretches over the cod ground, each at its floor of 5
        Assert.Equal(catch_of(p), catch_of(p.child));
        Assert.Equal((0, true), (b.gear_inventory.Count, menu.button_soak.gameObject.activeSelf));

        // The hot spot is moved 12.5 m from the child end toward the first pin, the middle of the
        // first 25 m stretch. payout then recomputes the catch.
        ZoneManager.instance.fish_zones["cod"][0].hot_spots[0].transform.position = p.child.transform.position + (p.transform.position - p.child.transform.position).normalized * 12.5f;
        ZoneManager.instance.payout(p);
        Assert.True(catch_of(p) > 30); // the first stretch lies on a hot spot
        scene.tap("map_menu", "toggle_soak");
        // Starting the soak gives both ends the same drop time.
        Assert.Equal(p.drop_time, p.child.drop_time);
    }

    [Fact]
    public void a_pin_tapped_or_a_cancelled_soak_gives_the_gear_back_and_spends_no_chip()
    {
        var b = skiff_soaking(2, 1);
        set_trap(crab_zone);
        set_trap(crab_zone);
        // Tapping a pin's pop-up removes that pin and returns its trap.
        menu.auto_soak_pins[0].pop_up.toggle_auto_soak();
        Assert.Equal((1, 1), (menu.auto_soak_pins.Count, b.gear_inventory.Count));
        // Going back with a pin still set asks to cancel the soak. Confirming returns to the dock
        // with all gear back and the chip unspent.
        scene.tap("ui_hud", "back");
        Assert.True(ui_hud.instance.info_stripe.cancel_soak.activeSelf);
        scene.tap("info_stripe", "toggle_cancel_soak_yes");
        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        Assert.Equal((0, 2, 1), (menu.auto_soak_pins.Count, b.gear_inventory.Count, gm.auto_soaks_remaining));
    }
}
