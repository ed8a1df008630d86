/*
 * Central singleton that boots the game, caches per-frame timing, holds the player's currencies
 * and settings, and applies timed rewards, weather and store purchases. Awake caches screen size
 * and layers; the Start coroutine then loads metadata, save data and boats across three
 * end-of-frame phases before opening the main menu. Other scripts reach shared state through
 * GameManager.instance and the static time fields refreshed in Update. Every currency change
 * clamps at zero where it subtracts and refreshes the top bar, and saving, chest, bonus and quota
 * timers all compare stored DateTime stamps against the device clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;
using System;
using Sirenix.OdinInspector;

public class GameManager : MonoBehaviour
{
    //Static References
    public static GameManager instance;
    /// <summary>
    /// Scaled frame time copied from Time.deltaTime, so it shrinks or stops with Time.timeScale.
    /// </summary>
    public static float deltaTime_scaled;
    /// <summary>
    /// Real seconds between Update calls, measured from realtimeSinceStartup, so it keeps counting
    /// while timeScale is zero.
    /// </summary>
    public static float deltaTime;
    public static float time;
    /// <summary>
    /// Realtime stamp of the previous Update; it starts at 0, so the first deltaTime equals the
    /// whole time since startup.
    /// </summary>
    private static float _lastframetime;
    public static float fixedDeltaTime;
    public static RuntimePlatform platform;
    /// <summary>
    /// Local clock reading cached once per frame in Update, so reads within one frame agree.
    /// </summary>
    public static DateTime now;
    
    public TimeCheatingDetector time_hack_detector;

    [Header ("Static References")]
    public static int layer_boat;
    public static int layer_no_collision;

    [Header("Gameplay")]
    public GameObject prop_scene;
    public GameObject props;
    public loot_scene loot_scene;
    public GameObject aquarium_scene;
    public GameObject shop;
    public map map;
    public GameObject point_of_origin;
    public GameObject world;
    public GameObject boat;
    public GameObject boat_group;
    public GameObject pins;
    public GameObject extras;
    public GameObject cull_sensors;
    public GameObject chest;
    public GameObject boat_range;
    public GameObject trap_range;
    public GameObject water;
    public GameObject water_collider;
    public GameObject discovery;
    public GameObject locations;
    public GameObject zones;
    public flag flag;
    public avatar player_avatar;
    public avatar female_avatar;
    public avatar male_avatar;

    /// <summary>
    /// The four rope rigs are taken from the object pool in Start and stay null until then, so
    /// disable_ropes and enable_ropes must not run earlier.
    /// </summary>
    public obi_controller rope_rig_primary_left;
    public obi_controller rope_rig_primary_right;
    public obi_controller rope_rig_secondary_left;
    public obi_controller rope_rig_secondary_right;
    public obi_controller rope_fishing;
    public fishing_profile current_fishing_profile;
    public DroneMovement drone_controller;

    [Header("Rigs")]
    public rig_camera rig_camera;
    public rig_fishing rig_fishing;
    public rig_boat_controls rig_boat_controls;

    [Header("Game Data")]
    public boat current_boat;
    public boat_point current_boat_point;
    public marina current_marina;
    public float super_soak_time;
    public LayerMask lens_flare_mask;
    public weather_type weather_type;
    /// <summary>
    /// Screen size captured in Awake, before any later resolution changes.
    /// </summary>
    public int original_width;
    public int original_height;
    public int marina_unlock_count;
    /// <summary>
    /// Shared by timer_warning and timer_cheat: once set, neither shows its message again.
    /// </summary>
    public bool warning_given;

    [Header("User Data")]
    public string version_number;
    public string username;
    public DateTime last_logged_in_timestamp;
    /// <summary>
    /// Hours accumulated since the last reset; update_daily_counters adds elapsed hours,
    /// reset_metrics and timer_cheat zero it.
    /// </summary>
    public float time_counter_fish_stock;
    /// <summary>
    /// Hours counting toward the membership gold bonus; each 24 pays one tier in
    /// update_daily_counters.
    /// </summary>
    public float time_counter_gold_bonus;
    public DateTime chest_spawn_timestamp;
    /// <summary>
    /// Moment after which update_daily_counters calls reset_metrics; each reset moves it up to 8
    /// hours ahead.
    /// </summary>
    public DateTime metric_reset_timestamp;
    public int level;
    public int exp;
    public float cash;
    public int gold;
    /// <summary>
    /// Holds the Blue Chip token balance: every apply_blue_chip method and
    /// attempt_purchase_blue_chip read or change this field.
    /// </summary>
    public int auto_soaks_remaining;
    public int quality_index;
    /// <summary>
    /// -1 derives weather from the local hour plus the raining and cloudy flags; 0 to 9 each force
    /// one weather_type in update_weather.
    /// </summary>
    public int time_of_day_index;
    public int controls_index;
    public int draw_distance_index;
    public int light_settings_index;
    public bool vibrate;
    public bool sound;
    public bool seagulls;
    public bool raining;
    public bool cloudy;
    public bool vo_lines;
    public bool imperial;
    public bool screenshot_mode;
    public int sale_count;
    public int soak_count;
    public int ad_count;
    public int tip_index;
    public int gender_index;
    public bool membership_active;
    public int chest_basic_count;
    public int chest_pro_count;
    public int chest_elite_count;
    /// <summary>
    /// When this moment passes, update_daily_counters grants one basic chest and moves the stamp 8
    /// hours ahead.
    /// </summary>
    public DateTime basic_chest_time_stamp;
    public bool timed_basic_chest_primed;
    public DateTime pro_chest_time_stamp;
    public bool timed_pro_chest_primed;
    public string claim_exclusive_boat_id;
    public bool claim_exclusive_boat;
    public bool purchase_restored;
    public bool reward_rating_claimed;
    public bool reward_like_facebook;
    /// <summary>
    /// Guards the one-time cash payout in Start; it is set true before paying so the payout happens
    /// once per save.
    /// </summary>
    public bool boats_recovered;
    public bool boats_unlocked;
    public bool membership_redeemed;
    public bool starter_pack_redeemed;
    public bool complete_edition_redeemed;
    public bool deluxe_edition_redeemed;
    public bool gyro_enabled;
    public float starting_angle;
    public float sensitivity;
    public bool drone_unlocked;

    public void Awake()
    {
        // Sets the singleton first, so any script that reads GameManager.instance from its own
        // Start finds it.
        instance = this;

        fixedDeltaTime = Time.fixedDeltaTime;
        platform = Application.platform;

        original_width = Screen.width;
        original_height = Screen.height;
        layer_boat = LayerMask.NameToLayer("boat");
        layer_no_collision = LayerMask.NameToLayer("no_collision");
        // Both chest timers start at the current moment, so a chest is due on the first daily
        // counter check unless loaded data replaces them.
        basic_chest_time_stamp = pro_chest_time_stamp = DateTime.Now;
        // zones is activated here regardless of its state in the scene.
        zones.gameObject.SetActive(true);
    }

    public IEnumerator Start()
    {
        // Waiting one frame lets other managers finish their Awake and Start before their data is
        // loaded here.
        yield return new WaitForEndOfFrame();
        last_logged_in_timestamp = DateTime.Now;
        // The first metric reset is scheduled 8 hours out; loaded save data may replace these
        // stamps later in this method.
        metric_reset_timestamp = DateTime.Now.AddHours(8);
        DataManager.instance.load_metadata();
        
        ui_hud.instance.dock.customize.load_flags();
        ui_hud.instance.dock.customize.load_materials();
        
        CareerManager.instance.load_metadata();
        FishingManager.instance.load_metadata();
        ui_hud.instance.aquarium.load_data();
        // Rigs are pulled from the pool before save data loads so boats can reference them; they
        // are hidden again after the next frame.
        rope_rig_primary_left = ObjectManager.instance.rope_rig.GetPooledObject().GetComponent<obi_controller>();
        rope_rig_primary_left.primary = true;
        rope_rig_primary_right = ObjectManager.instance.rope_rig.GetPooledObject().GetComponent<obi_controller>();
        rope_rig_primary_right.primary = true;
        rope_rig_secondary_left = ObjectManager.instance.rope_rig.GetPooledObject().GetComponent<obi_controller>();
        rope_rig_secondary_right = ObjectManager.instance.rope_rig.GetPooledObject().GetComponent<obi_controller>();
       
        // Second phase: save data is read only after metadata, flags, materials and the aquarium
        // have been loaded.
        yield return new WaitForEndOfFrame();
        // The first marina and its boat point at index 1 are assigned before the save loads run,
        // so the marina list needs one entry and that marina at least two boat points.
        current_marina = DataManager.instance.marina_list[0];
        current_boat_point = current_marina.boat_points[1];
        SaveManager.instance.load_user_data();
        SaveManager.instance.load_core_unlocks();
        SaveManager.instance.load_daily_metrics();
        SaveManager.instance.load_boats();
        SaveManager.instance.load_logs();
        // Runs right after the user data load, so the gold limit is checked against the saved
        // balance.
        check_gold_cheat();
        ui_hud.instance.main_menu.settings.update_all();

        update_weather();
        exp_manager.instance.flush_exp();

        MobileServicesManager.instance.logIn();

        // Third phase: world setup runs after the login call and settings refresh have had a
        // frame.
        yield return new WaitForEndOfFrame();
        // The rigs only needed to exist for the loads above; they stay inactive until a boat
        // deploys gear.
        rope_rig_primary_left.gameObject.SetActive(false);
        rope_rig_primary_right.gameObject.SetActive(false);
        rope_rig_secondary_left.gameObject.SetActive(false);
        rope_rig_secondary_right.gameObject.SetActive(false);
        // Each marina and port loads its own metadata only now, after save data is in place.
        for (int i = 0; i < DataManager.instance.marina_list.Length; i++)
        {
            DataManager.instance.marina_list[i].load_metadata();
        }

        for (int i = 0; i < DataManager.instance.port_list.Length; i++)
        {
            DataManager.instance.port_list[i].load_metadata();
        }

        // The loading screen may be absent, as when the scene starts without it.
        if (loading.instance != null)
            loading.instance.close();
            
        // Every owned boat is given the scene water, deactivated, and, if stored, placed back on
        // the davit rig of the boat found by its parent_sale_index; a missing parent leaves it
        // unplaced.
        int owned_boat_count = DataManager.instance.owned_boats.Count;
        for (int i = 0; i < owned_boat_count; i++)
        {
            DataManager.instance.owned_boats[i].floatingObject.water = water;
            DataManager.instance.owned_boats[i].deactivate();
            if (DataManager.instance.owned_boats[i].stored)
            {
                boat boat = DataManager.instance.find_boat(DataManager.instance.owned_boats[i].parent_sale_index);
                if (boat != null)
                    boat.davit_rig.load_boat_from_save(DataManager.instance.owned_boats[i]);
            }
        }
        
        // One-time payout of half each owned boat's cash value, truncated per boat: values 1000
        // and 333 give 500 + 166 = 666.
        if (!boats_recovered)
        {
            boats_recovered = true;
            int boat_count = DataManager.instance.owned_boats.Count;
            int cash_recovery = 0;
            for (int i = 0; i < boat_count; i++)
            {
                // The cast applies to each product, so fractions are dropped per boat before
                // summing.
                cash_recovery += (int) (DataManager.instance.owned_boats[i].cash_value * 0.5f);
            }
            ui_hud.instance.info_stripe.send_message("You received $" + cash_recovery + " for upgrading to the new version of iCrabbing.");
            apply_cash_profit(cash_recovery);
            SaveManager.instance.save_user_data();
        }
        
        DataManager.instance.load_world_references();
        exp_manager.instance.flush_exp();
        ui_hud.instance.pre_purchase_menu_state = menu_state.main_menu_home;
        ui_hud.instance.switch_menu(menu_state.main_menu_home);
        
        DataManager.instance.reset_terrain_objects();
    }
    
    private void Update()
    {
        // Refreshes the static timing fields once per frame so other scripts read consistent
        // values without calling Time themselves.
        deltaTime_scaled = Time.deltaTime;
        deltaTime = Time.realtimeSinceStartup - _lastframetime;
        _lastframetime = Time.realtimeSinceStartup;
        time = Time.time;
        now = DateTime.Now;
    }
    
    /// <summary>
    /// Updates the time of day and weather types based upon the user settings.
    /// </summary>
    public void update_weather()
    {
        // Uses the local device hour, 0 to 23, so results follow the phone clock and time zone.
        int hour = System.DateTime.Now.Hour;
        // Example in automatic mode: at 21:00 with raining false and cloudy true, the night test
        // passes and weather becomes cloudy_night; rain takes priority over clouds.
        switch (time_of_day_index)
        {
            //Set time of day based upon user controls.
            case -1:
                if (raining)
                {
                    // Night covers 20:00 through 05:59; the same window is used for the rainy,
                    // cloudy and clear branches.
                    if (hour <= 5 || hour >= 20)
                        weather_type = weather_type.cloudy_rain_night;
                    else
                        weather_type = weather_type.cloudy_rain_day;
                }
                else if (cloudy)
                {
                    if (hour <= 5 || hour >= 20)
                        weather_type = weather_type.cloudy_night;
                    else
                        weather_type = weather_type.cloudy_day;
                }
                else
                {
                    //Return clear weather based upon the time of the day.
                    if (hour <= 5 || hour >= 20)
                        weather_type = weather_type.night;
                    else if (hour >= 6 && hour <= 9)
                        weather_type = weather_type.dawn;
                    else if (hour >= 9 && hour <= 15)
                        weather_type = weather_type.day;
                    else if (hour >= 16 && hour <= 19)
                        weather_type = weather_type.evening;
                }
                break;
            // Indexes 0 to 9 ignore the clock and the rain and cloud flags; any other value leaves
            // weather_type unchanged.
            case 0:
                weather_type = weather_type.dawn;
                break;
            case 1:
                weather_type = weather_type.day;
                break;
            case 2:
                weather_type = weather_type.evening;
                break;
            case 3:
                weather_type = weather_type.night;
                break;
            case 4:
                weather_type = weather_type.cloudy_day;
                break;
            case 5:
                weather_type = weather_type.cloudy_night;
                break;
            case 6:
                weather_type = weather_type.cloudy_rain_night;
                break;
            case 7:
                weather_type = weather_type.cloudy_rain_day;
                break;
            case 8:
                weather_type = weather_type.cloudy_snow_night;
                break;
            case 9:
                weather_type = weather_type.cloudy_snow_day;
                break;
        }

        //Update the skybox style to the relevant weather type.
        rig_camera.weather(weather_type);
    }
    
    public void check_membership()
    {
        // Both flags are cleared first, so an exception from the store query inside the try leaves
        // the player treated as a non-member.
        membership_active = false;
        boats_unlocked = false;
        
        // Either product id counts as membership, and the catch swallows any failure from the
        // services manager silently.
        try
        {
            if (MobileServicesManager.instance.isProductOwned("membership")
                || MobileServicesManager.instance.isProductOwned("membership_android"))
            {
                membership_active = boats_unlocked = true;
            }
        }
        catch { }
    }

 public void update_daily_counters()
    {
        //Check for daily penalties.
        float total_hours;
        // Elapsed hours since the last call; a clock set backwards makes this negative and reduces
        // both counters.
        TimeSpan diff = DateTime.Now - last_logged_in_timestamp;
                total_hours = (float) diff.TotalHours;

        // The stamp moves forward before rewards are paid, so calling again right away adds almost
        // no hours.
        last_logged_in_timestamp = DateTime.Now;
        time_counter_fish_stock += total_hours;
        time_counter_gold_bonus += total_hours;

        if (membership_active)
        {
            int bonus_gold = 0;
            int bonus_bluechip = 0;
            // Pays 15 gold and one token per full 24 hours, keeping the remainder: 50 hours gives
            // 30 gold, 2 tokens and 2 hours left over.
            while (time_counter_gold_bonus >= 24)
            {
                bonus_gold += 15;
                bonus_bluechip++;
                time_counter_gold_bonus -= 24;
                // Cap at three days: the third tier sets 45 gold and 3 tokens and throws away all
                // remaining hours, so 80 hours pays the same as 72.
                if (bonus_gold >= 45)
                {
                    time_counter_gold_bonus = 0;
                    bonus_gold = 45;
                    bonus_bluechip = 3;
                    break;
                }
            }

            if (bonus_gold > 0)
            {
                apply_gold_profit(bonus_gold, true);
                apply_blue_chip_profit(bonus_bluechip);
                ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You received a Platinum Member Bonus of " + bonus_gold.ToString() + " gold and " + bonus_bluechip.ToString() + " Blue Chip Tokens!", null, false);
                SaveManager.instance.save_user_data();
            }
        }

        //If a day or more has passed, the player will be refunded fish stock and boat availability.
        diff = DateTime.Now - metric_reset_timestamp;
        // Positive minutes mean metric_reset_timestamp has passed; reset_metrics then computes how
        // many 8-hour periods were missed.
        if (diff.TotalMinutes > 0)
            reset_metrics();

        // Only one chest is granted per call, however long the stamp has been overdue, and the
        // next is due 8 hours from now.
        if ((basic_chest_time_stamp - DateTime.Now).TotalSeconds <= 0)
        {
            timed_basic_chest_primed = true;
            chest_basic_count++;
            basic_chest_time_stamp = DateTime.Now.AddHours(8);
        }

        // The weekly reward count resets once its stamp passes, and the next reset is set three
        // days ahead.
        if (DateTime.Now > CareerManager.instance.weekly_reward_time_stamp)
        {
            CareerManager.instance.weekly_reward_count = 0;
            CareerManager.instance.weekly_reward_time_stamp = DateTime.Now.AddDays(3);
            ui_hud.instance.main_menu.career.load_metadata();
            SaveManager.instance.save_user_data();
        }
    }
    
    /// <summary>
    /// Resets certain metrics like stock amount and boat count.
    /// </summary>
    public void reset_metrics()
    {
        // Counts how many 8-hour periods have passed since metric_reset_timestamp: the first is
        // implied by being called, each further full period adds one, capped at 3.
        int restore_count = 1;
        TimeSpan diff = DateTime.Now - metric_reset_timestamp;
        float total_hours = (float)diff.TotalHours;
        // Example: 20 hours overdue becomes 12 with count 2, then 4 with count 3; the loop ends
        // and the next reset is due in 8 - 4 = 4 hours.
        while (total_hours > 8)
        {
            total_hours -= 8;
            restore_count++;
            //Hard cap on daily reward of 3.
            if (restore_count > 3)
                restore_count = 3;
        }
        // Subtracting the leftover keeps resets on the 8-hour grid instead of restarting the cycle
        // from now.
        metric_reset_timestamp = DateTime.Now.AddHours(8 - total_hours);
        time_counter_fish_stock = 0;

        ad_count = 0;
        // Random.Range with ints excludes 10, so r is 0 to 9: 0 to 6 give clear skies, 7 gives
        // clouds, 8 and 9 give rain.
        int r = UnityEngine.Random.Range(0, 10);
        if (r < 7)
            raining = cloudy = false;
        else if (r < 8)
        {
            raining = false;
            cloudy = true;
        }
        else
            raining = cloudy = true;

        update_weather();
        // Zones receive the capped restore count, so a long absence restores at most three periods
        // of allotment.
        ZoneManager.instance.reset_counters(restore_count); //Reset zone allotment.

        //Iterate through relevant data's and reset over day supplies.
        int count = DataManager.instance.owned_boats.Count;
        for (int i = 0; i < count; i++)
        {
            DataManager.instance.owned_boats[i].reset_counters();
        }
        ui_hud.instance.info_stripe.send_message("Daily quotas and fish stock have been restored.");
        // Advances to the next home-screen tip and wraps to the first after the last.
        tip_index++;
        if (tip_index >= ui_hud.instance.main_menu.home.tips.Length)
            tip_index = 0;

        count = DataManager.instance.marina_list.Length;
        for (int i = 0; i < count; i++)
        {
            DataManager.instance.marina_list[i].regenerate_market_prices();
        }
        count = DataManager.instance.port_list.Length;
        for (int i = 0; i < count; i++)
        {
            DataManager.instance.port_list[i].regenerate_market_prices();
        }
        ui_hud.instance.main_menu.home.load_metadata();

    //Autosave serverside and locally everytime the saturation total resets.
        SaveManager.instance.save_user_data();
        SaveManager.instance.save_daily_metrics();
    }

    /// <summary>
    /// Only checks that the balance covers the price; nothing is deducted, so callers must follow
    /// with the matching penalty method.
    /// </summary>
    public bool attempt_purchase_gold(int value)
    {
        if (value <= gold)
            return true;
        return false;
    }

    public bool attempt_purchase_cash(int value)
    {
        if (value <= cash)
            return true;
        return false;
    }

    /// <summary>
    /// Blue Chip prices are checked against auto_soaks_remaining, which holds the token balance.
    /// </summary>
    public bool attempt_purchase_blue_chip(int value)
    {
        if (value <= auto_soaks_remaining)
            return true;
        return false;
    }

    public void apply_cash_penalty(float value, bool sound = true)
    {
        if (sound)
        {
            AudioManager.instance.Play("fx_cash_register");
        }
        // Cash is clamped at zero, so an overspend leaves it at 0 rather than negative.
        cash -= value;
        if (cash <= 0)
            cash = 0;
        ui_hud.instance.top_bar.load_metadata();
    }

    public void apply_cash_profit(float value, bool sound = true)
    {
        if (sound)
        {
            AudioManager.instance.Play("fx_cash_register");
        }
        // Adding a negative value cannot drive cash below zero because of the clamp.
        cash += value;
        if (cash < 0)
            cash = 0;
        
        ui_hud.instance.top_bar.load_metadata();
    }

    public void apply_blue_chip_penalty(int value, bool sound = true)
    {
        if (sound)
        {
            AudioManager.instance.Play("fx_cash_register");
        }
        auto_soaks_remaining -= value;
        if (auto_soaks_remaining <= 0)
            auto_soaks_remaining = 0;
        ui_hud.instance.top_bar.load_metadata();
    }

    public void apply_blue_chip_profit(int value, bool sound = true)
    {
        if (sound)
        {
            AudioManager.instance.Play("fx_cash_register");
        }
        auto_soaks_remaining += value;
        if (auto_soaks_remaining < 0)
            auto_soaks_remaining = 0;
        // Token and gold profits save immediately; the penalty methods and cash changes leave
        // saving to the caller.
        SaveManager.instance.save_user_data();
        ui_hud.instance.top_bar.load_metadata();
    }

    public void apply_gold_penalty(int value, bool sound = true)
    {
        if (sound)
        {
            AudioManager.instance.Play("fx_cash_register");
        }
        gold -= value;
        if (gold < 0)
        {
            gold = 0;
        }
        ui_hud.instance.top_bar.load_metadata();
    }

    public void apply_gold_profit(int value, bool sound = true)
    {
        if (sound)
        {
            AudioManager.instance.Play("fx_cash_register");
        }
        // Gold has no upper clamp here; check_gold_cheat zeroes balances above 50000 when it runs.
        gold += value;
        ui_hud.instance.top_bar.load_metadata();
        SaveManager.instance.save_user_data();
    }

    public void disable_ropes()
    {
        // Turns off rope simulation on all four rigs; enable_ropes turns it back on.
        rope_rig_primary_left.rope.enabled = false;
        rope_rig_primary_right.rope.enabled = false;
        rope_rig_secondary_left.rope.enabled = false;
        rope_rig_secondary_right.rope.enabled = false;
    }

    // dumb bullshit to rest rigs after switching boats to prevent obi fucking out
    public IEnumerator enable_ropes()
    {
        // Waiting for the next physics step lets rig positions settle before the ropes simulate
        // again.
        yield return new WaitForFixedUpdate();
        rope_rig_primary_left.rope.enabled = true;
        rope_rig_primary_right.rope.enabled = true;
        rope_rig_secondary_left.rope.enabled = true;
        rope_rig_secondary_right.rope.enabled = true;
    }

    public void gear_lowered_primary()
    {
        // Callback for when primary gear reaches the bottom; with no current boat nothing happens.
        if (current_boat != null)
        {
            ui_hud.instance.overlay.fade("GEAR DEPLOYED");
            current_boat.drag();
        }
    }

    public void gear_lowered_secondary()
    {
        if (current_boat != null)
        {
            ui_hud.instance.overlay.fade("PARAVENE DEPLOYED");
            // The paravane button stays disabled until the secondary gear reports it is lowered.
            ui_hud.instance.boat_controls.button_paravene.interactable = true;
        }
    }

    public void gear_raised_primary()
    {
        // Raising calls through the current boat's rig objects and is skipped with no boat
        // selected.
        if (current_boat != null)
            current_boat.primary_rig.rig.raise();
    }

    public void gear_raised_secondary()
    {
        if (current_boat != null)
            current_boat.secondary_rig.rig.raise();
    }

    public void PurchaseCompletedHandler()
    {
        // Rewards are attached as listeners to this event and handed to the info stripe, so gold
        // and tokens are added only when send_message invokes it, not inside this method.
        UnityEngine.Events.UnityEvent function = new UnityEngine.Events.UnityEvent();
        string i = MobileServicesManager.instance.purchase_complete_id;
        if (i != null)
        {
            switch (MobileServicesManager.instance.purchase_complete_id)
            {
                case "starter_pack":
                    // Edition and membership rewards are guarded by their redeemed flags and pay
                    // once; the gold and token packs below have no guard and pay on every
                    // completed purchase.
                    if (!starter_pack_redeemed)
                    {
                        starter_pack_redeemed = true;
                        function.AddListener(() => { apply_gold_profit(500); });
                        function.AddListener(() => { apply_blue_chip_profit(20); });
                        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You recieved 500 gold and 20 Blue Chip Tokens from the Starter Edition! All marinas, ports, and boats have been unlocked. Thank you for supporting iCrabbing!", function,false);
                        DataManager.instance.unlock_starter_pack();
                    }
                    break;
                
                case "complete_edition":
                    if (!complete_edition_redeemed)
                    {
                        complete_edition_redeemed = true;
                        function.AddListener(() => { apply_gold_profit(4000); });
                        function.AddListener(() => { apply_blue_chip_profit(100); });
                        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You recieved 4000 gold and 100 Blue Chip Tokens from the Complete Edition! All marinas, ports, and boats have been unlocked. Thank you for supporting iCrabbing!", function,false);
                        DataManager.instance.unlock_starter_pack();
                    }
                    break;
                
                case "deluxe_edition":
                    if (!deluxe_edition_redeemed)
                    {
                        deluxe_edition_redeemed = true;
                        function.AddListener(() => { apply_gold_profit(14000); });
                        function.AddListener(() => { apply_blue_chip_profit(500); });
                        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You recieved 14000 gold and 500 Blue Chip Tokens from the Deluxe Edition! All marinas, ports, and boats have been unlocked. Thank you for supporting iCrabbing!", function,false);
                        DataManager.instance.unlock_starter_pack();
                    }
                    break;
                
                case "membership":
                case "membership_android":
                    if (!membership_redeemed)
                    {
                        membership_redeemed = true;
                        membership_active = true;
                        boats_unlocked = true;
                        function.AddListener(() => { apply_gold_profit(250); });
                        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You are now a Platinum Gold Member! Here is a 250 gold bonus.", function,false);
                    }
                    break;

                // Consumable packs: each case just queues its amount through the event and shows
                // the matching message.
                case "gold_100":
                    function.AddListener(() => { apply_gold_profit(100); });
                    ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 100 gold!", function,false);
                    break;
                case "gold_250":
                    function.AddListener(() => { apply_gold_profit(250); });
                    ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 250 gold!", function,false);
                    break;
                case "gold_500":
                    function.AddListener(() => { apply_gold_profit(500); });
                    ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 500 gold!", function,false);
                    break;
                case "gold_750":
                    function.AddListener(() => { apply_gold_profit(750); });
                    ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 750 gold!", function,false);
                    break;
                case "gold_4000":
                    function.AddListener(() => { apply_gold_profit(4000); });
                    ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 4000 gold!", function,false);
                    break;
                case "gold_10000":
                    function.AddListener(() => { apply_gold_profit(10000); });
                    ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 10000 gold!", function,false);
                    break;
                case "blue_chip_20":
                    function.AddListener(() => { apply_blue_chip_profit(20); });
                    ui_hud.instance.info_stripe.send_message("You obtained 20 Blue Chip Tokens!", function);
                    break;

                case "blue_chip_50":
                    function.AddListener(() => { apply_blue_chip_profit(50); });
                    ui_hud.instance.info_stripe.send_message("You obtained 50 Blue Chip Tokens!", function);
                    break;
                
                case "blue_chip_100":
                    function.AddListener(() => { apply_blue_chip_profit(100); });
                    ui_hud.instance.info_stripe.send_message("You obtained 100 Blue Chip Tokens!", function);
                    break;
            }
        }
        // Saves even when the id is null or unknown, which records any redeemed flag set above.
        SaveManager.instance.save_user_data();
    }
    
    public void PurchaseFailedHandler()
    {
    }
    
    public void RestorePurchases()
    {
        UnityEngine.Events.UnityEvent function = new UnityEngine.Events.UnityEvent();
        // Asks the store to restore purchases, then reloads user data so the redeemed flags
        // checked below come from the save.
        MobileServicesManager.instance.RestorePurchases();
        SaveManager.instance.load_user_data();
        // Membership is cleared and set again only if a membership product is owned, while
        // boats_unlocked is only ever set true here.
        membership_active = false;

        // Content unlocks apply on every restore, but the reward message and its gold and tokens
        // are queued only the first time each edition is redeemed.
        if (MobileServicesManager.instance.isProductOwned("starter_pack"))
        {
            DataManager.instance.unlock_starter_pack();
            if (!starter_pack_redeemed)
            {
                starter_pack_redeemed = true;
                SaveManager.instance.save_user_data();
                function.AddListener(() => { apply_gold_profit(500); });
                function.AddListener(() => { apply_blue_chip_profit(20); });
                ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You recieved 500 gold and 20 Blue Chip Tokens from the Starter Edition! All marinas, ports, and boats have been unlocked. Thank you for supporting iCrabbing!", function,false);
            }
        }
        
        if (MobileServicesManager.instance.isProductOwned("complete_edition"))
        {
            DataManager.instance.unlock_starter_pack();
            if (!complete_edition_redeemed)
            {
                complete_edition_redeemed = true;
                SaveManager.instance.save_user_data();
                function.AddListener(() => { apply_gold_profit(4000); });
                function.AddListener(() => { apply_blue_chip_profit(100); });
                ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You recieved 4000 gold and 100 Blue Chip Tokens from the Complete Edition! All marinas, ports, and boats have been unlocked. Thank you for supporting iCrabbing!", function,false);
            }
        }
        
        if (MobileServicesManager.instance.isProductOwned("deluxe_edition"))
        {
            DataManager.instance.unlock_starter_pack();
            if (!deluxe_edition_redeemed)
            {
                deluxe_edition_redeemed = true;
                SaveManager.instance.save_user_data();
                function.AddListener(() => { apply_gold_profit(14000); });
                function.AddListener(() => { apply_blue_chip_profit(500); });
                ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You recieved 14000 gold and 500 Blue Chip Tokens from the Deluxe Edition! All marinas, ports, and boats have been unlocked. Thank you for supporting iCrabbing!", function,false);
            }
        }
        
        // Restored membership unlocks boats and marks it redeemed without paying the 250 gold
        // bonus that a fresh purchase gives.
        if (MobileServicesManager.instance.isProductOwned("membership")
            || MobileServicesManager.instance.isProductOwned("membership_android"))
        {
            membership_active = true;
            boats_unlocked = true;
            if (!membership_redeemed)
            {
                membership_redeemed = true;
                SaveManager.instance.save_user_data();
            }
        }
        
        // Final save stores the membership flags even when no product was newly redeemed.
        SaveManager.instance.save_user_data();
    }
    
    public void FacebookLoggedInHandler()
    {
        UnityEngine.Events.UnityEvent function = new UnityEngine.Events.UnityEvent();
        // Five gold is queued through the event and paid when the info stripe invokes it.
        function.AddListener(() => { apply_gold_profit(5); });
        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You acquired 5 gold!", function,false);
        ui_hud.instance.main_menu.home.load_metadata();
        SaveManager.instance.save_user_data();
    }

    /// <summary>
    /// Unloads the current boat and loads the requested boat.
    /// </summary>
    public void set_current_boat(boat boat)
    {
        // Passing the current boat skips unloading but still reloads it below; passing null
        // unloads the current boat and leaves none selected.
        if (current_boat != boat)
        {
            if (current_boat != null)
            {
                // A deployed boat is saved and its rigs reset before unloading; the incoming
                // boat's ropes are reset too if it is already deployed.
                if (current_boat != boat && current_boat.deployed)
                {
                    //Save data, reset rigs.
                    SaveManager.instance.save_boat(current_boat);
                    current_boat.reset_rigs();
                    if (boat != null && boat.deployed)
                        boat.reset_ropes();
                }
                // Teardown order: unload, close notifications, zero the throttle, hide the avatar,
                // stop driving, save again, then reset steering.
                current_boat.unload();
                ui_hud.instance.boat_controls.close_notification();
                ui_hud.instance.boat_controls.force_throttle(0);
                player_avatar.gameObject.SetActive(false);
                current_boat.driving = false;
                SaveManager.instance.save_boat(current_boat);
                ui_hud.instance.boat_controls.reset_steering();
            }
            current_boat = boat;
        }
        
        //Load requested boat, load boat details.
        if (current_boat != null)
        {
            // The camera orbits at the new boat's minimum zoom after its pins load.
            current_boat.load();
            current_boat.load_pins();
            this.rig_camera.orbit_target(current_boat.min_camera_zoom);
        }
    }
    
    public void timer_warning()
    {
        // Shows the connection message once and, unlike timer_cheat, changes no counters.
        if (!warning_given)
        {
            warning_given = true;
            ui_hud.instance.info_stripe.send_message(
                "System Error: iCrabbing requires an internet connection to reset timers. Please connect to the internet and reopen the home menu.");
        }
    }

    public void timer_cheat()
    {
        // Discards both accumulated hour counters and saves at once, so pending fish stock and
        // gold bonus progress is lost.
        time_counter_fish_stock = 0;
        time_counter_gold_bonus = 0;
        SaveManager.instance.save_daily_metrics();
        SaveManager.instance.save_user_data();
        if (!warning_given)
        {
            warning_given = true;
            ui_hud.instance.info_stripe.send_message(
                "System Error: Invalid time. Set your clock back to it's normal time to repair the issue.");
        }
    }

    public void check_gold_cheat()
    {
        // Any balance above 50000 is replaced by zero and saved immediately; balances at or below
        // 50000 are left untouched.
        if (gold > 50000)
        {
            gold = 0;
            SaveManager.instance.save_user_data();
            ui_hud.instance.info_stripe.send_message(
                "System Error: Invalid purchases, contact Technical Support @ support.example");
        }
    }
}
