/*
 * Drives the game through scene.tap as a player's taps would, to check a dinghy stored on its
 * parent's davit, the dinghy menu's fish transfer and refuel, and a transfer from a tender. The
 * static fleet helpers are shared by other test classes. buy pages the shop to an id and pays with
 * gold granted just before. launch leaves a cruiser and a dinghy deployed side by side, and
 * sail_to teleports a boat. After restart the tests look boats up again by id in
 * DataManager.owned_boats and check the stored links on those objects, not on references taken
 * before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The shop's boats bought and put to sea, as the player does it.
public static class fleet
{
    /// Buys the shop's boat with that id at the current berth, with gold given for it.
    public static boat buy(string id)
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        while (DataManager.instance.boat_list[UnityEngine.Object.FindObjectOfType<shop>(true).shop_index].id != id) scene.tap("shop", "toggle_right");
        // Gold is granted through GameManager's apply_gold_profit before the buy tap, so the gold
        // purchase has funds whatever the test started with.
        scene.tap("GameManager", "apply_gold_profit", "100");
        scene.tap("shop", "toggle_buy_gold");
        // The purchase makes the new boat GameManager's current boat, and that is what the caller
        // gets.
        return GameManager.instance.current_boat;
    }

    /// The cruiser at the first berth and the dinghy at the next, both deployed: the dinghy, driven last, lies at the cruiser's davit.
    public static (boat cruiser, boat dinghy) launch()
    {
        // The cruiser takes the berth shown first, and move_left then steps to the next berth for
        // the dinghy.
        var cruiser = buy("cruiser");
        scene.tap("dock_navigation", "move_left");
        var dinghy = buy("dinghy");
        // The cruiser is deployed first. The dock menu is then reopened to step back to the
        // dinghy's berth and deploy it, so the dinghy ends up as the boat being driven.
        scene.tap("dock_navigation", "move_right");
        scene.tap("dock", "deploy");
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock_navigation", "move_left");
        scene.tap("dock", "deploy");
        return (cruiser, dinghy);
    }

    /// Moves the boat to a spot without counting the way there.
    public static void sail_to(boat b, Vector3 spot)
    {
        b.transform.position = spot;
        // update_world_position runs after the direct position write, and scene.settle lets
        // sensors and notifications react before the caller reads the screen.
        b.update_world_position();
        scene.settle();
    }
}

// J26: a dinghy stored on its parent's davit, the dinghy menu's transfer and refuel, and a tender transfer.
public class dinghy_tests : game
{
    static GameManager gm => GameManager.instance;
    static metadata cod => DataManager.instance.fish_dictionary["cod"];

    [Fact]
    public void a_dinghy_at_the_davit_is_stored_on_its_parent_and_stays_there_after_a_restart()
    {
        // Because launch leaves the dinghy at the davit, the screen offers storing it. The tap
        // makes the cruiser current, hangs the dinghy under davit_rig.projection_point and opens
        // the dinghy menu.
        var (cruiser, dinghy) = fleet.launch();
        Assert.Contains("notification_text: Tap to store this boat.", scene.screen());
        scene.tap("boat_controls", "toggle_notification");
        Assert.Same(cruiser, gm.current_boat);
        Assert.Same(dinghy, cruiser.stored_boat);
        Assert.True(dinghy.stored && !dinghy.deployed);
        Assert.Same(cruiser.davit_rig.projection_point, dinghy.transform.parent);
        Assert.Equal(menu_state.dinghy_menu, ui_hud.instance.menu_state);
        // Leaving the menu shows the dinghy button on the cruiser's controls.
        scene.tap("ui_hud", "back");
        Assert.Contains("[button_dinghy]", scene.screen());
        // One second at full throttle must burn cruiser fuel, proving the player now drives the
        // cruiser with the dinghy aboard. The throttle is set to zero before the dock prompt is
        // checked.
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(1f);
        scene.tap("boat_controls", "force_throttle", "0");
        Assert.True(cruiser.current_fuel_capacity < cruiser.fuel_capacity);
        Assert.Contains("notification_text: Tap to dock boat.", scene.screen());
        scene.tap("boat_controls", "toggle_notification");

        restart();
        // Boats are looked up by id after the restart, and the stored link, flags and davit
        // parenting are checked on these reloaded objects.
        var parent = DataManager.instance.owned_boats.Single(b => b.id == "cruiser");
        var stored = DataManager.instance.owned_boats.Single(b => b.id == "dinghy");
        Assert.Same(stored, parent.stored_boat);
        Assert.True(stored.stored && !stored.deployed);
        Assert.Same(parent.davit_rig.projection_point, stored.transform.parent);
        // Deploying from the dock takes out the cruiser with the dinghy still aboard, so no store
        // or transfer prompt appears.
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock", "deploy");
        Assert.Same(parent, gm.current_boat);
        Assert.DoesNotContain(scene.screen(), l => l.StartsWith("notification_text"));
    }

    [Fact]
    public void the_dinghy_menu_takes_the_dinghys_catch_aboard_refuels_it_and_launches_it()
    {
        var (cruiser, dinghy) = fleet.launch();
        // The catch and the fuel are set on the dinghy directly. The notification tap then opens
        // the dinghy menu with one tile, for cod.
        dinghy.add_fish(cod, 20);
        dinghy.current_fuel_capacity = 10f;
        scene.tap("boat_controls", "toggle_notification");
        var menu = ui_hud.instance.dinghy_menu;
        Assert.Single(menu.fish_tiles);
        scene.tap("dinghy_menu", "toggle_transfer");
        // set_all_max followed by continue moves all 20 cod, and the hold's value moves with them.
        // The menu returns to its main panel.
        scene.tap("dinghy_menu", "toggle_set_all_max");
        scene.tap("dinghy_menu", "toggle_transfer_continue");
        Assert.Equal(20, cruiser.fish_inventory["cod"].quantity);
        Assert.Equal(20, cruiser.current_fish_value);
        Assert.Empty(dinghy.fish_inventory);
        Assert.Equal(0, dinghy.current_fish_value);
        Assert.True(menu.main_menu.activeSelf);

        // Refuel fills the dinghy to fuel_capacity and takes the missing amount from the cruiser,
        // scaled by dinghy cost_per_km over cruiser cost_per_km. For example, a 50-unit dinghy at
        // 10 with costs 1 and 2 would take (50 − 10) × 1 / 2 = 20 from the cruiser. The check
        // allows 3 decimal places.
        float fuel = cruiser.current_fuel_capacity;
        scene.tap("dinghy_menu", "toggle_refuel");
        Assert.Equal(dinghy.fuel_capacity, dinghy.current_fuel_capacity);
        Assert.Equal(fuel - (dinghy.fuel_capacity - 10f) * dinghy.cost_per_km / cruiser.cost_per_km, cruiser.current_fuel_capacity, 3);

        // Drop boat makes the dinghy current and deployed, clears the cruiser's stored_boat and
        // returns to the boat menu. Two seconds of throttle then show it burning its own fuel.
        scene.tap("dinghy_menu", "toggle_drop_boat");
        Assert.Same(dinghy, gm.current_boat);
        Assert.True(dinghy.deployed && !dinghy.stored);
        Assert.Null(cruiser.stored_boat);
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(2f);
        scene.tap("boat_controls", "force_throttle", "0");
        Assert.True(dinghy.current_fuel_capacity < dinghy.fuel_capacity);

        fleet.sail_to(dinghy, cruiser.transform.position + new Vector3(-6f, 0f, 0f)); // alongside, on the side away from the davit
        // Alongside but away from the davit, the prompt offers a transfer from the cruiser instead
        // of storing, and the same menu moves the 20 cod back to the dinghy.
        Assert.Contains("notification_text: Tap to transfer fish from Cruiser.", scene.screen());
        scene.tap("boat_controls", "toggle_notification");
        scene.tap("dinghy_menu", "toggle_set_all_max");
        scene.tap("dinghy_menu", "toggle_transfer_continue");
        Assert.Equal(20, dinghy.fish_inventory["cod"].quantity);
        Assert.Empty(cruiser.fish_inventory);
    }

    [Fact]
    public void a_cruiser_parked_at_sea_shows_again_as_the_dinghy_comes_near_and_stores_it()
    {
        // Set up by hand instead of with launch. Only the cruiser is deployed and parked out at
        // sea, then the player goes back to port through the map's marina_0 marker and its go-here
        // button.
        var cruiser = fleet.buy("cruiser");
        scene.tap("dock_navigation", "move_left");
        var dinghy = fleet.buy("dinghy");
        scene.tap("dock_navigation", "move_right");
        scene.tap("dock", "deploy");
        fleet.sail_to(cruiser, new Vector3(0f, 20f, 200f));
        scene.tap("top_bar", "toggle_map");
        scene.tap("info_stripe", "open_port_dialog", "marina_0_marker");
        scene.tap("info_stripe", "toggle_port_go_here");
        scene.tap("dock", "go_to_shop");
        scene.tap("ui_hud", "back");
        // From the shop, back to the dock, one berth left to the dinghy, which is deployed as the
        // current boat.
        scene.tap("dock_navigation", "move_left");
        scene.tap("dock", "deploy");
        // While the dinghy is far away the parked cruiser's object is inactive. At 6 across and 50
        // nearer, about 50.4 away, it becomes active again.
        Assert.False(cruiser.gameObject.activeSelf);
        fleet.sail_to(dinghy, new Vector3(6f, 20f, 150f));
        Assert.True(cruiser.gameObject.activeSelf);
        EngineHost.run_seconds(5f); // the cruiser floats back up
        // Offset +6 on x, the opposite of the −6 used for a transfer, puts the dinghy on the davit
        // side, so storing is offered.
        fleet.sail_to(dinghy, cruiser.transform.position + new Vector3(6f, 0f, 0f));
        Assert.Contains("notification_text: Tap to store this boat.", scene.screen());
        scene.tap("boat_controls", "toggle_notification");
        Assert.Same(dinghy, cruiser.stored_boat);
    }

    [Fact]
    public void switched_to_a_tender_the_player_takes_the_catch_of_the_boat_beside_it()
    {
        // open_switch_boat is called directly on the info stripe. Confirming makes the cruiser
        // current, and with the dinghy beside it a transfer from the dinghy is offered at once.
        var (cruiser, dinghy) = fleet.launch();
        dinghy.add_fish(cod, 15);
        ui_hud.instance.info_stripe.open_switch_boat(cruiser);
        Assert.Contains("switch_boat_text: Switch to the Cruiser?", scene.screen());
        scene.tap("info_stripe", "toggle_switch_boat");
        Assert.Same(cruiser, gm.current_boat);
        Assert.Contains("notification_text: Tap to transfer fish from Dinghy.", scene.screen());
        scene.tap("boat_controls", "toggle_notification");
        // The tender menu opens straight on its transfer panel instead of the main panel.
        Assert.Equal(menu_state.tender_menu, ui_hud.instance.menu_state);
        Assert.True(ui_hud.instance.dinghy_menu.transfer.activeSelf);
        scene.tap("dinghy_menu", "toggle_set_all_max");
        scene.tap("dinghy_menu", "toggle_transfer_continue");
        Assert.Equal(15, cruiser.fish_inventory["cod"].quantity);
        Assert.Empty(dinghy.fish_inventory);
        // A tender transfer leaves the dinghy unstored and returns to the boat menu.
        Assert.Null(cruiser.stored_boat);
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
    }

    [Fact]
    public void a_transfer_over_the_hold_or_a_refuel_past_the_fuel_left_is_refused()
    {
        var (cruiser, dinghy) = fleet.launch();
        // The dinghy carries 30 cod and an empty tank. After the menu is open, the cruiser is
        // filled with tuna to 20 below fish_capacity, so the 30 cod do not fit.
        dinghy.add_fish(cod, 30);
        dinghy.current_fuel_capacity = 0f;
        scene.tap("boat_controls", "toggle_notification");
        cruiser.add_fish(DataManager.instance.fish_dictionary["tuna"], cruiser.fish_capacity - 20);
        scene.tap("dinghy_menu", "toggle_set_all_max");
        scene.tap("dinghy_menu", "toggle_transfer_continue");
        // The refused transfer moves nothing either way, and the reason is the last message queued
        // on the info stripe.
        Assert.Equal(30, dinghy.fish_inventory["cod"].quantity);
        Assert.False(cruiser.fish_inventory.ContainsKey("cod"));
        Assert.Equal("Not enough storage on this boat. Reduce the amount of fish you would like to transfer.", ui_hud.instance.info_stripe.queue.Last().message);

        // With 1 fuel on the cruiser the refuel is refused: both tanks keep their values and the
        // reason is queued.
        cruiser.current_fuel_capacity = 1f;
        scene.tap("dinghy_menu", "toggle_refuel");
        Assert.Equal(0f, dinghy.current_fuel_capacity);
        Assert.Equal(1f, cruiser.current_fuel_capacity);
        Assert.Equal("There is not enough fuel on this boat to refuel your dinghy.", ui_hud.instance.info_stripe.queue.Last().message);
    }

    [Fact]
    public void a_collider_with_no_floating_object_entering_the_tender_sensor_leaves_the_tender_to_transfer()
    {
        // Same tender setup as the switch test above.
        var (cruiser, dinghy) = fleet.launch();
        dinghy.add_fish(cod, 15);
        ui_hud.instance.info_stripe.open_switch_boat(cruiser);
        scene.tap("info_stripe", "toggle_switch_boat");
        dinghy.transform.position += Vector3.left; // drifting closer, its pickup sensor enters too
        // settle lets the second sensor's enter event run before the notification is tapped. The
        // transfer still moving all 15 cod shows that the extra collider did not take away the
        // tender's transfer target.
        scene.settle();
        scene.tap("boat_controls", "toggle_notification");
        scene.tap("dinghy_menu", "toggle_set_all_max");
        scene.tap("dinghy_menu", "toggle_transfer_continue");
        Assert.Equal(15, cruiser.fish_inventory["cod"].quantity);
    }
}
