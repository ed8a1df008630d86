/*
 * Offers come through the info stripe and are accepted into CareerManager's slots A, B and C. They
 * are filled by passing a fish and a quantity to fill_contracts, which fills the slots in turn and
 * passes the leftover on. buy_boat grants 100 gold and buys the shop boat, so a boat and its
 * nearest marina exist for offers. order_for builds a one-order contract at the current marina.
 * Tests cover the payout, overage, cancelling, full slots, a marina with nothing to offer, and a
 * fresh offer on every search.
 */
using System.Linq;
using Xunit;

// J12: taking contracts and filling them.
public class contract_tests : game
{

    static void buy_boat()
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("GameManager", "apply_gold_profit", "100");
        scene.tap("shop", "toggle_buy_gold");
    }

    static contract order_for(string id, int total)
    {
        var c = new contract { marina = GameManager.instance.current_marina };
        c.add_order(new order { metadata = DataManager.instance.fish_dictionary[id], total_quantity = total });
        return c;
    }

    [Fact]
    public void a_contract_is_offered_accepted_and_pays_once_filled()
    {
        buy_boat();
        scene.tap("info_stripe", "toggle_find_contract");
        var stripe = ui_hud.instance.info_stripe;
        var offer = stripe.contract_data;
        Assert.True(stripe.contract_posting_button_accept.activeSelf);
        Assert.Equal(offer.order_dictionary.Count, stripe.order_tiles.Count);
        Assert.Contains("contract_posting_reward_cash: " + offer.reward_cash, scene.screen());

        scene.tap("info_stripe", "toggle_contract_accept");
        Assert.Same(offer, CareerManager.instance.contract_A);
        read_notices();
        // Filling every order to its total completes the contract, which empties slot A and shows
        // the completed panel. The reward cash and exp are checked after the notices are read.
        foreach (var o in offer.order_dictionary.Values.ToList()) CareerManager.instance.fill_contracts(o.metadata, o.total_quantity);
        Assert.True(stripe.contract_posting_complete.activeSelf);
        Assert.Null(CareerManager.instance.contract_A);
        read_notices();
        Assert.Equal(offer.reward_cash, GameManager.instance.cash);
        Assert.True(GameManager.instance.level > 0 || GameManager.instance.exp >= offer.reward_exp);
        Assert.Equal(1, CareerManager.instance.metric_dictionary["total_contract_count"].value);
        restart();
        Assert.Null(CareerManager.instance.contract_A);
        Assert.False(CareerManager.instance.contract_A_active);
    }

    [Fact]
    public void fill_returns_the_overage_which_goes_on_to_the_next_contract()
    {
        var a = order_for("cod", 100);
        a.add_order(new order { metadata = DataManager.instance.fish_dictionary["tuna"], total_quantity = 50 });
        // 130 cod against a 100-cod order fills it and returns the 30 over. Herring has no order
        // here, so all 20 come back unused.
        Assert.Equal(30, a.fill(DataManager.instance.fish_dictionary["cod"], 130));
        Assert.Equal(100, a.order_dictionary["cod"].current_quantity);
        Assert.Equal(20, a.fill(DataManager.instance.fish_dictionary["herring"], 20));

        var b = order_for("cod", 100);
        CareerManager.instance.add_contract(order_for("cod", 10));
        CareerManager.instance.add_contract(b);
        // Of 25 cod, the first contract takes its 10 and completes, which empties slot A. The
        // remaining 15 go to b.
        CareerManager.instance.fill_contracts(DataManager.instance.fish_dictionary["cod"], 25);
        Assert.Null(CareerManager.instance.contract_A);
        Assert.Equal(15, b.order_dictionary["cod"].current_quantity);
    }

    [Fact]
    public void a_contract_can_be_cancelled_and_full_slots_refuse_another()
    {
        buy_boat();
        // Three added contracts fill every slot, so a new search only queues the full-slots
        // notice.
        for (int i = 0; i < 3; i++) CareerManager.instance.add_contract(order_for("cod", 100));
        scene.tap("info_stripe", "toggle_find_contract");
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message != null && p.message.StartsWith("All contract slots have been filled"));

        var b = CareerManager.instance.contract_B;
        scene.tap("career", "toggle_contract_B");
        Assert.True(ui_hud.instance.info_stripe.contract_posting_button_cancel_contract.activeSelf);
        // Cancelling empties only slot B. A and C keep their contracts and do not shift.
        scene.tap("info_stripe", "toggle_contract_cancel");
        Assert.Null(CareerManager.instance.contract_B);
        Assert.NotNull(CareerManager.instance.contract_A);
        Assert.NotNull(CareerManager.instance.contract_C);
    }

    [Fact]
    public void a_marina_with_nothing_for_the_tier_offers_no_contract()
    {
        buy_boat();
        var m = GameManager.instance.current_boat.find_closest_marina();
        // With the crustaceans cleared and only bottom fish left, the closest marina has nothing
        // to offer. No offer is set and a no-jobs notice is queued.
        m.crustaceans.Clear();
        m.fish.RemoveAll(f => f.depth != depth_profile.bottom);
        scene.tap("info_stripe", "toggle_find_contract");
        Assert.Null(ui_hud.instance.info_stripe.contract_data);
        Assert.Contains(ui_hud.instance.info_stripe.queue, p => p.message != null && p.message.StartsWith("No jobs are offered"));
    }

    [Fact]
    public void ten_finds_in_a_row_each_offer_a_new_contract()
    {
        buy_boat();
        contract last = null;
        for (int i = 0; i < 10; i++)
        {
            scene.tap("info_stripe", "toggle_find_contract");
            // The old value of last is read before the assignment in the same argument list,
            // because arguments are evaluated left to right. So each new offer is compared with
            // the previous one.
            Assert.NotSame(last, last = ui_hud.instance.info_stripe.contract_data);
            scene.tap("info_stripe", "toggle_stripe");
        }
    }
}
