/*
 * Tests drive the store menus through scene.tap and check gold, blue chips and unlock flags. The
 * menu tests cover tab switching, buying chips with gold, and the earn-gold rewards. The purchase
 * tests set up which product ids count as paid through StoreStandIn.mark_paid. They then call
 * purchase and RestorePurchases repeatedly to check that a grant is never repeated, and that
 * membership stays on only while its paid mark stands.
 */
using System;
using System.Linq;
using Xunit;

// J23: the store panels, blue chips for gold, the rewards, and the store's purchases and membership.
public class store_tests : game, IDisposable
{
    static GameManager gm => GameManager.instance;

    /// <summary>
    /// Clears StoreStandIn before the base teardown, so paid marks set in one test do not carry
    /// into the next.
    /// </summary>
    public new void Dispose() { StoreStandIn.clear(); base.Dispose(); }

    [Fact]
    public void each_store_tab_shows_only_its_panel()
    {
        var p = ui_hud.instance.purchase;
        var tabs = new[] { ("toggle_gold", p.gold), ("toggle_chests", p.chests), ("toggle_subscription", p.subscription), ("toggle_earn_gold", p.earn_gold), ("toggle_blue_chip", p.blue_chip) };
        foreach (var (tab, panel) in tabs)
        {
            scene.tap("purchase", tab);
            // After each tab tap, exactly one panel may be active, and it must be that tab's own
            // panel.
            Assert.Equal(new[] { panel }, tabs.Select(t => t.Item2).Where(x => x.activeSelf));
        }
    }

    [Fact]
    public void gold_buys_blue_chips_and_short_of_gold_opens_the_gold_store()
    {
        gm.gold = 650;
        scene.tap("purchase", "toggle_blue_chip");
        scene.tap("purchase", "toggle_auto_soak_20");
        scene.tap("purchase", "toggle_auto_soak_50");
        scene.tap("purchase", "toggle_auto_soak_100");
        // 650 gold buys 20, 50 and 100 chips for 600 gold in total, leaving 50 gold and 20 + 50 +
        // 100 = 170 chips.
        Assert.Equal((50, 170), (gm.gold, gm.auto_soaks_remaining));
        scene.tap("purchase", "toggle_auto_soak_100");
        // A second 100-chip pack costs more than the 50 gold left, so nothing changes and the gold
        // store opens instead.
        Assert.Equal((50, 170), (gm.gold, gm.auto_soaks_remaining));
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        restart();
        Assert.Equal((50, 170), (gm.gold, gm.auto_soaks_remaining));
    }

    [Fact]
    public void liking_the_page_pays_5_gold_once_and_the_rating_tile_opens_the_rating()
    {
        read_notices();
        scene.tap("purchase", "toggle_earn_gold");
        scene.tap("purchase", "toggle_like_facebook");
        // The second like pays nothing more, so gold ends at 5, not 10.
        scene.tap("purchase", "toggle_like_facebook");
        read_notices();
        Assert.Equal(5, gm.gold);
        Assert.False(ui_hud.instance.purchase.gold_prompt_facebook.activeSelf);
        scene.tap("purchase", "toggle_center_tile");
        Assert.True(ui_hud.instance.info_stripe.rate.activeSelf);
    }

    [Fact]
    public void with_nothing_paid_nothing_is_granted_and_membership_stays_off()
    {
        read_notices();
        // None of these ids is marked paid, so buying each one, restoring purchases and going home
        // must grant nothing and set no flag.
        foreach (var id in new[] { "gold_10000", "blue_chip_100", "starter_pack", "deluxe_edition", "membership" })
            scene.tap("MobileServicesManager", "purchase", id);
        scene.tap("GameManager", "RestorePurchases");
        scene.tap("top_bar", "toggle_home");
        read_notices();
        Assert.Equal((0, 0), (gm.gold, gm.auto_soaks_remaining));
        Assert.False(gm.membership_active || gm.boats_unlocked || gm.starter_pack_redeemed || gm.deluxe_edition_redeemed);
    }

    [Fact]
    public void a_paid_pack_is_granted_once()
    {
        read_notices();
        StoreStandIn.mark_paid("gold_500");
        StoreStandIn.mark_paid("starter_pack");
        scene.tap("purchase", "toggle_gold");
        // Each pack is bought twice and then restored, yet the totals stay at what a single grant
        // of each gives.
        for (int i = 0; i < 2; i++)
        {
            scene.tap("MobileServicesManager", "purchase", "gold_500");
            scene.tap("MobileServicesManager", "purchase", "starter_pack");
        }
        scene.tap("GameManager", "RestorePurchases");
        read_notices();
        Assert.Equal((1000, 20), (gm.gold, gm.auto_soaks_remaining));
        Assert.True(gm.starter_pack_redeemed);
        // The starter pack also unlocks the first port.
        Assert.False(DataManager.instance.port_list[0].locked);
    }

    [Fact]
    public void membership_lasts_only_while_the_store_holds_it_paid()
    {
        read_notices();
        StoreStandIn.mark_paid("membership");
        scene.tap("purchase", "toggle_subscription");
        scene.tap("MobileServicesManager", "purchase", "membership");
        read_notices();
        Assert.Equal(250, gm.gold);
        scene.tap("top_bar", "toggle_home");
        // The membership flags are applied on the way home, not at purchase time.
        Assert.True(gm.membership_active && gm.boats_unlocked);
        // Once the paid mark is gone, a restore turns membership off, and the next trip home also
        // locks the boats again.
        StoreStandIn.clear();
        scene.tap("GameManager", "RestorePurchases");
        Assert.False(gm.membership_active);
        scene.tap("top_bar", "toggle_home");
        Assert.False(gm.membership_active || gm.boats_unlocked);
    }
}
