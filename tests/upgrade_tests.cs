/*
 * Tests play the dock upgrade screen through scene.tap, starting from boat_at_dock, which gives
 * the player a boat and a set amount of money. They buy and fit rigs, traps and extras and level
 * up the storage stat. Then they check the boat's fields, the gear gauge text, the money left, and
 * which menu is open when money runs short. One test reloads the game to show that the fitted boat
 * and the remaining cash are saved.
 */
using Xunit;

// J15: upgrading a boat at the dock.
public class upgrade_tests : game
{
    /// Buys the shop's skiff (10 gold) with the given money left over and opens the dock's upgrade screen.
    public static boat boat_at_dock(int gold, int cash, string screen = "go_to_upgrade")
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        // Ten gold more than asked is added because buying the skiff costs 10, leaving exactly
        // `gold`; cash is added only after the purchase.
        scene.tap("GameManager", "apply_gold_profit", (gold + 10).ToString());
        scene.tap("shop", "toggle_buy_gold");
        scene.tap("GameManager", "apply_cash_profit", cash.ToString());
        scene.tap("dock", screen);
        // Returns the boat now in use, i.e. the skiff just bought.
        return GameManager.instance.current_boat;
    }

    [Fact]
    public void gear_is_bought_and_fitted_a_stat_raised_and_the_boat_saved()
    {
        var b = boat_at_dock(0, 6000);
        scene.tap("upgrade", "load_gear_menu", "rigs");
        scene.tap("upgrade", "toggle_buy_cash");
        scene.tap("upgrade", "toggle_install");
        Assert.True(b.primary_rig_equipped);
        scene.tap("upgrade", "load_gear_menu", "traps");
        scene.tap("upgrade", "toggle_buy_cash");
        // One trap shows "3/4" on the gauge, as current gear value over capacity.
        Assert.Equal("3/4", screen<upgrade>().guage.guage_ratio.text);
        scene.tap("upgrade", "load_upgrade_menu");
        scene.tap("level_stat_tile", "toggle_level_up");
        Assert.Equal(1, b.gear_storage_level);
        Assert.Equal(5, b.gear_capacity);
        // The cash left is 6000 minus 4000 for the rig, 150 for the trap and 100 for the storage
        // level, which is 1750.
        Assert.Equal(6000 - 4000 - 150 - 100, GameManager.instance.cash);

        restart();
        // After a reload, the boat is read again from owned_boats, because the earlier reference
        // belongs to the scene before the restart.
        b = DataManager.instance.owned_boats[0];
        Assert.Equal(1750, GameManager.instance.cash);
        Assert.True(b.primary_rig_equipped);
        Assert.Equal("trap_basic", Assert.Single(b.gear_inventory).gear_id);
        Assert.Equal(1, b.total_level);
        Assert.Equal(3, b.current_gear_value);
        Assert.Equal(5, b.gear_capacity);
    }

    [Fact]
    public void gear_past_the_capacity_is_refused_unpaid_and_a_rig_cannot_change_with_traps_aboard()
    {
        var b = boat_at_dock(0, 6000);
        scene.tap("upgrade", "load_gear_menu", "rigs");
        scene.tap("upgrade", "toggle_buy_cash");
        scene.tap("upgrade", "toggle_install");
        scene.tap("upgrade", "load_gear_menu", "traps");
        // Only two traps fit; the third buy is refused without charge, so cash is 6000 - 4000 -
        // 300 = 1700.
        for (int i = 0; i < 3; i++) scene.tap("upgrade", "toggle_buy_cash");
        Assert.Equal(2, b.gear_inventory.Count);
        Assert.Equal(6000 - 4000 - 2 * 150, GameManager.instance.cash);
        Assert.Equal("4/4", screen<upgrade>().guage.guage_ratio.text);

        scene.tap("upgrade", "load_gear_menu", "rigs");
        scene.tap("upgrade", "toggle_uninstall");
        // The rig stays fitted while traps are aboard, and a message explains why.
        Assert.True(b.rigs[0].equipped);
        Assert.Contains(ui_hud.instance.info_stripe.queue, m => m.message == "You must sell your traps/gear before uninstalling this rig.");
    }

    [Fact]
    public void short_money_opens_the_gold_store_except_for_a_stat_paid_in_cash()
    {
        var b = boat_at_dock(0, 0);
        scene.tap("upgrade", "load_upgrade_menu");
        scene.tap("level_stat_tile", "toggle_level_up");
        // A stat level paid in cash with no cash does nothing and stays on the upgrade menu; after
        // the payment toggle, the same tap opens the gold store.
        Assert.Equal(0, b.gear_storage_level);
        Assert.Equal(menu_state.dock_upgrade_selection, ui_hud.instance.menu_state);
        scene.tap("upgrade_menu", "toggle_payment");
        scene.tap("level_stat_tile", "toggle_level_up");
        Assert.Equal((0, menu_state.purchase_gold), (b.gear_storage_level, ui_hud.instance.menu_state));

        scene.tap("upgrade", "load_gear_menu", "rigs");
        scene.tap("upgrade", "toggle_buy_cash");
        Assert.False(b.rigs[0].unlocked);
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        // Before opening the gold store, the menu remembers the dock upgrade menu as the state it
        // came from.
        Assert.Equal(menu_state.dock_upgrade_selection, ui_hud.instance.pre_purchase_menu_state);
    }

    [Fact]
    public void the_last_stat_step_costs_the_boats_gold_price_and_doubles_the_top_figure()
    {
        var b = boat_at_dock(50, 0);
        // Setting the level to 9 directly makes the next step the last one.
        b.gear_storage_level = 9;
        scene.tap("upgrade", "load_upgrade_menu");
        var tile = screen<level_stat_tile>();
        Assert.Equal("50", tile.gold_amount.text);
        scene.tap("level_stat_tile", "toggle_level_up");
        Assert.Equal(0, GameManager.instance.gold);
        Assert.Equal(10, b.gear_storage_level);
        // The last step spends all 50 gold, raises capacity to 24, shows MAX and disables the
        // level-up button.
        Assert.Equal(24, b.gear_capacity);
        Assert.Equal("MAX", tile.level.text);
        Assert.False(tile.button_level_up.interactable);
    }

    [Fact]
    public void the_viewer_hides_the_last_items_prop_on_an_item_without_one()
    {
        boat_at_dock(0, 0);
        var net = new UnityEngine.GameObject("net").AddComponent<prop>();
        // The prop has to be registered in both props and prop_dictionary so the viewer can find
        // it by the id "net".
        DataManager.instance.props.Add(net);
        DataManager.instance.prop_dictionary.Add("net", net);
        scene.tap("upgrade", "load_gear_menu", "traps");
        scene.tap("upgrade", "toggle_gear_right");
        scene.tap("upgrade", "toggle_gear_right");
        Assert.True(net.gameObject.activeSelf && GameManager.instance.prop_scene.activeSelf);
        scene.tap("upgrade", "toggle_gear_left");
        // Stepping back to an item with no prop hides both the net and the prop scene.
        Assert.False(net.gameObject.activeSelf || GameManager.instance.prop_scene.activeSelf);
    }

    [Fact]
    public void a_davit_holding_a_dinghy_cannot_be_fitted()
    {
        var b = boat_at_dock(15, 0);
        scene.tap("upgrade", "load_gear_menu", "extras");
        scene.tap("upgrade", "toggle_gear_right");
        scene.tap("upgrade", "toggle_buy_gold");
        Assert.True(b.extras[1].unlocked);
        // Filling stored_boat makes the davit count as holding a dinghy, so the install is
        // refused.
        b.stored_boat = UnityEngine.Object.Instantiate(DataManager.instance.boat_list[0]);
        scene.tap("upgrade", "toggle_install");
        Assert.False(b.extras[1].equipped);
        Assert.Contains(ui_hud.instance.info_stripe.queue, m => m.message.StartsWith("You must unload your dinghy"));
    }
}
