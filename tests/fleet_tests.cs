/*
 * Checks buying, claiming and selling boats and their maintenance by tapping the shop, dock and
 * maintenance menus and reading GameManager's cash and gold. claim_trawler arms an exclusive claim
 * and takes the trawler from the shop's second page. told looks for any queued info-stripe message
 * starting with a text. restart and the save folder check what persists.
 */
using System.IO;
using System.Linq;
using Xunit;

// J4, J5 and J6: buying, claiming and selling boats, and their maintenance.
public class fleet_tests : game
{
    static GameManager gm => GameManager.instance;
    static shop shop => ui_hud.instance.shop;

    static bool told(string text) { return ui_hud.instance.info_stripe.queue.Any(p => p.message.StartsWith(text)); }

    /// <summary>
    /// The claim flag and id are set before opening the shop, and one toggle_right reaches the
    /// trawler's page.
    /// </summary>
    static void claim_trawler()
    {
        gm.claim_exclusive_boat = true;
        gm.claim_exclusive_boat_id = "trawler";
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_right");
        scene.tap("shop", "toggle_claim");
    }

    [Fact]
    public void a_boat_bought_for_cash_is_owned_at_the_berth_and_saved()
    {
        // The first entry costs 1000 cash, so 5000 leaves 4000, and the boat sits at the current
        // berth.
        gm.cash = 5000;
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_buy_cash");
        Assert.Equal(4000, gm.cash);
        Assert.Equal("skiff", Assert.Single(DataManager.instance.owned_boats).id);
        Assert.Same(gm.current_boat, gm.current_boat_point.boat);
        restart();
        Assert.Equal("skiff", DataManager.instance.marina_list[0].boat_points[0].boat.id);
    }

    [Fact]
    public void a_chest_only_boat_is_claimed_only_when_a_claim_is_held()
    {
        // Without a held claim the trawler's page shows the chest button and hides claim.
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_right");
        Assert.True(shop.button_buy_chest.activeSelf);
        Assert.False(shop.button_claim.activeSelf);
        Assert.Contains("boat_title: Trawler", scene.screen());
        scene.tap("shop", "toggle_left");
        claim_trawler();
        Assert.Equal("trawler", Assert.Single(DataManager.instance.owned_boats).id);
        // Claiming clears the flag and costs no cash.
        Assert.False(gm.claim_exclusive_boat);
        Assert.Equal(0, gm.cash);
    }

    [Fact]
    public void short_of_cash_gold_pays_short_of_both_the_gold_store_opens_and_a_full_pier_refuses()
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        // With no cash and no gold the buy opens the gold store, says "Insufficient funds." and
        // adds no boat.
        scene.tap("shop", "toggle_buy_cash");
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        Assert.True(told("Insufficient funds."));
        Assert.Empty(DataManager.instance.owned_boats);

        // With 10 gold and no cash the buy is paid in gold, leaving 0.
        gm.gold = 10;
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_buy_cash");
        Assert.Equal(0, gm.gold);
        Assert.Single(DataManager.instance.owned_boats);

