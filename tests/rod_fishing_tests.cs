/*
 * Plays rod fishing end to end through player taps. The helpers chain in a fixed order: open_rod
 * buys and deploys a boat over a fishing ground and funds it; fit buys and fits tackle; cast
 * throws the lure; strike waits for a bite and sets the hook; land reels the fish in to the
 * results. Waiting is done by run_until, which steps the engine one frame at a time until a
 * condition holds. The tests then check the hold, the journal, the aquarium, zone stock, tackle
 * prices and wear, loadouts and rod spots, the compatibility filter and the stick's touch ring.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// J13, J14 and J27: fishing with a rod, managing tackle, and the aquarium.
public class rod_fishing_tests : game
{
    /// <summary>
    /// This is re-read on every use because the current profile changes when another rod spot is
    /// selected, as the loadout test shows.
    /// </summary>
    static fishing_profile rod => GameManager.instance.current_fishing_profile;
    /// <summary>
    /// Gives how many of a part sit unfitted in the tacklebox. Fitting a part takes one out of this
    /// count, and trashing it puts one back.
    /// </summary>
    static int held(string id) => FishingManager.instance.gear_inventory[id];

    // A boat bought, deployed over the cod ground (or another), its first rod spot opened, and cash for tackle.
    static void open_rod(float x = 200f)
    {
        // The 100 gold pays for the first boat from the shop; the save tests show 90 gold left
        // after that purchase.
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("GameManager", "apply_gold_profit", "100");
        scene.tap("shop", "toggle_buy_gold");
        scene.tap("dock", "deploy");
        // x picks the ground: the default 200 is over cod, and 350 is over mackerel.
        fleet.sail_to(GameManager.instance.current_boat, new Vector3(x, 20f, 190f));
        // The 1000 cash is what fit and the price test spend on tackle.
        scene.tap("GameManager", "apply_cash_profit", "1000");
        // The fishing button must be present before the rig is opened, which shows the boat is
        // over a fishable spot.
        Assert.Contains("[button_fishing]", scene.screen());
        scene.tap("rig_fishing", "open");
    }

    // Opens a tacklebox category and selects the tile of that part.
    static void pick(string category, string id)
    {
        scene.tap("tacklebox", category);
        // The tile's position in the current list is passed as a string, because tap arguments are
        // strings.
        scene.tap("tacklebox", "set_submenu_index", screen<tacklebox>().tacklebox_menu_tiles.FindIndex(t => t.metadata.name == id).ToString());
    }

    // Buys the parts for cash in the tacklebox, fits them, and goes back to casting.
    static void fit(params string[] parts)
    {
        scene.tap("fishing_controls", "toggle_tacklebox");
        foreach (var id in parts)
        {
            // The category comes from the part id's prefix: for example, "reel_spinning" taps
            // "toggle_reel".
            pick("toggle_" + id.Split('_')[0], id);
            scene.tap("tacklebox", "toggle_buy_cash");
            scene.tap("tacklebox", "toggle_install");
        }
        // Two backs are needed: one leaves the part list and the other leaves the tacklebox,
        // returning to casting.
        scene.tap("ui_hud", "back");
        scene.tap("ui_hud", "back");
    }

    static void rig_up()
    {
        open_rod();
        fit("rod_light", "reel_spinning", "line_mono", "lure_jig");
    }

    static void cast()
    {
        // Dragging the cast stick 100 units down draws the cast, and releasing throws it.
        scene.tap("Lean.Touch.LeanCircleJoystick", "OnDrag", "0,-100");
        scene.tap("rig_fishing", "cast_release");
        // Waits up to 20 simulated seconds for the lure to settle into the reel state.
        run_until(() => ui_hud.instance.menu_state == menu_state.fishing_reel, 20f);
    }

    // Waits for a bite and strikes.
    static void strike()
    {
        // A bite can take up to 600 simulated seconds; dragging the tilt stick down then sets the
        // hook.
        run_until(() => FishingManager.instance.fish_hooked, 600f);
        ui_hud.instance.fishing_controls.joystick_tilt.OnDrag(new PointerEventData(null) { position = new Vector2(0f, -100f) });
    }

    // Strikes and reels the fish in to the results.
    static void land()
    {
        strike();
        scene.tap("rig_fishing", "reel_hold");
        run_until(() => ui_hud.instance.menu_state == menu_state.fishing_results, 120f);
    }

    static void run_until(System.Func<bool> done, float seconds)
    {
        // Runs 30 frames per simulated second, so 20 seconds is at most 600 frames, and stops
        // early once done holds.
        for (int i = 0; i < seconds * 30 && !done(); i++) EngineHost.frame();
        // Checking again after the loop turns a timeout into a test failure.
        Assert.True(done());
    }

    [Fact]
    public void the_stick_ring_hides_when_its_touch_is_cancelled_and_takes_the_next_press()
    {
        // The ring is built by hand: it needs the cast stick and its own RectTransform before
        // register is called.
        var ring = new GameObject("touch_ring").AddComponent<touch_ring>();
        ring.transform.SetParent(ui_hud.instance.transform);
        ring.joystick = ui_hud.instance.fishing_controls.joystick_cast;
        ring.rt = (RectTransform)ring.transform;
        ring.gameObject.SetActive(false);
        ring.register(new PointerEventData(null) { position = new Vector2(100f, 100f), pointerId = 2 });
        // A cancelled touch from the registered finger, seen during one frame, must hide the ring.
        Input.host_touches.Add(new Touch { fingerId = 2, phase = TouchPhase.Canceled });
        EngineHost.frame();
        Input.host_touches.Clear();
        Assert.False(ring.gameObject.activeSelf);
        ring.register(new PointerEventData(null) { position = new Vector2(300f, 200f), pointerId = 3 });
        // The next press moves the ring to the new position, even though it was hidden.
        Assert.Equal(new Vector3(300f, 200f, 0f), ring.rt.position);
    }

    [Fact]
    public void a_struck_fish_is_reeled_in_and_kept_in_the_hold_the_journal_and_the_aquarium()
    {
        rig_up();
        cast();
        var rf = GameManager.instance.rig_fishing;
        Assert.Equal(menu_state.fishing_reel, ui_hud.instance.menu_state);
        Assert.True(rf.floating_object_lure_active.isTouchingWater);

        // The cod zone's stock is read before landing so that the catch's share can be measured.
        int stock = ZoneManager.instance.fish_zones["cod"][0].current_amount;
        land();
        Assert.Contains("results_title: Atlantic Cod", scene.screen());
        // The zone loses at least the weight rounded up. For example, a 3.2 lb fish takes at least
        // 4 from stock.
        Assert.True(ZoneManager.instance.fish_zones["cod"][0].current_amount <= stock - Mathf.CeilToInt(FishingManager.instance.fish_data.weight));

        var boat = GameManager.instance.current_boat;
        float weight = FishingManager.instance.fish_data.weight;
        var fish = FishingManager.instance.current_fish;
        scene.tap("fishing_controls", "toggle_keep");
        Assert.Equal(menu_state.fishing_cast, ui_hud.instance.menu_state);
        Assert.False(fish.gameObject.activeSelf); // hidden as the results close
        // The hold gains the weight truncated to whole pounds, so a 3.2 lb cod adds 3.
        Assert.Equal((int)weight, boat.fish_inventory["cod"].quantity);
        Assert.Contains(CareerManager.instance.journal_list[0].logs, l => l.Contains("Caught a Atlantic Cod"));
        var record = FishingManager.instance.aquarium_dictionary["cod"];
        Assert.True(record.discovered);
        Assert.Equal(weight, record.weight);
        Assert.Equal("rod_light", record.rod_id);
        // Either exp rose, or it rolled over into a higher level.
        Assert.True(GameManager.instance.exp > 0 || GameManager.instance.level > 0);
    }

    [Fact]
    public void a_popper_on_the_surface_over_the_mackerel_ground_gets_a_bite_and_lands_the_fish()
    {
        open_rod(350f);
        fit("rod_light", "reel_spinning", "line_mono", "lure_popper");
        cast();
        land();
        Assert.Contains("results_title: Mackerel", scene.screen());
        scene.tap("fishing_controls", "toggle_keep");
        Assert.True(FishingManager.instance.aquarium_dictionary["mackerel"].discovered);
    }

    [Fact]
    public void a_fish_over_the_quota_or_the_hold_space_cannot_be_kept()
    {
        open_rod();
        var boat = GameManager.instance.current_boat;
        var keep = ui_hud.instance.fishing_controls.button_keep;
        // A fish is generated straight into fish_data, and load_results re-evaluates the keep
        // button for it.
        DataManager.instance.fish_dictionary["cod"].generate_fish(0.5f, FishingManager.instance.fish_data);
        scene.tap("FishingManager", "load_results");
        Assert.True(keep.interactable);

        // A quota one short of full is enough to block keeping this fish.
        boat.current_fish_quota = boat.fish_quota - 1;
        scene.tap("FishingManager", "load_results");
        Assert.False(keep.interactable);

        boat.current_fish_quota = 0;
        // With the quota cleared, a hold one short of capacity also blocks keeping it.
        boat.current_fish_value = boat.fish_capacity - 1;
        scene.tap("FishingManager", "load_results");
        Assert.False(keep.interactable);
    }

    [Fact]
    public void a_cut_or_overloaded_line_is_lost_with_its_lure()
    {
        rig_up();
        cast();
        // Cutting the line loses both line and lure. Because they were fitted, none stay in stock.
        scene.tap("fishing_controls", "toggle_cut");
        Assert.Equal(menu_state.fishing_cast, ui_hud.instance.menu_state);
        Assert.Null(rod.metadata_line);
        Assert.Null(rod.metadata_lure);
        Assert.Equal(0, held("line_mono"));

        fit("line_mono", "lure_jig");
        cast();
        strike();
        // A line at 10% health, reeled at full tension, breaks at once: the rod and most of its
        // health survive, and nothing reaches the hold.
        rod.line_health = 0.1f;
        ui_hud.instance.fishing_controls.slider.value = 1f;
        scene.tap("rig_fishing", "reel_hold");
        Assert.Equal(menu_state.fishing_cast, ui_hud.instance.menu_state);
        Assert.Contains("caption_text: LINE BROKEN", scene.screen());
        Assert.Null(rod.metadata_line);
        Assert.Null(rod.metadata_lure);
        Assert.Equal("rod_light", rod.metadata_rod.name);
        Assert.True(rod.rod_health > 0.9f);
        Assert.Empty(GameManager.instance.current_boat.fish_inventory);
    }

    [Fact]
    public void tackle_is_bought_fitted_sold_repaired_and_trashed_at_its_prices()
    {
        open_rod();
        scene.tap("fishing_controls", "toggle_tacklebox");
        pick("toggle_rod", "rod_light");
        scene.tap("tacklebox", "toggle_buy_cash");
        // A light rod costs 120 cash, so 1000 − 120 = 880.
        Assert.Equal(880, GameManager.instance.cash);
        Assert.Equal(1, held("rod_light"));
        scene.tap("tacklebox", "toggle_install");
        Assert.Equal("rod_light", rod.metadata_rod.name);
        Assert.Equal(0, held("rod_light"));

        scene.tap("tacklebox", "toggle_buy_gold");
        scene.tap("tacklebox", "toggle_sell");
        // The same rod bought again with gold costs 1, so 90 → 89. Selling it removes that copy
        // from stock.
        Assert.Equal(89, GameManager.instance.gold);
        // A sale refunds 66% of the cash price: 880 + 79.2 = 959.2.
        Assert.Equal(880 + 120 * 0.66f, GameManager.instance.cash);
        Assert.Equal(0, held("rod_light"));

        rod.rod_health = 0.5f;
        scene.tap("tacklebox", "set_submenu_index", "1");
        // At half health, the repair costs $60, which brings cash to 899.2 and restores the rod.
        Assert.Contains("repair_part_price: $60", scene.screen());
        scene.tap("tacklebox", "toggle_repair_part");
        Assert.Equal(880 + 120 * 0.66f - 60, GameManager.instance.cash);
        Assert.True(rod.rod_health > 0.9f);

        scene.tap("ui_hud", "back");
        Assert.Contains("percentage: 100%", scene.screen());
        // Trashing the fitted rod unfits it and returns it to stock.
        scene.tap("tacklebox", "toggle_trash");
        Assert.Null(rod.metadata_rod);
        Assert.Equal(1, held("rod_light"));
    }

    [Fact]
    public void a_loadout_and_a_rod_spot_are_bought_with_gold_and_a_saved_loadout_refits_the_rod()
    {
        rig_up();
        scene.tap("fishing_controls", "toggle_tacklebox");
        scene.tap("tacklebox", "toggle_loadout_1");
        // A locked loadout slot opens the purchase panel rather than the loadout.
        Assert.True(ui_hud.instance.info_stripe.fishing_loadout_purchase.activeSelf);
        scene.tap("info_stripe", "toggle_buy_fishing_loadout");
        Assert.True(FishingManager.instance.loadout_A_unlocked);
        // The loadout costs 25 gold, taking the 90 left after the boat down to 65.
        Assert.Equal(65, GameManager.instance.gold);

        scene.tap("tacklebox", "toggle_loadout_1");
        scene.tap("info_stripe", "toggle_fishing_loadout_save");
        // Trashing empties the rod and returns its parts to stock; the reel count goes back to 1.
        scene.tap("tacklebox", "toggle_trash");
        Assert.True(rod.isEmpty);
        Assert.Equal(1, held("reel_spinning"));
        scene.tap("tacklebox", "toggle_loadout_1");
        // Loading the saved loadout refits the rod from stock, taking the reel back out.
        scene.tap("info_stripe", "toggle_fishing_loadout_load");
        Assert.False(rod.isEmpty);
        Assert.Equal(0, held("reel_spinning"));

        scene.tap("ui_hud", "back");
        var spots = GameManager.instance.current_boat.fishing_spots;
        // Toggling a locked rod spot offers it for sale.
        ui_hud.instance.fishing_controls.rod_holder.slots_2[1].toggle();
        scene.tap("info_stripe", "toggle_buy_fishing_spot");
        Assert.False(spots[1].locked);
        // The spot costs another 25 gold, so 65 → 40.
        Assert.Equal(40, GameManager.instance.gold);
        ui_hud.instance.fishing_controls.rod_holder.slots_2[1].toggle();
        // Once bought, toggling the spot selects it, and the current profile becomes that spot.
        Assert.Same(spots[1], rod);
        scene.tap("ui_hud", "back");
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        // Backing out of fishing returns to the boat menu and hides the rig.
        Assert.False(GameManager.instance.rig_fishing.gameObject.activeSelf);
    }

    [Fact]
    public void the_compatible_list_shows_only_parts_that_fit_and_the_window_marks_a_misfit()
    {
        open_rod();
        scene.tap("fishing_controls", "toggle_tacklebox");
        pick("toggle_reel", "reel_spinning");
        scene.tap("tacklebox", "toggle_buy_cash");
        scene.tap("tacklebox", "toggle_install");
        var tb = screen<tacklebox>();
        scene.tap("tacklebox", "toggle_rod");
        // With the spinning reel fitted, the unfiltered rod list still shows both rods, and
        // choosing the heavy one shows the misfit marker.
        Assert.Equal(2, tb.tacklebox_menu_tiles.Count);
        scene.tap("tacklebox", "set_submenu_index", tb.tacklebox_menu_tiles.FindIndex(t => t.metadata.name == "rod_heavy").ToString());
        Assert.True(tb.incompatible.activeSelf);

        // The right header arrow switches to the compatible filter, which leaves only the light
        // rod.
        scene.tap("tacklebox", "toggle_header_right");
        scene.tap("tacklebox", "toggle_rod");
        Assert.Equal(new[] { "rod_light" }, tb.tacklebox_menu_tiles.Select(t => t.metadata.name));
        Assert.Contains("header_title: COMPATIBLE", scene.screen());
        scene.tap("tacklebox", "set_submenu_index", "0");
        Assert.Equal("rod_light", tb.current_gear.name);
        Assert.False(tb.incompatible.activeSelf);
    }

    [Fact]
    public void a_near_miss_nibbles_without_hooking()
    {
        rig_up();
        cast();
        var controls = ui_hud.instance.fishing_controls;
        // A near miss shows the exclamation with "Wait" while no fish is biting.
        run_until(() => controls.exclamation.gameObject.activeSelf && controls.exclamation_instructions.text == "Wait" && !FishingManager.instance.fish_biting, 600f);
    }

    [Fact]
    public void rods_are_shown_after_browsing_reels_with_none_fitted_and_the_header_arrows_refilter_the_list()
    {
        open_rod();
        scene.tap("fishing_controls", "toggle_tacklebox");
        scene.tap("tacklebox", "toggle_reel");
        scene.tap("ui_hud", "back");
        // Opening rods right after browsing reels, with nothing fitted, still selects a gear and
        // shows its title.
        scene.tap("tacklebox", "toggle_rod");
        var tb = screen<tacklebox>();
        Assert.NotNull(rod.pole);
        Assert.Contains("gear_title: " + tb.current_gear.title, scene.screen());

        scene.tap("ui_hud", "back");
        fit("reel_spinning");
        scene.tap("fishing_controls", "toggle_tacklebox");
        scene.tap("tacklebox", "toggle_rod");
        scene.tap("tacklebox", "toggle_header_right");
        Assert.Equal(new[] { "rod_light" }, tb.tacklebox_menu_tiles.Select(t => t.metadata.name));
        // The left arrow goes back to the unfiltered list of two rods.
        scene.tap("tacklebox", "toggle_header_left");
        Assert.Equal(2, tb.tacklebox_menu_tiles.Count);
    }

    [Fact]
    public void a_new_line_comes_unworn_and_a_new_lure_leaves_the_lines_wear()
    {
        rig_up();
        rod.line_health = 0.5f;
        fit("lure_popper");
        // Changing only the lure keeps the line's 0.5 wear.
        Assert.Equal(0.5f, rod.line_health);
        fit("line_mono");
        // A new line comes at full health.
        Assert.Equal(1f, rod.line_health);
    }

    [Fact]
    public void the_aquarium_shows_the_record_with_its_weight_length_date_and_gear()
    {
        // The parts are installed directly, so no lure is fitted, which is why the window later
        // shows "-".
        rod.install_gear(FishingManager.instance.get_gear("rod_light"));
        rod.install_gear(FishingManager.instance.get_gear("reel_spinning"));
        var catch_data = new handline_fishing_data();
        DataManager.instance.fish_dictionary["cod"].generate_fish(0.5f, catch_data);
        // register_fish returns true when it records this catch in the aquarium.
        Assert.True(FishingManager.instance.register_fish(catch_data));
        restart();

        scene.tap("ui_hud", "switch_menu", "main_menu_career");
        scene.tap("career", "toggle_aquarium");
        scene.tap("aquarium_tile", "toggle");
        var lines = scene.screen();
        // The window formats weight and length with three decimals.
        Assert.Contains(string.Format("weight: {0:0.000} lbs", catch_data.weight), lines);
        Assert.Contains(string.Format("length: {0:0.000} inches", catch_data.size), lines);
        var today = System.DateTime.Now;
        // The date is month/day/year without zero padding.
        Assert.Contains("date: " + today.Month + "/" + today.Day + "/" + today.Year, lines);
        Assert.Contains("rod: Light Rod", lines);
        Assert.Contains("reel: Spinning Reel", lines);
        Assert.Contains("lure: -", lines);

        var aquarium = ui_hud.instance.aquarium;
        FishingManager.instance.aquarium_dictionary["cod"].legend = true;
        // The legend panel follows the record: it shows for the cod marked as a legend and hides
        // again once the mackerel record is loaded.
        aquarium.load_window(FishingManager.instance.aquarium_dictionary["mackerel"]);
        scene.tap("aquarium_tile", "toggle");
        Assert.True(aquarium.legend.activeSelf);
        aquarium.load_window(FishingManager.instance.aquarium_dictionary["mackerel"]);
        Assert.False(aquarium.legend.activeSelf);
    }
}
