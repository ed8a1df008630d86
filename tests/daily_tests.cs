/*
 * Daily tests set the login, chest and reset timestamps in the past, then call
 * update_daily_counters or reset_metrics. They check the member bonus, the timed basic chest, the
 * weekly and daily resets, fish stock and prices, the gold check at start, the offline warning and
 * the chest countdown. Dispose clears StoreStandIn before the base teardown, so the membership
 * marked paid in one test is not seen by the next.
 */
using System;
using System.Linq;
using Xunit;

// J24: the daily counters, the day's reset, the gold check and the time-cheat detector.
public class daily_tests : game, IDisposable
{
    static GameManager gm => GameManager.instance;

    public new void Dispose() { StoreStandIn.clear(); base.Dispose(); }

    [Fact]
    public void the_daily_counters_pay_the_member_bonus_a_timed_chest_and_reset_the_week_and_the_day()
    {
        StoreStandIn.mark_paid("membership");
        scene.tap("MobileServicesManager", "purchase", "membership");
        // A login 30 hours ago, with the chest and reset times an hour past, makes every daily
        // counter due in one call.
        gm.last_logged_in_timestamp = DateTime.Now.AddHours(-30);
        gm.basic_chest_time_stamp = gm.metric_reset_timestamp = DateTime.Now.AddHours(-1);
        gm.ad_count = 3;
        CareerManager.instance.weekly_reward_count = 2;
        scene.tap("GameManager", "update_daily_counters");
        // Membership pays 15 gold and one auto-soak. The due chest is given, its next time is set
        // 8 hours ahead, and the metric reset 7 hours ahead.
        Assert.Equal((15, 1), (gm.gold, gm.auto_soaks_remaining));
        Assert.Equal(1, gm.chest_basic_count);
        Assert.InRange((gm.basic_chest_time_stamp - DateTime.Now).TotalHours, 7.9, 8);
        Assert.InRange((gm.metric_reset_timestamp - DateTime.Now).TotalHours, 6.9, 7);
        Assert.Equal(0, gm.ad_count);
        Assert.Equal(0, CareerManager.instance.weekly_reward_count);
        // A second call right after finds nothing due, so gold, soaks and chests stay the same.
        scene.tap("GameManager", "update_daily_counters");
        Assert.Equal((15, 1, 1), (gm.gold, gm.auto_soaks_remaining, gm.chest_basic_count));
    }

    [Fact]
    public void without_a_paid_membership_the_days_pay_no_bonus()
    {
        // Even 72 hours away pays nothing without a membership.
        gm.last_logged_in_timestamp = DateTime.Now.AddHours(-72);
        scene.tap("top_bar", "toggle_home");
        scene.tap("GameManager", "update_daily_counters");
        Assert.Equal((0, 0), (gm.gold, gm.auto_soaks_remaining));
    }

    [Fact]
    public void the_days_reset_restores_fish_stock_and_draws_new_prices()
    {
        var zones = ZoneManager.instance.fish_zones.Values.SelectMany(z => z).ToList();
        Assert.NotEmpty(zones);
        scene.tap("ZoneManager", "deplete_population");
        var marina = DataManager.instance.marina_list[0];
        // The prices are copied before the reset so the comparison is made against the old values.
        var prices = marina.market_prices.ToDictionary(p => p.Key, p => p.Value);
        scene.tap("GameManager", "reset_metrics");
        Assert.All(zones, z => Assert.True(z.current_amount > 0));
        Assert.NotEqual(prices, marina.market_prices);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message == "Daily quotas and fish stock have been restored.");
    }

    [Fact]
    public void gold_over_50000_is_reset_when_the_game_starts()
    {
        gm.gold = 50000;
        SaveManager.instance.save_user_data();
        restart();
        // Exactly 50000 gold is kept, but 50001 is zeroed at start with an invalid-purchases
        // notice.
        Assert.Equal(50000, gm.gold);
        gm.gold = 50001;
        SaveManager.instance.save_user_data();
        restart();
        Assert.Equal(0, gm.gold);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message.StartsWith("System Error: Invalid purchases"));
    }

    [Fact]
    public void an_unreachable_time_server_warns_once_on_the_home_menu()
    {
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("top_bar", "toggle_home");
        // The warning is queued exactly once, and no timed chest is given while the time cannot be
        // checked.
        Assert.Single(ui_hud.instance.info_stripe.queue, p => p.message.Contains("requires an internet connection to reset timers"));
        Assert.Equal(0, gm.chest_basic_count);
    }

    [Fact]
    public void the_chest_panel_counts_down_to_the_timed_chest()
    {
        gm.basic_chest_time_stamp = DateTime.Now.AddHours(26).AddMinutes(5).AddSeconds(30);
        scene.tap("purchase", "toggle_chests");
        // 26 h 5 m 30 s ahead is shown as hours, minutes and seconds without rolling over into
        // days. The seconds depend on elapsed time, so only digits are matched there.
        Assert.Matches(@"^26h 5m \d+s$", ui_hud.instance.purchase.basic_chest_timer_text.text);
        gm.basic_chest_time_stamp = DateTime.Now;
        scene.settle();
        // Once the time is reached, the panel tells the player to check the home menu instead of
        // counting down.
        Assert.Equal("Tap Home Menu to check!", ui_hud.instance.purchase.basic_chest_timer_text.text);
    }
}
