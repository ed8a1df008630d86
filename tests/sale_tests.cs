/*
 * Covers selling the catch at a marina. dock_with_catch buys a boat, puts 40 lbs of cod and 30 lbs
 * of crab in its hold and opens the transfer screen. Each test then selects all or none of the
 * catch and continues through the results. Expected pay is computed from the marina's own market
 * prices, so the assertions hold whatever those prices are.
 */
using System.Linq;
using Xunit;

// J11: selling the catch at a marina.
public class sale_tests : game
{
    static metadata cod => DataManager.instance.fish_dictionary["cod"];
    static metadata crab => DataManager.instance.fish_dictionary["rock_crab"];
    /// <summary>
    /// money_made is the career's running total of sale income.
    /// </summary>
    static float money_made => CareerManager.instance.metric_dictionary["money_made"].value;
    // What the marina pays for the catch dock_with_catch puts in the hold.
    static float catch_price => 40 * GameManager.instance.current_marina.get_market_price("cod") + 30 * GameManager.instance.current_marina.get_market_price("rock_crab");

    // A boat bought at the berth, with catch in the hold, and the transfer screen opened as docking opens it.
    public static boat dock_with_catch()
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("GameManager", "apply_gold_profit", "100");
        scene.tap("shop", "toggle_buy_gold");
        var b = GameManager.instance.current_boat;
        b.add_fish(cod, 40);
        b.add_fish(crab, 30);
        scene.tap("ui_hud", "switch_menu", "transfer");
        return b;
    }

    [Fact]
    public void selling_the_whole_catch_pays_fills_contracts_gives_exp_and_saves()
    {
        var c = new contract { marina = GameManager.instance.current_marina };
        c.add_order(new order { metadata = cod, total_quantity = 100 });
        CareerManager.instance.add_contract(c);
        var b = dock_with_catch();
        // The transfer screen opens with nothing selected.
        Assert.Contains("quantity: 0/40 lbs", scene.screen());
        float paid = catch_price;

        scene.tap("transfer", "toggle_set_max");
        scene.tap("transfer", "toggle_continue");
        Assert.Equal(menu_state.results, ui_hud.instance.menu_state);
        Assert.Contains("total: $" + paid.ToString("0.00"), scene.screen());
        scene.tap("results", "toggle_continue");

        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        Assert.Equal(paid, GameManager.instance.cash, 3);
        Assert.Equal(paid, money_made, 3);
        Assert.Empty(b.fish_inventory);
        Assert.Equal(0, b.current_fish_value);
        // The contract's 100 lb cod order is filled by the 40 lbs sold.
        Assert.Equal(40, c.order_dictionary["cod"].current_quantity);
        Assert.True(GameManager.instance.exp >= 70); // 70 lbs at an exp rate of 1; the bar's float steps can add a point
        // The journal line lists the crab before the cod.
        Assert.Contains("Sold 30 lbs of Rock Crab, 40 lbs of Atlantic Cod", CareerManager.instance.journal_list[0].logs.Last());
        restart();
        Assert.Equal(paid, GameManager.instance.cash, 3);
        Assert.Equal(0, DataManager.instance.owned_boats.Single().current_fish_value);
    }

    [Fact]
    public void a_crew_below_the_top_level_takes_its_cut()
    {
        var b = dock_with_catch();
        b.crew_enabled = true;
        // Level 9 is below the top crew level, so the crew takes 10%; 170 would pay 153.
        b.crew_level = 9;
        float paid = catch_price;
        scene.tap("transfer", "toggle_set_max");
        scene.tap("transfer", "toggle_continue");
        Assert.Contains("crew_cut_label: Crew Cut (10%)", scene.screen());
        Assert.Equal(paid * 0.9f, GameManager.instance.cash, 2);
    }

    [Fact]
    public void a_sale_with_nothing_selected_sells_nothing_and_returns_to_the_dock()
    {
        var b = dock_with_catch();
        scene.tap("transfer", "toggle_set_max");
        // Selecting zero after max shows that zero clears the earlier selection.
        scene.tap("transfer", "toggle_set_zero");
        scene.tap("transfer", "toggle_continue");
        // An empty sale skips the results screen and returns straight to the dock, leaving all 70
        // lbs in the hold.
        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        Assert.Equal(0, GameManager.instance.cash);
        Assert.Equal(0, money_made);
        Assert.Equal(70, b.current_fish_value);
        Assert.Equal(2, b.fish_inventory.Count);
    }

    [Fact]
    public void dumping_a_crab_entry_dumps_the_crabs()
    {
        var b = dock_with_catch();
        ui_hud.instance.boat_controls.load_inventory();
        // The entry is found by its title, which matches the crab's display name.
        var entry = ui_hud.instance.boat_controls.fish_entry_tiles.Single(t => t.title.text == crab.name);
        entry.dump_fish();
        Assert.Contains(scene.screen(), l => l.Contains("Dump 30 lbs of Rock Crab"));
        scene.tap("info_stripe", "toggle_dump_fish");
        Assert.False(b.fish_inventory.ContainsKey("rock_crab"));
        // Only the 40 lbs of cod remain.
        Assert.Equal(40, b.current_fish_value);
    }
}
