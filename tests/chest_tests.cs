/*
 * Chests are bought on the purchase screen, given by counters or picked up at sea, then opened in
 * the loot scene through open_chest. That helper opens one chest, reads the reward notices and
 * moves the queue on. Tests check the gold spent, the cash and gold prizes allowed per chest type,
 * the return to the chest store once the queue is empty, the saved results, and that a pickup at
 * sea becomes a basic chest. Random prizes are tested with bounded loops that repeat the draw
 * until the wanted prize appears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J22: opening chests bought with gold, earned or picked up at sea.
public class chest_tests : game
{
    static GameManager gm => GameManager.instance;

    static void open_chest()
    {
        scene.tap("loot_scene", "toggle_open_chest");
        read_notices();
        scene.tap("loot_scene", "toggle_queue_next");
    }

    [Fact]
    public void a_basic_chest_bought_for_10_gold_pays_cash_and_gold_and_is_saved()
    {
        read_notices();
        // Paying the 10-gold price from 12 leaves 2, so any later rise in gold must come from the
        // chest itself.
        gm.gold = 12;
        scene.tap("purchase", "toggle_chests");
        scene.tap("purchase", "toggle_basic_chest");
        Assert.Equal(menu_state.loot, ui_hud.instance.menu_state);
        Assert.Equal(2, gm.gold);
        open_chest();
        Assert.Contains(gm.cash, new[] { 500f, 1000f, 2500f });
        // At least one of two things must change: gold rises above 2, or one auto-soak is given.
        Assert.True(gm.gold > 2 || gm.auto_soaks_remaining == 1);
        Assert.Equal(menu_state.purchase_chest, ui_hud.instance.menu_state);
        Assert.False(gm.loot_scene.gameObject.activeSelf);
        float cash = gm.cash;
        restart();
        Assert.Equal(cash, gm.cash);
        Assert.Equal(0, gm.chest_basic_count);
    }

    [Fact]
    public void short_of_gold_a_chest_opens_the_gold_store_and_100_gold_opens_an_elite_chest()
    {
        gm.gold = 99;
        scene.tap("purchase", "toggle_chests");
        // 99 gold is one short of the elite price of 100. The store opens, nothing is taken, and
        // an insufficient-funds notice is queued.
        scene.tap("purchase", "toggle_elite_chest");
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        Assert.Equal(99, gm.gold);
        Assert.Equal(0, gm.chest_elite_count);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message.StartsWith("Insufficient funds"));
        read_notices();
        gm.gold = 100;
        scene.tap("purchase", "toggle_elite_chest");
        open_chest();
        Assert.Equal(0, gm.gold);
        // An elite chest gives 3 or 5 auto-soaks and at least 25000 cash.
        Assert.Contains(gm.auto_soaks_remaining, new[] { 3, 5 });
        Assert.True(gm.cash >= 25000);
    }

    [Fact]
    public void a_pro_chest_for_25_gold_unlocks_a_flag_saved_in_core()
    {
        read_notices();
        gm.gold = 25;
        scene.tap("purchase", "toggle_pro_chest");
        open_chest();
        Assert.Equal(0, gm.gold);
        Assert.Equal(1, gm.auto_soaks_remaining);
        Assert.Contains(gm.cash, new[] { 2500f, 5000f, 10000f });
        restart();
        Assert.True(ui_hud.instance.flags.Single(f => f.name == "flag_novelty").unlocked);
    }

    [Fact]
    public void chests_open_in_turn_and_leaving_gives_the_world_its_sun_back()
    {
        read_notices();
        var sun = gm.rig_camera.sun.transform;
        // The sun is moved to a known angle so the check after the last chest can show that
        // leaving the loot scene puts it back.
        sun.localEulerAngles = new Vector3(50f, 10f, 0f);
        // Both owned basic chests move into the loot queue at once. The count drops to 0, and the
        // open button still shows after the first chest.
        gm.chest_basic_count = 2;
        scene.tap("purchase", "toggle_chests");
        scene.tap("purchase", "toggle_basic_chest");
        Assert.Equal(0, gm.chest_basic_count);
        open_chest();
        Assert.True(gm.loot_scene.button_open_chest.activeSelf);
        open_chest();
        Assert.Equal(0, gm.loot_scene.chest_count);
        Assert.Equal(menu_state.purchase_chest, ui_hud.instance.menu_state);
        Assert.True((sun.localEulerAngles - new Vector3(50f, 10f, 0f)).magnitude < 0.01f);
    }

    [Fact]
    public void a_basic_chest_can_pay_its_top_cash_prize()
    {
        var strip = ui_hud.instance.info_stripe;
        gm.loot_scene.chest_type = chest_type.basic;
        // The top prize is random, so the draw repeats up to 2000 times. The queue is cleared
        // before each draw so only the latest draw's message is searched.
        for (int i = 0; i < 2000 && !strip.queue.Exists(p => p.message == "You won $5000!"); i++)
        {
            strip.queue.Clear();
            gm.loot_scene.give_reward_cash();
        }
        Assert.Contains(strip.queue, p => p.message == "You won $5000!");
    }

    [Fact]
    public void an_exclusive_boat_won_in_a_chest_is_claimed_at_the_shop()
    {
        // Up to 300 draws run until a boat is won. With one exclusive boat in the list, its name
        // must become the claim id.
        for (int i = 0; i < 300 && !gm.claim_exclusive_boat; i++) scene.tap("loot_scene", "give_reward_boat");
        string won = DataManager.instance.exclusive_boat_list.Single().name;
        Assert.Equal(won, gm.claim_exclusive_boat_id);
        scene.tap("loot_scene", "close");
        restart();
        Assert.True(gm.claim_exclusive_boat);
        scene.tap("ui_hud", "switch_menu", "shop");
        while (DataManager.instance.boat_list[ui_hud.instance.shop.shop_index].name != won) scene.tap("shop", "toggle_right");
        Assert.True(ui_hud.instance.shop.button_claim.activeSelf);
        scene.tap("shop", "toggle_claim");
        Assert.False(gm.claim_exclusive_boat);
        Assert.Contains(DataManager.instance.owned_boats, b => b.name.StartsWith(won));
    }

    [Fact]
    public void a_chest_found_at_sea_is_picked_up_as_a_basic_chest()
    {
        // 10 gold pays for the shop boat, which is needed before anything can be deployed.
        gm.gold = 10;
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("shop", "toggle_buy_gold");
        scene.tap("dock", "deploy");
        scene.tap("DataManager", "check_chest_spawn");
        Assert.True(gm.chest.activeInHierarchy);
        fleet.sail_to(gm.current_boat, gm.chest.transform.position);
        Assert.Equal("BONUS CHEST", ui_hud.instance.boat_controls.gear_title.text);
        scene.tap("boat_controls", "toggle_gear");
        Assert.False(gm.chest.activeSelf);
        Assert.Equal(1, gm.chest_basic_count);
        // A second spawn check after the pickup leaves the chest hidden.
        scene.tap("DataManager", "check_chest_spawn");
        Assert.False(gm.chest.activeSelf);
    }
}
