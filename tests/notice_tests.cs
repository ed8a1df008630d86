/*
 * Drives the info stripe through the same taps a player makes and checks what it shows, what each
 * dialog opens and what gold it pays. Notices wait in a queue, and each toggle_stripe tap closes
 * the one on screen and brings up the next. The remaining tests reach the dialogs: the rating
 * dialog through purchase, the time machine and refuel through the boat radio, fish dumping
 * through the inventory, and the drone through boat_controls. Gold is read before and after each
 * reward to show when it lands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// J28: the info stripe's notices and the dialogs it opens.
public class notice_tests : game
{
    /// <summary>
    /// These are properties rather than fields, so each use reads whichever instance is current,
    /// including after restart().
    /// </summary>
    static GameManager gm => GameManager.instance;
    static info_stripe stripe => ui_hud.instance.info_stripe;

    /// <summary>
    /// Each call builds a fresh event with one listener, so a notice's reward is applied once per
    /// notice and never shared.
    /// </summary>
    static UnityEvent pay(int gold)
    {
        var e = new UnityEvent();
        e.AddListener(() => GameManager.instance.apply_gold_profit(gold));
        return e;
    }

    [Fact]
    public void notices_are_shown_in_order_and_pay_their_reward()
    {
        // A notice queued at startup is on screen before the test sends any of its own.
        Assert.Contains("text_message: You received $0 for upgrading to the new version of iCrabbing.", scene.screen());
        scene.tap("info_stripe", "toggle_stripe");
        stripe.send_message(ui_hud.instance.icon_gold, "Five gold for you", pay(5));
        stripe.send_message(ui_hud.instance.flags[0].texture, "A new flag");
        stripe.send_message(CareerManager.instance.achievement_list[0]);
        // The three new notices wait behind a System Error notice that was already queued, and
        // none of their rewards has been paid yet.
        Assert.Contains(scene.screen(), l => l.StartsWith("text_message: System Error"));
        Assert.Equal(0, gm.gold);
        scene.tap("info_stripe", "toggle_stripe");
        // Without the last argument, the reward is applied as the notice comes up: the picture
        // notice appears and gold goes from 0 to 5. A picture notice also hides the text panel.
        Assert.Contains("picture_message: Five gold for you", scene.screen());
        Assert.False(stripe.text.activeSelf);
        Assert.Equal(5, gm.gold);
        scene.tap("info_stripe", "toggle_stripe");
        Assert.Contains("flag_message: A new flag", scene.screen());
        scene.tap("info_stripe", "toggle_stripe");
        Assert.Contains("achievement_title: " + CareerManager.instance.achievement_list[0].title, scene.screen());
        scene.tap("info_stripe", "toggle_stripe");
        // Closing the last queued notice deactivates the stripe itself.
        Assert.False(stripe.gameObject.activeSelf);

        // Passing true holds the reward back until the notice is closed. settle() alone leaves
        // gold at 5, and the closing tap makes it 5 + 7 = 12.
        stripe.send_message(ui_hud.instance.icon_gold, "Paid on finishing", pay(7), true);
        scene.settle();
        Assert.Equal(5, gm.gold);
        scene.tap("info_stripe", "toggle_stripe");
        Assert.Equal(12, gm.gold);
    }

    [Fact]
    public void a_high_rating_opens_the_store_and_a_low_one_the_support_page_each_paying_five_gold()
    {
        read_notices();
        scene.tap("purchase", "toggle_center_tile");
        // Choosing five stars turns star 5 white.
        scene.tap("info_stripe", "toggle_star", "5");
        Assert.Equal(Color.white, stripe.rate_star_5.color);
        // A five-star rating opens the store page, sets reward_rating_claimed and pays 5 gold.
        scene.tap("info_stripe", "toggle_send_rating");
        Assert.Equal("https://store.example/rate", Application.opened_urls.Last());
        Assert.True(gm.reward_rating_claimed);
        Assert.Equal(5, gm.gold);

        scene.tap("info_stripe", "toggle_stripe");
        stripe.open_rating_dialog();
        // Two stars take the low-rating path. Sending opens the message panel instead of a page.
        scene.tap("info_stripe", "toggle_star", "2");
        scene.tap("info_stripe", "toggle_send_rating");
        Assert.True(stripe.message.activeSelf);
        scene.tap("info_stripe", "toggle_send_message");
        Assert.Equal("https://support.example/contact", Application.opened_urls.Last());
        // The support path pays another 5 (5 → 10), even though reward_rating_claimed was already
        // set by the first rating.
        Assert.Equal(10, gm.gold);
    }

    [Fact]
    public void the_time_machine_takes_the_boats_blue_chips_or_opens_the_chip_store()
    {
        fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        // One blue chip is given so that the time machine has exactly one use to spend.
        scene.tap("GameManager", "apply_blue_chip_profit", "1");
        scene.tap("boat_controls", "toggle_radio");
        Assert.Contains("radio_menu_timemachine_blue_chip_value: 1", scene.screen());
        // With a chip in hand, the time machine soaks the deployed boat's traps, leaves no auto
        // soaks remaining and queues the 3x yield notice.
        scene.tap("info_stripe", "toggle_time_machine");
        Assert.Equal(0, gm.auto_soaks_remaining);
        Assert.Equal("All traps from this boat have been super soaked! Enjoy a 3x yield bonus!", stripe.queue.Last().message);
        scene.tap("boat_controls", "toggle_radio");
        // With no chips left, the same tap opens the blue chip store instead.
        scene.tap("info_stripe", "toggle_time_machine");
        Assert.Equal(menu_state.purchase_blue_chip, ui_hud.instance.menu_state);
        restart();
        // The spent auto soaks stay at 0 after a restart.
        Assert.Equal(0, gm.auto_soaks_remaining);
    }

    [Fact]
    public void dumped_fish_leave_the_hold_and_a_save_keeps_it()
    {
        var b = fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        b.add_fish(DataManager.instance.fish_dictionary["cod"], 20);
        b.add_fish(DataManager.instance.fish_dictionary["rock_crab"], 10);
        // The inventory is reloaded because the fish were added straight to the boat, not through
        // a catch.
        ui_hud.instance.boat_controls.load_inventory();
        scene.tap("boat_controls", "toggle_inventory");
        scene.tap("tile_fish_entry", "dump_fish");
        Assert.Contains(scene.screen(), l => l.StartsWith("fish_dump_dialog: Dump 20 lbs of "));
        scene.tap("info_stripe", "toggle_dump_fish");
        Assert.Equal(new[] { "rock_crab" }, b.fish_inventory.Keys);
        // Only the 10 lbs of crab remain, so current_fish_value counts the pounds left in the
        // hold.
        Assert.Equal(10, b.current_fish_value);
        scene.tap("info_stripe", "toggle_save");
        restart();
        Assert.Equal(new[] { "rock_crab" }, DataManager.instance.owned_boats.Single().fish_inventory.Keys);
    }

    [Fact]
    public void the_drone_costs_a_hundred_gold_and_flies_on_the_sticks()
    {
        fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        scene.tap("boat_controls", "toggle_drone");
        // Without 100 gold, the purchase opens the gold store and leaves the drone locked.
        scene.tap("info_stripe", "toggle_buy_drone");
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        Assert.False(gm.drone_unlocked);
        scene.tap("ui_hud", "back");
        scene.tap("GameManager", "apply_gold_profit", "100");
        int gold = gm.gold;
        scene.tap("boat_controls", "toggle_drone");
        scene.tap("info_stripe", "toggle_buy_drone");
        // With enough gold, the drone costs exactly 100.
        Assert.Equal(gold - 100, gm.gold);

        scene.tap("boat_controls", "toggle_drone");
        Assert.Equal(menu_state.drone, ui_hud.instance.menu_state);
        var drone = gm.drone_controller.transform;
        // The drone starts at height 35.
        Assert.Equal(35f, drone.position.y, 3);
        Vector3 start = drone.position;
        scene.tap("drone_controls", "set_left_stick", "0,1");
        // A single left-stick tap forward moves the drone more than one unit along z.
        Assert.True(drone.position.z > start.z + 1f);
        scene.tap("drone_controls", "set_right_stick", "0,1");
        EngineHost.run_seconds(10f);
        // Ten simulated seconds of full right stick bring the drone from height 35 to 65.
        Assert.Equal(65f, drone.position.y, 3);
        restart();
        Assert.True(gm.drone_unlocked);
    }

    [Fact]
    public void back_from_the_chip_store_a_refused_refuel_or_time_machine_opens_returns_to_the_boat()
    {
        fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        // Both dialogs run the same checks. With no blue chips, each one opens the chip store, and
        // back returns to the boat menu rather than to the radio.
        foreach (var dialog in new[] { "toggle_refuel", "toggle_time_machine" })
        {
            scene.tap("boat_controls", "toggle_radio");
            scene.tap("info_stripe", dialog);
            Assert.Equal(menu_state.purchase_blue_chip, ui_hud.instance.menu_state);
            scene.tap("ui_hud", "back");
            Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        }
    }
}
