/*
 * Uses taps on the dock menu to check stepping along marina 0's berths, deploying, seating the
 * player, building a locked pier spot, the blue-chip quota reset and auto soak, and docking a boat
 * that sails into a berth. berth(i) reads marina_list[0].boat_points. buy_skiff gives cash and
 * buys the shop's first entry at the current berth. restart checks what was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J7: the berths, deploying, pier spots, the quota reset and docking back.
public class dock_tests : game
{
    static GameManager gm => GameManager.instance;
    static dock dock => ui_hud.instance.dock;
    /// <summary>
    /// Index 0 is the berth shown at start, and each move_left goes one index up.
    /// </summary>
    static boat_point berth(int i) { return DataManager.instance.marina_list[0].boat_points[i]; }

    static boat buy_skiff()
    {
        // 1000 cash is set first, and the shop's first entry is bought without paging.
        gm.cash = 1000;
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_buy_cash");
        return gm.current_boat;
    }

    [Fact]
    public void the_arrows_step_along_the_berths_and_stop_at_both_ends_of_the_row()
    {
        scene.tap("ui_hud", "switch_menu", "dock");
        var nav = dock.dock_navigation;
        // The arrow states asserted here are the navigation buttons expected at each berth index.
        // The last two taps must land back on berth 0.
        Assert.True(nav.button_left.activeSelf && !nav.button_right.activeSelf);
        scene.tap("dock_navigation", "move_left");
        Assert.Same(berth(1), gm.current_boat_point);
        Assert.True(nav.button_left.activeSelf && nav.button_right.activeSelf);
        scene.tap("dock_navigation", "move_left");
        Assert.Same(berth(2), gm.current_boat_point);
        Assert.True(nav.button_left.activeSelf && !nav.button_right.activeSelf);
        scene.tap("dock_navigation", "move_left");
        scene.tap("dock_navigation", "move_right");
        Assert.Same(berth(0), gm.current_boat_point);
    }

    [Fact]
    public void deploy_is_refused_without_fuel_and_otherwise_puts_the_boat_at_sea()
    {
        var b = buy_skiff();
        // With an empty tank deploy is refused: the menu stays on the dock, the boat stays in its
        // berth and a "Fix your boat" message is queued. refuel() then lets the same tap put it at
        // sea driving, with the berth emptied.
        b.current_fuel_capacity = 0;
        scene.tap("dock", "deploy");
        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        Assert.Same(b, berth(0).boat);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message.StartsWith("Fix your boat before deploying!"));
        b.refuel();
        scene.tap("dock", "deploy");
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        Assert.True(b.deployed && b.driving);
        Assert.Null(berth(0).boat);
    }

    [Fact]
    public void a_boat_with_a_crew_point_deploys_with_the_player_on_the_player_point()
    {
        var b = buy_skiff();
        // Two avatar_points are built at run time and parented to the boat. Only the first is
        // typed crew_A and the other keeps its default type; deploying must seat the player avatar
        // under that untyped point.
        var crew = new GameObject("crew_point").AddComponent<avatar_point>();
        var player = new GameObject("player_point").AddComponent<avatar_point>();
        crew.type = avatar_point_type.crew_A;
        crew.transform.SetParent(b.transform);
        player.transform.SetParent(b.transform);
        b.avatar_points = new[] { crew, player };
        scene.tap("dock", "deploy");
        Assert.Null(berth(0).boat);
        Assert.Same(player.transform, gm.player_avatar.transform.parent);
    }

    [Fact]
    public void a_pier_spot_is_built_for_cash_or_gold_and_kept()
    {
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock_navigation", "move_left");
        scene.tap("dock_navigation", "move_left");
        // Two left steps reach berth 2, which is locked and priced at 20 gold.
        Assert.Contains("pier_spot_price_gold: 20", scene.screen());
        // With no gold the build tap opens the gold store and leaves the spot locked. With 25 gold
        // it costs 20, leaving 5, and the berth then offers the shop.
        scene.tap("dock", "build_pier_spot_cash");
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        Assert.True(berth(2).locked);
        scene.tap("ui_hud", "switch_menu", "dock");
        gm.gold = 25;
        scene.tap("dock", "build_pier_spot_cash");
        Assert.Equal(5, gm.gold);
        Assert.True(dock.dock_boat_button_shop.activeSelf);
        restart();
        Assert.False(berth(2).locked);
        // After restart the spot stays built and the boat limit counts three berths.
        Assert.Equal(3, DataManager.instance.get_boat_limit());
    }

    [Fact]
    public void the_quota_reset_and_auto_soak_need_a_blue_chip()
    {
        var b = buy_skiff();
        // Quota 30 with no auto soaks left: the reset opens the blue-chip store and changes
        // nothing. With one left, the reset zeroes the quota and uses it up.
        b.current_fish_quota = 30;
        scene.tap("ui_hud", "switch_menu", "dock");
        Assert.True(dock.dock_boat_button_quota.activeSelf);
        scene.tap("dock", "toggle_reset_quota");
        Assert.Equal(menu_state.purchase_blue_chip, ui_hud.instance.menu_state);
        Assert.Equal(30, b.current_fish_quota);
        gm.auto_soaks_remaining = 1;
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock", "toggle_reset_quota");
        Assert.Equal(0, b.current_fish_quota);
        Assert.Equal(0, gm.auto_soaks_remaining);
        scene.tap("dock", "toggle_auto_soak");
        // Auto soak follows the same rule: at zero it opens the store, and with one left it opens
        // the auto_soak menu.
        Assert.Equal(menu_state.purchase_blue_chip, ui_hud.instance.menu_state);
        gm.auto_soaks_remaining = 1;
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock", "toggle_auto_soak");
        Assert.Equal(menu_state.auto_soak, ui_hud.instance.menu_state);
    }

    [Fact]
    public void a_boat_entering_a_berth_is_offered_docking_and_docks_with_its_hold_sent_to_the_sale()
    {
        // A pending exclusive claim for the trawler, then one page right to reach it in the shop.
        gm.claim_exclusive_boat = true;
        gm.claim_exclusive_boat_id = "trawler";
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_right");
        scene.tap("shop", "toggle_claim");
        var b = gm.current_boat;
        scene.tap("dock", "deploy");
        // Entering 12 in front of berth 0 and then leaving to (0, 20, 40) must clear
        // current_boat_point again.
        b.transform.position = berth(0).transform.position + new Vector3(0f, 0f, 12f);
        scene.settle();
        b.transform.position = new Vector3(0f, 20f, 40f);
        scene.settle();
        Assert.Null(gm.current_boat_point);
        // Half-broken hull and 7 cod, then entering berth 1.
        b.current_hull_health = 0.4f;
        b.fish_inventory["cod"] = new fish_data(DataManager.instance.fish_dictionary["cod"], 7);
        b.transform.position = berth(1).transform.position + new Vector3(0f, 0f, 12f);
        scene.settle();
        Assert.Same(berth(1), gm.current_boat_point);
        Assert.Contains("notification_text: Tap to dock boat.", scene.screen());
        scene.tap("boat_controls", "toggle_notification");
        // Docking opens the transfer menu with the boat undeployed in berth 1. The hold's value is
        // counted at 7 and the hull is back at 1.
        Assert.Equal(menu_state.transfer, ui_hud.instance.menu_state);
        Assert.Same(b, berth(1).boat);
        Assert.False(b.deployed);
        Assert.Equal(7, b.current_fish_value);
        Assert.Equal(1f, b.current_hull_health);
        restart();
        Assert.Equal("trawler", berth(1).boat.id);
    }
}
