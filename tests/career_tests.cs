/*
 * Level tests feed experience or gold through the exp manager and the info stripe, then check the
 * level, the leftover exp, the basic chests and the on-screen text. Career tests drive
 * CareerManager metrics and check achievement payouts, region discovery, the weekly reward cap and
 * the journal's grouping by day. Many tests call restart() to show that a value survives saving
 * and loading. Balances are checked only after read_notices() has run. The helpers deploy_skiff
 * and drive_through_the_region put the claimed skiff on the water and sail it through the north
 * region.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J17: levels and experience.
public class level_tests : game
{
    [Fact]
    public void experience_fills_the_bars_and_a_level_up_adds_a_basic_chest()
    {
        // From level 0, 150 exp ends at level 1 with 50 left, so the first level costs 100. The
        // bar at 0.2 and the "50/250" ratio show that level 1 needs 250.
        scene.tap("exp_manager", "add_exp", "150");
        Assert.Equal(1, GameManager.instance.level);
        Assert.Equal(50, GameManager.instance.exp);
        Assert.Equal(1, GameManager.instance.chest_basic_count);
        Assert.Equal(0.2f, exp_manager.instance.exp_bars[0].bar.fillAmount, 3);
        var screen = scene.screen();
        Assert.Contains("level_current: 01", screen);
        Assert.Contains("ratio: 50/250", screen);
        Assert.Contains("exp_total: +150 xp", screen);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message.StartsWith("You've earned a chest!"));
    }

    [Fact]
    public void a_members_gain_is_tripled_and_crosses_two_levels()
    {
        GameManager.instance.level = 1;
        GameManager.instance.membership_active = true;
        // Tripled, 300 becomes 900. From level 1, the first 250 reaches level 2, and ending at
        // level 3 with 150 left means level 2 took 500 (250 + 500 + 150 = 900). One chest is given
        // per level gained, so two here.
        scene.tap("exp_manager", "add_exp", "300");
        Assert.Equal(3, GameManager.instance.level);
        Assert.Equal(150, GameManager.instance.exp);
        Assert.Equal(2, GameManager.instance.chest_basic_count);
        Assert.Equal("Skipper", exp_manager.instance.exp_bars[0].title.text);
    }

    [Fact]
    public void levels_past_the_tables_reuse_their_last_entries()
    {
        GameManager.instance.level = 10;
        // Ending at level 11 with 1000 left means level 10 took 8000 of the 9000. The tier index
        // and the skiff's upgrade cash value show that lookups for levels past the tables still
        // resolve.
        scene.tap("exp_manager", "add_exp", "9000");
        Assert.Equal(11, GameManager.instance.level);
        Assert.Equal(1000, GameManager.instance.exp);
        Assert.Equal(2, exp_manager.instance.current_tier_index);
        var skiff = DataManager.instance.boat_list[0];
        skiff.total_level = 9;
        Assert.Equal(300, exp_manager.instance.get_upgrade_cash_value(skiff));
    }

    [Fact]
    public void buying_levels_costs_20_gold_each_and_gives_a_chest_each()
    {
        GameManager.instance.gold = 150;
        // The dialog for level 5 from level 0 covers 5 levels at 20 gold, 100 in all. So 150 gold
        // leaves 50, and five chests are added and kept after reload.
        scene.tap("info_stripe", "open_unlock_level_dialog", "5");
        scene.tap("info_stripe", "toggle_buy_level_up");
        Assert.Equal(5, GameManager.instance.level);
        Assert.Equal(50, GameManager.instance.gold);
        Assert.Equal(5, GameManager.instance.chest_basic_count);
        Assert.Contains("level: 05", scene.screen());
        restart();
        Assert.Equal(5, GameManager.instance.level);
        Assert.Equal(5, GameManager.instance.chest_basic_count);
    }

    [Fact]
    public void short_of_gold_a_level_is_not_bought_and_the_gold_store_opens()
    {
        // 99 gold is one short of the 100 needed, so level, gold and chests stay unchanged and the
        // gold store opens instead.
        GameManager.instance.gold = 99;
        scene.tap("info_stripe", "open_unlock_level_dialog", "5");
        scene.tap("info_stripe", "toggle_buy_level_up");
        Assert.Equal(0, GameManager.instance.level);
        Assert.Equal(99, GameManager.instance.gold);
        Assert.Equal(0, GameManager.instance.chest_basic_count);
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
    }
}

// J18: career, discoveries and the journal.
public class career_tests : game
{
    [Fact]
    public void an_achievement_reached_pays_its_rewards_and_shows_on_the_career_screen()
    {
        // Ten fish reach catch_10_fish, which pays 500 cash and 100 exp and counts one weekly
        // reward. The career screen then shows 10/10 and 1 of the 9 weekly rewards.
        CareerManager.instance.add("total_fish_count", 10);
        read_notices();
        Assert.Equal(500, GameManager.instance.cash);
        Assert.Equal(100, GameManager.instance.exp);
        Assert.Equal(1, CareerManager.instance.weekly_reward_count);
        scene.tap("main_menu", "toggle_career");
        var screen = scene.screen();
        Assert.Contains("progress: 10/10", screen);
        Assert.Contains("weekly_reward: 1/9", screen);
        restart();
        Assert.True(CareerManager.instance.achievement_dictionary["catch_10_fish"]);
        Assert.Equal(10, CareerManager.instance.metric_dictionary["total_fish_count"].value);
    }

    [Fact]
    public void an_achievement_is_paid_only_once()
    {
        CareerManager.instance.overwrite("money_made", 1000);
        // The second overwrite raises the metric further, but the achievement is already reached,
        // so only one payout of 1000 cash and 1 gold lands. After restart, more money_made queues
        // no achievement notice, which shows the reached flag was saved.
        CareerManager.instance.overwrite("money_made", 2000);
        read_notices();
        Assert.Equal(1000, GameManager.instance.cash);
        Assert.Equal(1, GameManager.instance.gold);
        restart();
        CareerManager.instance.add("money_made", 500);
        Assert.DoesNotContain(ui_hud.instance.info_stripe.queue, p => p.metadata_achievement != null);
        read_notices();
        Assert.Equal(1, GameManager.instance.gold);
    }

    static pin north_banks => CareerManager.instance.discovery_dictionary["region_north"];

    // The claimed skiff deployed at the marina, 500 m from the region.
    static boat deploy_skiff()
    {
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("dock", "go_to_shop");
        scene.tap("shop", "toggle_claim");
        scene.tap("dock", "deploy");
        return GameManager.instance.current_boat;
    }

    // Driven north from just south of the region, through it.
    static void drive_through_the_region(boat boat)
    {
        // The run starts at z = -580 and holds full throttle for 4 s. The throttle is then cut and
        // the scene settled so the discovery is processed before the checks.
        fleet.sail_to(boat, new Vector3(0f, 20f, -580f));
        scene.tap("boat_controls", "force_throttle", "1");
        EngineHost.run_seconds(4f);
        scene.tap("boat_controls", "force_throttle", "0");
        scene.settle();
    }

    [Fact]
    public void driving_into_a_region_discovers_it_once()
    {
        var boat = deploy_skiff();
        drive_through_the_region(boat);
        Assert.True(north_banks.discovered);
        Assert.Equal(1, CareerManager.instance.metric_dictionary["total_region_count"].value);
        // The discovery lifts the player from level 0 to level 1 and shows the region's title.
        Assert.Equal(1, GameManager.instance.level);
        Assert.Contains("title_text: North Banks", scene.screen());
        // A second pass through the same region leaves the region count at 1.
        drive_through_the_region(boat);
        Assert.Equal(1, CareerManager.instance.metric_dictionary["total_region_count"].value);
        restart();
        Assert.True(north_banks.discovered);
    }

    [Fact]
    public void opening_and_closing_the_map_away_from_a_region_discovers_nothing()
    {
        deploy_skiff();
        // The skiff is still at the marina, away from the region, so only the map's opening and
        // closing happen here.
        scene.tap("top_bar", "toggle_map");
        scene.tap("ui_hud", "back");
        Assert.False(north_banks.discovered);
        Assert.DoesNotContain("title_text: North Banks", scene.screen());
    }

    [Fact]
    public void every_third_weekly_reward_gives_a_chest_up_to_nine()
    {
        // Ten calls stop at the cap of 9. A chest comes at the 3rd, 6th and 9th, giving 3, and the
        // capped count survives a reload.
        for (int i = 0; i < 10; i++) scene.tap("CareerManager", "add_weekly_reward");
        Assert.Equal(9, CareerManager.instance.weekly_reward_count);
        Assert.Equal(3, GameManager.instance.chest_basic_count);
        restart();
        Assert.Equal(9, CareerManager.instance.weekly_reward_count);
    }

    [Fact]
    public void the_journal_lists_the_logs_by_day_newest_first()
    {
        scene.tap("CareerManager", "add_log", "Sold 10 lbs of cod.");
        // Backdating the first log to yesterday puts it in its own day group, older than the two
        // logs added after it.
        CareerManager.instance.journal_list[0].date = DateTime.Now.Date.AddDays(-1);
        scene.tap("CareerManager", "add_log", "You purchased the Skiff.");
        scene.tap("CareerManager", "add_log", "Sold 5 lbs of tuna.");
        restart();
        scene.tap("main_menu", "toggle_journal");
        var logs = scene.screen().Where(l => l.StartsWith("log:")).ToList();
        // Each day becomes one log line, with its entries joined by " /  / ". Today's group comes
        // first.
        Assert.Equal(new[] { "log: You purchased the Skiff. /  / Sold 5 lbs of tuna. /  / ", "log: Sold 10 lbs of cod. /  / " }, logs);
        var tiles = screen<journal>().journal_tiles.Select(t => t.rt).ToList();
        // The first tile's bottom edge (its centre y minus half its height) must equal the second
        // tile's top edge, so the day tiles stack with no gap or overlap.
        Assert.Equal(tiles[0].anchoredPosition.y - tiles[0].sizeDelta.y / 2, tiles[1].anchoredPosition.y + tiles[1].sizeDelta.y / 2);
        Assert.Contains("date: " + DateTime.Now.Month + "/" + DateTime.Now.Day, scene.screen());
    }
}