        // A second boat is bought for cash at berth 1, 5000 to 4000. A further buy is refused with
        // the maximum-boats message, leaving two boats and cash unchanged.
        gm.cash = 5000;
        scene.tap("dock_navigation", "move_left");
        scene.tap("dock", "go_to_shop");
        scene.tap("shop", "toggle_buy_cash");
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_buy_cash");
        Assert.Equal(2, DataManager.instance.owned_boats.Count);
        Assert.Equal(4000, gm.cash);
        Assert.True(told("You have reached the maximum amount of boats"));
    }

    [Fact]
    public void a_sold_boat_pays_seventy_percent_and_its_files_are_deleted()
    {
        claim_trawler();
        // Sale price is the ceiling of 70% of get_sale_value. For example, a value of 999 gives
        // 699.3, which rounds up to 700.
        int price = (int)System.Math.Ceiling(gm.current_boat.get_sale_value() * 0.7f);
        scene.tap("dock", "go_to_maintenance");
        scene.tap("maintenance", "toggle_sell_boat");
        Assert.Contains("sell_dialog: Sell your boat for $" + price + "?", scene.screen());
        // Answering no keeps the boat. Yes pays the price, empties the berth and deletes
        // boat_0.txt from the save folder, and the sale survives a restart.
        scene.tap("info_stripe", "toggle_sell_no");
        Assert.Single(DataManager.instance.owned_boats);
        scene.tap("dock", "go_to_maintenance");
        scene.tap("maintenance", "toggle_sell_boat");
        scene.tap("info_stripe", "toggle_sell_yes");
        Assert.Equal(price, gm.cash);
        Assert.Empty(DataManager.instance.owned_boats);
        Assert.Null(gm.current_boat_point.boat);
        Assert.False(File.Exists(Path.Combine(save, "boat_0.txt")));
        restart();
        Assert.Empty(DataManager.instance.owned_boats);
    }

    [Fact]
    public void refuel_and_repair_fill_the_boat_at_half_price_under_insurance()
    {
        claim_trawler();
        // Refuelling from empty is expected to cost 90, and repairing a half hull 5000 more. Both
        // fill to full.
        gm.current_boat.current_fuel_capacity = 0;
        gm.current_boat.current_hull_health = 0.5f;
        gm.cash = 10000;
        scene.tap("dock", "go_to_maintenance");
        scene.tap("maintenance", "toggle_refuel");
        Assert.Equal(10000 - 90, gm.cash);
        scene.tap("maintenance", "toggle_repair");
        Assert.Equal(10000 - 90 - 5000, gm.cash);
        Assert.Equal(gm.current_boat.fuel_capacity, gm.current_boat.current_fuel_capacity);
        Assert.Equal(1f, gm.current_boat.current_hull_health);
    }

    [Fact]
    public void short_of_cash_a_repair_is_paid_in_gold_and_short_of_both_nothing_changes()
    {
        // The skiff is bought with all 10 gold. Repairing with neither cash nor gold leaves the
        // hull at 0.5, and with 3 gold the repair is paid in gold, leaving 0.
        gm.gold = 10;
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_buy_gold");
        gm.current_boat.current_hull_health = 0.5f;
        scene.tap("dock", "go_to_maintenance");
        scene.tap("maintenance", "toggle_repair");
        Assert.Equal(0.5f, gm.current_boat.current_hull_health);
        gm.gold = 3;
        scene.tap("maintenance", "toggle_repair");
        Assert.Equal(0, gm.gold);
        Assert.Equal(1f, gm.current_boat.current_hull_health);
    }

    [Fact]
    public void worn_gear_shows_its_repair_buttons_and_is_repaired_as_priced()
    {
        // upgrade_tests.boat_at_dock gives a boat with 1000 cash. Two trap purchases are expected
        // to cost 300 together, and both gear items are then worn to half health.
        var b = upgrade_tests.boat_at_dock(0, 1000);
        scene.tap("upgrade", "load_gear_menu", "traps");
        for (int i = 0; i < 2; i++) scene.tap("upgrade", "toggle_buy_cash");
        b.gear_inventory.ForEach(g => g.health = 0.5f);
        // Every item is at the same health, so the first item's repair cost serves as the price of
        // each.
        int price = b.gear_inventory[0].calculate_repair_cost();
        scene.tap("upgrade", "load_inventory");
        Assert.True(screen<inventory_tile>().button_repair.gameObject.activeSelf);
        scene.tap("inventory_tile", "toggle_repair");
        // One tile repair costs one price. Maintenance's repair-gear then repairs the other item,
        // so the total is two prices and all gear ends at 1.
        Assert.Equal(1000 - 300 - price, gm.cash);
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock", "go_to_maintenance");
        Assert.True(screen<maintenance>().button_repair_gear.gameObject.activeSelf);
        scene.tap("maintenance", "toggle_repair_gear");
        Assert.Equal(1000 - 300 - 2 * price, gm.cash);
        Assert.All(b.gear_inventory, g => Assert.Equal(1f, g.health));
    }
}
