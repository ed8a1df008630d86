/*
 * Saves game state to Easy Save 2 tag files and loads it back. User settings and progress go to
 * usr.txt; location locks, flags, metrics, achievements, discoveries and inventories go to
 * core.txt; journal logs go to logs.txt; fish zone stock and market prices go to metrics.txt; and
 * each owned boat goes to boat_N.txt, with its dropped pins in dat_N.txt, where N is the boat's
 * sale index. Each save method reads fields from the manager singletons and writes them under
 * string tags, and the matching load method reads the same tags back into the same singletons.
 * Loads match saved entries to objects that already exist, by name, id or index, so the data
 * managers must be populated first. load_boats loops up to GameManager.sale_count, so
 * load_user_data must run before it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//============================================================================================================================================================
//====================== Class manages all aspects of the data saves by specific atrributes in Easy Save files ===============================================
//============================================================================================================================================================
public class SaveManager : MonoBehaviour
{
    //==========================================================================================================================================================
    //====================================== References =========================================================================================================
    //==========================================================================================================================================================
    #region REFERENCES
    public static SaveManager instance;

    /// <summary>
    /// Unity calls Awake when the component wakes, and this stores the component as the shared
    /// instance that other code reaches through SaveManager.instance. If a scene holds more than
    /// one SaveManager, each Awake overwrites the field, so the last one to wake is the one used.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    #endregion
    //==========================================================================================================================================================
    //====================================== Migration functions ===============================================================================================
    //==========================================================================================================================================================
    #region BACKWARDS COMPATIBILITY
    public void check_migration()
    {
    }
    #endregion
    //==========================================================================================================================================================
    //====================================== Save/load userdata functions ======================================================================================
    //==========================================================================================================================================================
    #region SAVE_LOAD_USERDATA
    public void save_user_data()
    {
        // The matching load opens the same file name, so changing it on one side only makes the
        // load find nothing and keep every default.
        const string save_file = "usr.txt";
        // Every value is stored under a string tag and read back by that tag, so the write order
        // need not match the read order. Renaming a tag here orphans any value already stored
        // under the old name in existing save files.
        using (ES2Writer writer = ES2Writer.Create(save_file))
        {
            writer.Write<string>(GameManager.instance.version_number, "version_number");
            writer.Write<string>(GameManager.instance.username, "username");
            // DateTimes are stored as text rather than as DateTime values. The matching reads go
            // through read_time, which keeps the in-memory value when the text will not parse.
            writer.Write<string>(GameManager.instance.last_logged_in_timestamp.ToString(), "last_logged_in_timestamp");
            writer.Write<string>(GameManager.instance.chest_spawn_timestamp.ToString(), "chest_spawn_timestamp");

            // These two counters are read back early in load_user_data, outside the NEW region, so
            // older files must contain them or the whole user load stops here.
            writer.Write<float>(GameManager.instance.time_counter_fish_stock, "time_counter_fish_stock");
            writer.Write<float>(GameManager.instance.time_counter_gold_bonus, "time_counter_gold_bonus");

            // level, exp, cash and gold are core progress. On load they sit before the NEW region,
            // where a missing tag aborts the rest of the user load silently.
            writer.Write<int>(GameManager.instance.level, "level");
            writer.Write<int>(GameManager.instance.exp, "exp");
            writer.Write<float>(GameManager.instance.cash, "cash");
            writer.Write<int>(GameManager.instance.gold, "gold");

            // Saved among the early values but read back only inside the load's NEW region, so a
            // file without this tag still restores everything before that region.
            writer.Write<int>(GameManager.instance.auto_soaks_remaining, "auto_soaks_remaining");

            // Only quality_index and time_of_day_index are read back early. controls_index,
            // draw_distance_index and light_settings_index are read inside the NEW region.
            writer.Write<int>(GameManager.instance.quality_index, "quality_index");
            writer.Write<int>(GameManager.instance.time_of_day_index, "time_of_day_index");
            writer.Write<int>(GameManager.instance.controls_index, "controls_index");
            writer.Write<int>(GameManager.instance.draw_distance_index, "draw_distance_index");
            writer.Write<int>(GameManager.instance.light_settings_index, "light_settings_index");



            

            // vibrate, sound, raining and cloudy are read early on load. seagulls, vo_lines,
            // imperial and screenshot_mode are read later, inside the NEW region.
            writer.Write<bool>(GameManager.instance.vibrate, "vibrate");
            writer.Write<bool>(GameManager.instance.sound, "sound");
            writer.Write<bool>(GameManager.instance.seagulls, "seagulls");
            writer.Write<bool>(GameManager.instance.raining, "raining");
            writer.Write<bool>(GameManager.instance.cloudy, "cloudy");
            writer.Write<bool>(GameManager.instance.vo_lines, "vo_lines");
            writer.Write<bool>(GameManager.instance.imperial, "imperial");
            writer.Write<bool>(GameManager.instance.screenshot_mode, "screenshot_mode");

            // Counters, membership and chest state that are read back before the NEW region,
            // except the timestamps, which go through read_time.
            writer.Write<int>(GameManager.instance.sale_count, "sale_count");
            writer.Write<int>(GameManager.instance.soak_count, "soak_count");
            writer.Write<int>(GameManager.instance.ad_count, "ad_count");
            writer.Write<int>(GameManager.instance.tip_index, "tip_index");
            writer.Write<bool>(GameManager.instance.membership_active, "membership_active");
            writer.Write<int>(GameManager.instance.chest_basic_count, "chest_basic_count");
            writer.Write<int>(GameManager.instance.chest_pro_count, "chest_pro_count");
            writer.Write<int>(GameManager.instance.chest_elite_count, "chest_elite_count");
            writer.Write<string>(GameManager.instance.basic_chest_time_stamp.ToString(), "basic_chest_time_stamp");
            writer.Write<bool>(GameManager.instance.timed_basic_chest_primed, "timed_basic_chest_primed");
            writer.Write<string>(GameManager.instance.pro_chest_time_stamp.ToString(), "pro_chest_time_stamp");
            writer.Write<bool>(GameManager.instance.timed_pro_chest_primed, "timed_pro_chest_primed");
            // The exclusive-boat claim is stored as an id string plus a flag. Both are read back
            // before the NEW region.
            writer.Write<string>(GameManager.instance.claim_exclusive_boat_id, "claim_exclusive_boat_id");
            writer.Write<bool>(GameManager.instance.claim_exclusive_boat, "claim_exclusive_boat");
            writer.Write<bool>(GameManager.instance.reward_like_facebook, "reward_like_facebook");
            writer.Write<bool>(GameManager.instance.reward_rating_claimed, "reward_rating_claimed");
            writer.Write<bool>(GameManager.instance.purchase_restored, "purchase_restored");
            // Read back late in the NEW region with the current value as the fallback, so a stamp
            // that will not parse does not reset the metric timer.
            writer.Write<string>(GameManager.instance.metric_reset_timestamp.ToString(), "metric_reset_timestamp");

            // These unlock and redeemed flags are read back near the end of the NEW region, so any
            // failing read earlier in that region leaves them at their defaults.
            writer.Write<bool>(GameManager.instance.boats_recovered, "boats_recovered");
            writer.Write<bool>(GameManager.instance.boats_unlocked, "boats_unlocked");

            writer.Write<bool>(GameManager.instance.membership_redeemed, "membership_redeemed");
            writer.Write<bool>(GameManager.instance.starter_pack_redeemed, "starter_pack_redeemed");
            writer.Write<bool>(GameManager.instance.complete_edition_redeemed, "complete_edition_redeemed");
            writer.Write<bool>(GameManager.instance.deluxe_edition_redeemed, "deluxe_edition_redeemed");

            // Gyro and camera settings are the last values the load reads.
            writer.Write<bool>(GameManager.instance.gyro_enabled, "gyro_enabled");
            writer.Write<float>(GameManager.instance.sensitivity, "sensitivity");
            writer.Write<float>(GameManager.instance.starting_angle, "starting_angle");
            writer.Write<bool>(GameManager.instance.drone_unlocked, "drone_unlocked");

            // weekly quests
            writer.Write<int>(CareerManager.instance.weekly_reward_count, "weekly_reward_count");
            // Weekly reward state is kept on CareerManager rather than GameManager but lives in
            // the same file.
            writer.Write<string>(CareerManager.instance.weekly_reward_time_stamp.ToString(), "weekly_reward_time_stamp");

            // contracts
            writer.Write<bool>(CareerManager.instance.contract_A_active, "contract_A_active");
            // write_contract_data builds its tags from this prefix, so its prefix + "_active" tag
            // is the same contract_A_active tag written just above. The contract's body is written
            // only when the flag is true, and the loader reads it only under the same condition.
            if (CareerManager.instance.contract_A_active) { write_contract_data(writer, CareerManager.instance.contract_A, "contract_A"); }
            writer.Write<bool>(CareerManager.instance.contract_B_active, "contract_B_active");
            if (CareerManager.instance.contract_B_active) { write_contract_data(writer, CareerManager.instance.contract_B, "contract_B"); }
            writer.Write<bool>(CareerManager.instance.contract_C_active, "contract_C_active");
            if (CareerManager.instance.contract_C_active) { write_contract_data(writer, CareerManager.instance.contract_C, "contract_C"); }

            // If current_marina or current_boat_point is null, the exception is swallowed and one
            // or both location tags are left out. The loader then keeps the first marina and its
            // first boat point, which it sets before reading.
            try
            {
                // The marina is saved by its GameObject name, and load_user_data looks that name
                // up in DataManager.marina_dictionary. The boat point is saved as its index within
                // that marina's boat_points.
                writer.Write<string>(GameManager.instance.current_marina.gameObject.name, "current_marina");
                writer.Write<int>(GameManager.instance.current_boat_point.index, "current_boat_point_index");
            }
            catch
            {

            }

            // reel profiles
            writer.Write<bool>(FishingManager.instance.loadout_A_unlocked, "loadout_A_unlocked");
            // The prefix ends with an underscore because write_fishing_profile_data appends
            // "reel_id", "rod_id", "lure_id" and "line_id" directly, which gives tags such as
            // loadout_A_reel_id.
            write_fishing_profile_data(writer, FishingManager.instance.loadout_A, "loadout_A_");
            writer.Write<bool>(FishingManager.instance.loadout_B_unlocked, "loadout_B_unlocked");
            write_fishing_profile_data(writer, FishingManager.instance.loadout_B, "loadout_B_");
            writer.Write<bool>(FishingManager.instance.loadout_C_unlocked, "loadout_C_unlocked");
            write_fishing_profile_data(writer, FishingManager.instance.loadout_C, "loadout_C_");
            writer.Write<bool>(FishingManager.instance.loadout_D_unlocked, "loadout_D_unlocked");
            write_fishing_profile_data(writer, FishingManager.instance.loadout_D, "loadout_D_");


            writer.Write<int>(GameManager.instance.gender_index, "gender_index");


            bool waypoint_set = false;


            // waypoints is indexed 0 to 4 without a guard, so map_menu.waypoints must have at
            // least five slots or the save throws here before writer.Save. An empty slot writes
            // only a false flag, and a filled slot also writes its position.
            waypoint_set = ui_hud.instance.map_menu.waypoints[0] != null;
            writer.Write<bool>(waypoint_set, "waypoint_A_enabled");
            if (waypoint_set)
            {
                // localPosition is relative to the waypoint's parent. On load the same vector goes
                // to place_waypoint, so the result depends on the marker being parented the same
                // way.
                writer.Write<Vector3>(ui_hud.instance.map_menu.waypoints[0].transform.localPosition, "waypoint_A_position");
            }

            waypoint_set = ui_hud.instance.map_menu.waypoints[1] != null;
            writer.Write<bool>(waypoint_set, "waypoint_B_enabled");
            if (waypoint_set)
            {
                writer.Write<Vector3>(ui_hud.instance.map_menu.waypoints[1].transform.localPosition, "waypoint_B_position");
            }
            
            waypoint_set = ui_hud.instance.map_menu.waypoints[2] != null;
            writer.Write<bool>(waypoint_set, "waypoint_C_enabled");
            if (waypoint_set)
            {
                writer.Write<Vector3>(ui_hud.instance.map_menu.waypoints[2].transform.localPosition, "waypoint_C_position");
            }

            waypoint_set = ui_hud.instance.map_menu.waypoints[3] != null;
            writer.Write<bool>(waypoint_set, "waypoint_D_enabled");
            if (waypoint_set)
            {
                writer.Write<Vector3>(ui_hud.instance.map_menu.waypoints[3].transform.localPosition, "waypoint_D_position");
            }

            waypoint_set = ui_hud.instance.map_menu.waypoints[4] != null;
            writer.Write<bool>(waypoint_set, "waypoint_E_enabled");
            if (waypoint_set)
            {
                writer.Write<Vector3>(ui_hud.instance.map_menu.waypoints[4].transform.localPosition, "waypoint_E_position");
            }

            // Save writes the collected tags to usr.txt. The explicit Dispose comes before the
            // using block disposes the writer again on exit.
            writer.Save();
            writer.Dispose();
        }
    }

    // A timestamp that will not parse in the current culture keeps the value given.
    System.DateTime read_time(ES2Reader reader, string tag, System.DateTime current)
    {
        System.DateTime time;
        // For example, text that parses gives the parsed time, and unparsable text gives current
        // back unchanged. A missing tag differs: Read<string> throws before TryParse runs, and the
        // caller's try block decides what happens next.
        return System.DateTime.TryParse(reader.Read<string>(tag), out time) ? time : current;
    }

    /// <summary>
    /// Restores usr.txt into GameManager, CareerManager, FishingManager and the map menu. The early
    /// reads form a required core, while the NEW region and the inner try blocks let older files
    /// that lack later tags load partly.
    /// </summary>
    public void load_user_data()
    {
        // initialize starting location
        GameManager.instance.current_marina = DataManager.instance.marina_list[0];
        // These defaults sit outside any try, so marina_list and the first marina's boat_points
        // must be non-empty or the exception goes to the caller. They remain in effect whenever
        // the saved location cannot be read.
        GameManager.instance.current_boat_point = GameManager.instance.current_marina.boat_points[0];

        const string save_file = "usr.txt";


        // Any other error in the fields before the NEW region aborts the whole load silently,
        // leaving the remaining GameManager values at their defaults.
        try
        {
            // A missing or unreadable usr.txt ends in the outer catch, and every field keeps the
            // value it had before the call, apart from the location defaults above.
            using (ES2Reader reader = ES2Reader.Create(save_file))
            {
                // Tags are read in a different order from the save, which works because lookup is
                // by tag name.
                GameManager.instance.version_number = reader.Read<string>("version_number");
                GameManager.instance.username = reader.Read<string>("username");
                // DateTime.ToString and DateTime.Parse both use the current culture; a timestamp
                // written in another culture keeps its current value.
                GameManager.instance.last_logged_in_timestamp = read_time(reader, "last_logged_in_timestamp", GameManager.instance.last_logged_in_timestamp);
                GameManager.instance.time_counter_fish_stock = reader.Read<float>("time_counter_fish_stock");
                GameManager.instance.time_counter_gold_bonus = reader.Read<float>("time_counter_gold_bonus");

                GameManager.instance.level = reader.Read<int>("level");
                GameManager.instance.exp = reader.Read<int>("exp");
                GameManager.instance.cash = reader.Read<float>("cash");
                GameManager.instance.gold = reader.Read<int>("gold");

                // Settings that were saved later are not read here but inside the NEW region, so
                // an older file still restores these two indices.
                GameManager.instance.quality_index = reader.Read<int>("quality_index");
                GameManager.instance.time_of_day_index = reader.Read<int>("time_of_day_index");
               

                // seagulls is saved next to these flags but read later in the NEW region, so the
                // early block only needs these four tags.
                GameManager.instance.vibrate = reader.Read<bool>("vibrate");
                GameManager.instance.sound = reader.Read<bool>("sound");
                GameManager.instance.raining = reader.Read<bool>("raining");
                GameManager.instance.cloudy = reader.Read<bool>("cloudy");

                GameManager.instance.sale_count = reader.Read<int>("sale_count");
                GameManager.instance.soak_count = reader.Read<int>("soak_count");
                GameManager.instance.ad_count = reader.Read<int>("ad_count");
                GameManager.instance.tip_index = reader.Read<int>("tip_index");
                GameManager.instance.membership_active = reader.Read<bool>("membership_active");
                GameManager.instance.chest_basic_count = reader.Read<int>("chest_basic_count");
                GameManager.instance.chest_pro_count = reader.Read<int>("chest_pro_count");
                GameManager.instance.chest_elite_count = reader.Read<int>("chest_elite_count");
                // Chest timestamps fall back to their current values when the stored text does not
                // parse, so a bad stamp neither resets nor advances the chest timer.
                GameManager.instance.basic_chest_time_stamp = read_time(reader, "basic_chest_time_stamp", GameManager.instance.basic_chest_time_stamp);
                GameManager.instance.timed_basic_chest_primed = reader.Read<bool>("timed_basic_chest_primed");
                GameManager.instance.pro_chest_time_stamp = read_time(reader, "pro_chest_time_stamp", GameManager.instance.pro_chest_time_stamp);
                GameManager.instance.timed_pro_chest_primed = reader.Read<bool>("timed_pro_chest_primed");
                GameManager.instance.claim_exclusive_boat_id = reader.Read<string>("claim_exclusive_boat_id");
                GameManager.instance.claim_exclusive_boat = reader.Read<bool>("claim_exclusive_boat");

                #region NEW
                // Reads in this region have their own try, so a file lacking any of these tags
                // keeps everything read before the region and logs the exception. Every read after
                // the first failing tag in this block is skipped, so those fields keep their
                // defaults.
                try
                {
                    // This stamp is written near the top of save_user_data but read here, inside
                    // the tolerant region.
                    GameManager.instance.chest_spawn_timestamp = read_time(reader, "chest_spawn_timestamp", GameManager.instance.chest_spawn_timestamp);
                    GameManager.instance.controls_index = reader.Read<int>("controls_index");
                    GameManager.instance.draw_distance_index = reader.Read<int>("draw_distance_index");

                    // quest system random mode
                    CareerManager.instance.weekly_reward_count = reader.Read<int>("weekly_reward_count");
                    // The weekly stamp falls back to CareerManager's current value when the stored
                    // text does not parse.
                    CareerManager.instance.weekly_reward_time_stamp = read_time(reader, "weekly_reward_time_stamp", CareerManager.instance.weekly_reward_time_stamp);

                    // contracts
                    try
                    {
                        // If a flag is missing, the catch leaves that flag and any later flags at
                        // their current values, and the region goes on without contracts for them.
                        CareerManager.instance.contract_A_active = reader.Read<bool>("contract_A_active");
                        CareerManager.instance.contract_B_active = reader.Read<bool>("contract_B_active");
                        CareerManager.instance.contract_C_active = reader.Read<bool>("contract_C_active");
                    }
                    catch { }

                    // read_contract_data reads contract_A_active again, builds a new contract from
                    // the prefixed tags and assigns it to CareerManager.contract_A. Its own try
                    // keeps a broken contract from stopping the rest of this region.
                    if (CareerManager.instance.contract_A_active) { read_contract_data(reader, "contract_A"); }

                    if (CareerManager.instance.contract_B_active) { read_contract_data(reader, "contract_B"); }

                    if (CareerManager.instance.contract_C_active) { read_contract_data(reader, "contract_C"); }


                    // These reward and purchase flags are saved early in usr.txt but restored only
                    // inside this region.
                    GameManager.instance.reward_like_facebook = reader.Read<bool>("reward_like_facebook");
                    GameManager.instance.reward_rating_claimed = reader.Read<bool>("reward_rating_claimed");
                    GameManager.instance.purchase_restored = reader.Read<bool>("purchase_restored");
                    GameManager.instance.auto_soaks_remaining = reader.Read<int>("auto_soaks_remaining");

                    // load last port
                    try
                    {
                        // location
                        marina location = DataManager.instance.marina_dictionary[reader.Read<string>("current_marina")];
                        boat_point bp = location.boat_points[reader.Read<int>("current_boat_point_index")];
                        // Both fields are assigned only after both lookups succeed. An unknown
                        // marina name makes the dictionary indexer throw, and an out-of-range
                        // index makes the array access throw, so either failure keeps the
                        // marina_list[0] defaults rather than a mismatched pair.
                        GameManager.instance.current_marina = location;
                        GameManager.instance.current_boat_point = bp;
                    }
                    catch
                    {

                    }


                    // Display and sound settings added later to the format. A missing tag here
                    // skips the reel profiles, waypoints and unlocks that follow.
                    GameManager.instance.light_settings_index = reader.Read<int>("light_settings_index");
                    GameManager.instance.seagulls = reader.Read<bool>("seagulls");
                    GameManager.instance.vo_lines = reader.Read<bool>("vo_lines");
                    GameManager.instance.imperial = reader.Read<bool>("imperial");
                    GameManager.instance.screenshot_mode = reader.Read<bool>("screenshot_mode");
                    GameManager.instance.metric_reset_timestamp = read_time(reader, "metric_reset_timestamp", GameManager.instance.metric_reset_timestamp);

                    // load reel profiles
                    FishingManager.instance.loadout_A_unlocked = reader.Read<bool>("loadout_A_unlocked");
                    // Each loadout's unlocked flag is read before its profile.
                    // read_fishing_profile_data catches its own errors, so a bad profile does not
                    // stop the next loadout.
                    read_fishing_profile_data(reader, FishingManager.instance.loadout_A, "loadout_A_");
                    FishingManager.instance.loadout_B_unlocked = reader.Read<bool>("loadout_B_unlocked");
                    read_fishing_profile_data(reader, FishingManager.instance.loadout_B, "loadout_B_");
                    FishingManager.instance.loadout_C_unlocked = reader.Read<bool>("loadout_C_unlocked");
                    read_fishing_profile_data(reader, FishingManager.instance.loadout_C, "loadout_C_");
                    FishingManager.instance.loadout_D_unlocked = reader.Read<bool>("loadout_D_unlocked");
                    read_fishing_profile_data(reader, FishingManager.instance.loadout_D, "loadout_D_");

                    // gender_index sits between the loadouts and the waypoints, so a missing
                    // gender tag also skips waypoint and unlock restoration.
                    GameManager.instance.gender_index = reader.Read<int>("gender_index");

                    // load map waypoints
                    if (reader.Read<bool>("waypoint_A_enabled")) { ui_hud.instance.map_menu.place_waypoint(reader.Read<Vector3>("waypoint_A_position")); }
                    // Only the saved position is passed to place_waypoint, not the slot letter.
                    // Where the marker ends up among the menu's slots is up to place_waypoint.
                    if (reader.Read<bool>("waypoint_B_enabled")) { ui_hud.instance.map_menu.place_waypoint(reader.Read<Vector3>("waypoint_B_position")); }
                    if (reader.Read<bool>("waypoint_C_enabled")) { ui_hud.instance.map_menu.place_waypoint(reader.Read<Vector3>("waypoint_C_position")); }
                    if (reader.Read<bool>("waypoint_D_enabled")) { ui_hud.instance.map_menu.place_waypoint(reader.Read<Vector3>("waypoint_D_position")); }
                    if (reader.Read<bool>("waypoint_E_enabled")) { ui_hud.instance.map_menu.place_waypoint(reader.Read<Vector3>("waypoint_E_position")); }


                    // load unlocks
                    GameManager.instance.boats_recovered = reader.Read<bool>("boats_recovered");
                    // Unlock and redeemed flags come after the waypoints, so a failing waypoint
                    // read leaves them at their defaults.
                    GameManager.instance.boats_unlocked = reader.Read<bool>("boats_unlocked");
                    GameManager.instance.membership_redeemed = reader.Read<bool>("membership_redeemed");
                    GameManager.instance.starter_pack_redeemed = reader.Read<bool>("starter_pack_redeemed");
                    GameManager.instance.complete_edition_redeemed = reader.Read<bool>("complete_edition_redeemed");
                    GameManager.instance.deluxe_edition_redeemed = reader.Read<bool>("deluxe_edition_redeemed");

                    GameManager.instance.gyro_enabled = reader.Read<bool>("gyro_enabled");
                    GameManager.instance.sensitivity = reader.Read<float>("sensitivity");
                    GameManager.instance.starting_angle = reader.Read<float>("starting_angle");
                    GameManager.instance.drone_unlocked = reader.Read<bool>("drone_unlocked");
                }
                catch(Exception e)
                {
                    // Unlike the silent outer catch, a failure in the NEW region is logged with
                    // its exception text, and the rest of the method still runs.
                    Debug.Log(e.ToString());
                }
                #endregion

                // The reader is disposed here and again by the using block on exit.
                reader.Dispose();
            }
        }
        catch
        {

        }
    }

    #endregion
    //==========================================================================================================================================================
    //====================================== Core unlocks functions ============================================================================================
    //==========================================================================================================================================================
    #region CORE_UNLOCKS
    public void save_core_unlocks()
    {
        // core.txt holds the lock state of every marina, port and boat point, the flag unlocks,
        // and the career and fishing collections.
        const string save_file = "core.txt";

        // The counts come from the current DataManager lists. The loader loops over its own
        // current lists in the same way, so both sides depend on the same list order.
        int count = DataManager.instance.marina_list.Length;
        int subcount = 0;
        using (ES2Writer writer = ES2Writer.Create(save_file))
        {
            for (int i = 0; i < count; i++)
            {
                // A marina's own lock is tagged with its bare name, so a marina and a port with
                // the same name would write to the same tag.
                writer.Write<bool>(DataManager.instance.marina_list[i].locked, DataManager.instance.marina_list[i].name);
                subcount = DataManager.instance.marina_list[i].boat_points.Length;
                for (int j = 0; j < subcount; j++)
                {
                    // For example, boat point 1 of a marina named Bay at list index 2 gets the tag
                    // Bay_2_1. The tag contains the list index, so reordering marina_list stops
                    // saved boat-point locks from matching their points.
                    writer.Write<bool>(DataManager.instance.marina_list[i].boat_points[j].locked, DataManager.instance.marina_list[i].name + "_" + i.ToString() + "_" + j.ToString());
                }
            }

            count = DataManager.instance.port_list.Length;
            for (int i = 0; i < count; i++)
            {
                // Ports use the same scheme as marinas, with the port list index in the boat-point
                // tags.
                writer.Write<bool>(DataManager.instance.port_list[i].locked, DataManager.instance.port_list[i].name);
                subcount = DataManager.instance.port_list[i].boat_points.Length;
                for (int j = 0; j < subcount; j++)
                {
                    writer.Write<bool>(DataManager.instance.port_list[i].boat_points[j].locked, DataManager.instance.port_list[i].name + "_" + i.ToString() + "_" + j.ToString());
                }
            }


            count = ui_hud.instance.flags.Length;
            for (int i = 0; i < count; i++)
            {
                // Flags are tagged only by their index as a string, such as "0" and "1", so their
                // saved state follows the order of ui_hud.flags rather than any id.
                writer.Write<bool>(ui_hud.instance.flags[i].unlocked, i.ToString());
            }

            // write metrics
            List<metric> metrics_list = new List<metric>(CareerManager.instance.metric_dictionary.Values);

            // Each metric is stored as an id/value pair under its enumeration index. The loader
            // matches pairs by id, so the enumeration order of metric_dictionary does not matter.
            count = metrics_list.Count;
            writer.Write<int>(count, "metric_count");
            for (int i = 0; i < metrics_list.Count; i++)
            {
                writer.Write<string>(metrics_list[i].id, "metric_" + i.ToString() + "_id");
                writer.Write<float>(metrics_list[i].value, "metric_" + i.ToString() + "_value");
            }

            // write achievements
            List<string> achievements_list = new List<string>(CareerManager.instance.achievement_dictionary.Keys);
            // A dictionary's Keys and Values enumerate in matching order, so index i pairs each
            // achievement id with its own value.
            List<bool> achievement_value_list = new List<bool>(CareerManager.instance.achievement_dictionary.Values);

            count = achievements_list.Count;
            writer.Write<int>(count, "achievement_count");
            for (int i = 0; i < achievements_list.Count; i++)
            {
                writer.Write<string>(achievements_list[i], "achievement_" + i.ToString() + "_id");
                writer.Write<bool>(achievement_value_list[i], "achievement_" + i.ToString() + "_value");
            }

            // write discoveries
            List<pin> discovery_value_list = new List<pin>(CareerManager.instance.discovery_dictionary.Values);

            count = discovery_value_list.Count;
            writer.Write<int>(count, "discovery_count");
            for (int i = 0; i < discovery_value_list.Count; i++)
            {
                // The pin's name is stored as the discovery id, and the loader uses that name as
                // the key into discovery_dictionary. Discoveries restore only where the dictionary
                // is keyed by the pin's name.
                writer.Write<string>(discovery_value_list[i].name, "discovery_" + i.ToString() + "_id");
                writer.Write<bool>(discovery_value_list[i].discovered, "discovery_" + i.ToString() + "_value");
            }

            // write gear inventory
            List<string> gear_id_list = new List<string>(FishingManager.instance.gear_inventory.Keys);
            // Keys and Values of gear_inventory come out in matching order, so gear_id_list[i]
            // pairs with gear_amount_list[i].
            List<int> gear_amount_list = new List<int>(FishingManager.instance.gear_inventory.Values);
            count = gear_amount_list.Count;

            writer.Write<int>(count, "gear_inventory_count");
            for (int i = 0; i < count; i++)
            {
                writer.Write<string>(gear_id_list[i], "gear_inventory_" + i.ToString() + "_id");
                writer.Write<int>(gear_amount_list[i], "gear_inventory_" + i.ToString() + "_value");
            }

            // write fish inventory
            List<string> fish_id_list = new List<string>(FishingManager.instance.aquarium_dictionary.Keys);
            List<aquarium_data> fish_list = new List<aquarium_data>(FishingManager.instance.aquarium_dictionary.Values);
            // The count comes from the keys, but each entry writes the fish_id stored in the
            // aquarium_data itself. The loader looks entries up by that fish_id, so it must equal
            // the dictionary key.
            count = fish_id_list.Count;

            writer.Write<int>(count, "aquarium_count");
            for (int i = 0; i < count; i++)
            {
                writer.Write<string>(fish_list[i].fish_id, "aquarium_" + i.ToString() + "_id");
                writer.Write<bool>(fish_list[i].discovered, "aquarium_" + i.ToString() + "_discovered");
                writer.Write<bool>(fish_list[i].trophy, "aquarium_" + i.ToString() + "_trophy");
                writer.Write<bool>(fish_list[i].legend, "aquarium_" + i.ToString() + "_legend");
                writer.Write<float>(fish_list[i].weight, "aquarium_" + i.ToString() + "_weight");
                writer.Write<float>(fish_list[i].length, "aquarium_" + i.ToString() + "_length");
                writer.Write<string>(fish_list[i].reel_id, "aquarium_" + i.ToString() + "_reel_id");
                writer.Write<string>(fish_list[i].rod_id, "aquarium_" + i.ToString() + "_rod_id");
                writer.Write<string>(fish_list[i].lure_id, "aquarium_" + i.ToString() + "_lure_id");
                writer.Write<string>(fish_list[i].line_id, "aquarium_" + i.ToString() + "_line_id");
                // The catch date is stored as the string it already is, with no parsing on either
                // side.
                writer.Write<string>(fish_list[i].date, "aquarium_" + i.ToString() + "_date");
            }

            // Save writes the collected tags to core.txt, and Dispose is called again when the
            // using block ends.
            writer.Save();
            writer.Dispose();
        }
    }
    /// <summary>
    /// Restores core.txt section by section. The location loops are driven by the current lists,
    /// while the collections are driven by counts stored in the file, and each section has its own
    /// try so one broken section does not undo the others.
    /// </summary>
    public void load_core_unlocks()
    {
        const string save_file = "core.txt";

        try
        {
            // The loop count comes from the current marina_list, not from the file. A marina added
            // since the file was saved finds no tag and keeps its default lock state.
            int count = DataManager.instance.marina_list.Length;
            int subcount = 0;
            using (ES2Reader reader = ES2Reader.Create(save_file))
            {
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        // A missing tag is swallowed without a log, unlike the boat-point reads
                        // below.
                        DataManager.instance.marina_list[i].locked = reader.Read<bool>(DataManager.instance.marina_list[i].name);
                    }
                    catch
                    {

                    }

                    subcount = DataManager.instance.marina_list[i].boat_points.Length;
                    for (int j = 0; j < subcount; j++)
                    {
                        try
                        {
                            // The tag must be rebuilt exactly as the save built it, name_i_j with
                            // the current list index i.
                            DataManager.instance.marina_list[i].boat_points[j].locked = reader.Read<bool>(DataManager.instance.marina_list[i].name + "_" + i.ToString() + "_" + j.ToString());
                        }
                        catch
                        {
                            Debug.Log("load_core_unlocks Error: index " + DataManager.instance.marina_list[i].name + "_" + i.ToString() + "_" + j + " DNE.");
                        }
                    }
                }

                count = DataManager.instance.port_list.Length;
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        DataManager.instance.port_list[i].locked = reader.Read<bool>(DataManager.instance.port_list[i].name);
                    }
                    catch
                    {

                    }

                    subcount = DataManager.instance.port_list[i].boat_points.Length;
                    for (int j = 0; j < subcount; j++)
                    {
                        try
                        {
                            DataManager.instance.port_list[i].boat_points[j].locked = reader.Read<bool>(DataManager.instance.port_list[i].name + "_" + i.ToString() + "_" + j.ToString());
                        }
                        catch
                        {
                            Debug.Log("load_core_unlocks Error: index " + DataManager.instance.port_list[i].name + "_" + i.ToString() + "_" + j + " DNE.");
                        }
                    }

                }


                // The flag loop has no per-flag try, so a missing flag tag goes to the outermost
                // catch and skips the metrics, gear inventory and aquarium sections that follow.
                count = ui_hud.instance.flags.Length;
                for (int i = 0; i < count; i++)
                {
                    ui_hud.instance.flags[i].unlocked = reader.Read<bool>(i.ToString());
                }


                try
                {
                    #region METRICS
                    // Here the count is read from the file, unlike the location loops. A missing
                    // count tag skips metrics, achievements and discoveries together, because all
                    // three share this try.
                    count = reader.Read<int>("metric_count");
                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            // Only the value of a metric that already exists is changed. An id
                            // absent from metric_dictionary makes the indexer throw, and only that
                            // entry is skipped.
                            CareerManager.instance.metric_dictionary[reader.Read<string>("metric_" + i.ToString() + "_id")].value = reader.Read<float>("metric_" + i.ToString() + "_value");
                        }
                        catch
                        {

                        }

                    }
                    #endregion
                    #region ACHIEVEMENTS
                    count = reader.Read<int>("achievement_count");
                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            // Unlike metrics and discoveries, this assigns the whole dictionary
                            // value through the indexer instead of setting a member of an entry
                            // looked up first.
                            CareerManager.instance.achievement_dictionary[reader.Read<string>("achievement_" + i.ToString() + "_id")] = reader.Read<bool>("achievement_" + i.ToString() + "_value");
                        }
                        catch
                        {

                        }

                    }
                    #endregion
                    #region DISCOVERIES
                    count = reader.Read<int>("discovery_count");
                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            // The stored pin name is the key. A name missing from
                            // discovery_dictionary skips only that entry.
                            CareerManager.instance.discovery_dictionary[reader.Read<string>("discovery_" + i.ToString() + "_id")].discovered = reader.Read<bool>("discovery_" + i.ToString() + "_value");
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                }
                catch
                {

                }

                try
                {
                    #region GEAR INVENTORY
                    count = reader.Read<int>("gear_inventory_count");
                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            // The saved amount replaces the inventory amount through the indexer
                            // assignment and is not added to it.
                            FishingManager.instance.gear_inventory[reader.Read<string>("gear_inventory_" + i.ToString() + "_id")] = reader.Read<int>("gear_inventory_" + i.ToString() + "_value");
                        }
                        catch
                        {

                        }

                    }
                    #endregion
                }
                catch
                {

                }

                try
                {
                    #region AQUARIUM
                    // The aquarium section has its own try, so a missing count leaves the metrics
                    // and gear already loaded in place.
                    count = reader.Read<int>("aquarium_count");
                    aquarium_data data = null;
                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            // An id missing from aquarium_dictionary makes the indexer throw and
                            // skips that fish. A failure partway through an entry leaves the
                            // fields already assigned in place.
                            data = FishingManager.instance.aquarium_dictionary[reader.Read<string>("aquarium_" + i.ToString() + "_id")];
                            data.discovered = reader.Read<bool>("aquarium_" + i.ToString() + "_discovered");
                            data.trophy = reader.Read<bool>("aquarium_" + i.ToString() + "_trophy");
                            data.legend = reader.Read<bool>("aquarium_" + i.ToString() + "_legend");
                            data.weight = reader.Read<float>("aquarium_" + i.ToString() + "_weight");
                            data.length = reader.Read<float>("aquarium_" + i.ToString() + "_length");
                            data.reel_id = reader.Read<string>("aquarium_" + i.ToString() + "_reel_id");
                            data.rod_id = reader.Read<string>("aquarium_" + i.ToString() + "_rod_id");
                            data.lure_id = reader.Read<string>("aquarium_" + i.ToString() + "_lure_id");
                            data.line_id = reader.Read<string>("aquarium_" + i.ToString() + "_line_id");
                            data.date = reader.Read<string>("aquarium_" + i.ToString() + "_date");
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                }
                catch
                {

                }

                // Dispose runs here and again when the using block ends. Failures anywhere above
                // that escape the inner blocks are swallowed silently by the outer catch.
                reader.Dispose();
            }
        }
        catch
        {

        }
    }
    #endregion
    //==========================================================================================================================================================
    //====================================== Logs functions ====================================================================================================
    //==========================================================================================================================================================
    #region LOGS
    public void save_logs()
    {
        const string save_file = "logs.txt";


        using (ES2Writer writer = ES2Writer.Create(save_file))
        {
            Debug.Log("save_logs");


            // For each journal entry i the save writes i_date, i_entry_count and its lines as
            // i_j_log. For example, the third line of entry 2 is stored under 2_2_log.
            int count = CareerManager.instance.journal_list.Count;
            int subcount = 0;
            writer.Write<int>(count, "log_count");
            for (int i = 0; i < count; i++)
            {
                // The date is stored as culture-dependent text, and load_logs parses it back
                // through read_time.
                writer.Write<string>(CareerManager.instance.journal_list[i].date.ToString(), i.ToString() + "_date");
                subcount = CareerManager.instance.journal_list[i].logs.Count;

                writer.Write<int>(subcount, i.ToString() + "_entry_count");
                for (int j = 0; j < subcount; j++)
                {
                    writer.Write<string>(CareerManager.instance.journal_list[i].logs[j], i.ToString() + "_" + j.ToString() + "_log");
                }
            }

            writer.Save();
            writer.Dispose();
        }
    }
    /// <summary>
    /// Rebuilds the journal from logs.txt and appends to CareerManager.journal_list without
    /// clearing it first.
    /// </summary>
    public void load_logs()
    {
        const string save_file = "logs.txt";

        try
        {
            using (ES2Reader reader = ES2Reader.Create(save_file))
            {
                // If logs.txt or log_count is missing, the catch leaves the journal as it was.
                int count = reader.Read<int>("log_count");
                Debug.Log("load_logs_" + count);
                int subcount = 0;
                log_entry entry = null;
                for (int i = 0; i < count; i++)
                {
                    entry = new log_entry();
                    // A fresh log_entry's date is the fallback, so a date that will not parse
                    // keeps whatever the entry was created with.
                    entry.date = read_time(reader, i.ToString() + "_date", entry.date);
                    subcount = reader.Read<int>(i.ToString() + "_entry_count");
                    for (int j = 0; j < subcount; j++)
                    {
                        entry.logs.Add(reader.Read<string>(i.ToString() + "_" + j.ToString() + "_log"));
                    }
                    // An entry is appended only after all its lines are read. A failed read drops
                    // the entry being built, keeps those already appended, and ends the load.
                    CareerManager.instance.journal_list.Add(entry);
                }

                reader.Dispose();
            }
        }
        catch
        {

        }
    }
    #endregion
    //==========================================================================================================================================================
    //====================================== Global metric tracking functions ==================================================================================
    //==========================================================================================================================================================
    #region METRICS
    public void save_daily_metrics()
    {
        // metrics.txt holds fish zone stock levels and the market prices of each marina and port.
        const string save_file = "metrics.txt";

        // Zone stocks are tagged i_j by their position in the fish_zones Values enumeration and in
        // each zone list. The loader enumerates the same dictionary, so the tags only line up
        // while its contents and list sizes are unchanged.
        List<List<zone>> metrics_fish = new List<List<zone>>(ZoneManager.instance.fish_zones.Values);


        int fish_count = metrics_fish.Count;
        int zone_count = 0;
        using (ES2Writer writer = ES2Writer.Create(save_file))
        {
            // fish
            for (int i = 0; i < fish_count; i++)
            {
                zone_count = metrics_fish[i].Count;
                for (int j = 0; j < zone_count; j++)
                {
                    // For example, the fourth zone of the second fish group is stored under 1_3.
                    writer.Write<int>(metrics_fish[i][j].current_amount, i.ToString() + "_" + j.ToString());
                }
            }

            // towns
            int num_entries = DataManager.instance.marina_list.Length;
            // The location count goes into the file so the loader can loop over saved entries and
            // match each one by name.
            writer.Write<int>(num_entries, "marina_count");

            int num_market_entries = 0;
            for (int i = 0; i < num_entries; i++)
            {
                List<string> product_keys_list = new List<string>(DataManager.instance.marina_list[i].market_prices.Keys);
                // Keys and Values of market_prices enumerate in matching order, so index j pairs
                // each product id with its price.
                List<float> product_values_list = new List<float>(DataManager.instance.marina_list[i].market_prices.Values);
                num_market_entries = product_values_list.Count;
                writer.Write<string>(DataManager.instance.marina_list[i].name, "marina_" + i.ToString() + "_id");
                writer.Write<int>(num_market_entries, "marina_" + i.ToString() + "_market_prices_count");
                for (int j = 0; j < num_market_entries; j++)
                {
                    writer.Write<string>(product_keys_list[j], "marina_" + i.ToString() + "_" + j.ToString() + "_id");
                    writer.Write<float>(product_values_list[j], "marina_" + i.ToString() + "_" + j.ToString() + "_value");
                }
            }

            // ports
            num_entries = DataManager.instance.port_list.Length;
            // Ports follow the marina layout under the port_ prefix, with their own count tag.
            writer.Write<int>(num_entries, "port_count");
            for (int i = 0; i < num_entries; i++)
            {
                List<string> product_keys_list = new List<string>(DataManager.instance.port_list[i].market_prices.Keys);
                List<float> product_values_list = new List<float>(DataManager.instance.port_list[i].market_prices.Values);
                num_market_entries = product_values_list.Count;
                writer.Write<string>(DataManager.instance.port_list[i].name, "port_" + i.ToString() + "_id");
                writer.Write<int>(num_market_entries, "port_" + i.ToString() + "_market_prices_count");
                for (int j = 0; j < num_market_entries; j++)
                {
                    writer.Write<string>(product_keys_list[j], "port_" + i.ToString() + "_" + j.ToString() + "_id");
                    writer.Write<float>(product_values_list[j], "port_" + i.ToString() + "_" + j.ToString() + "_value");
                }
            }

            writer.Save();
            writer.Dispose();
        }
    }
    /// <summary>
    /// Restores zone stock by position, then market prices by location name. Prices are overwritten
    /// only for products the file contains; the rest keep their current values.
    /// </summary>
    public void load_daily_metrics()
    {
        const string save_file = "metrics.txt";

        try
        {
            List<List<zone>> metrics_fish = new List<List<zone>>(ZoneManager.instance.fish_zones.Values);
            int fish_count = metrics_fish.Count;
            int zone_count = 0;

            using (ES2Reader reader = ES2Reader.Create(save_file))
            {
                // The loop follows the current zones, not the file, so a zone with no saved tag is
                // logged and keeps its amount.
                for (int i = 0; i < fish_count; i++)
                {
                    zone_count = metrics_fish[i].Count;
                    for (int j = 0; j < zone_count; j++)
                    {
                        try
                        {
                            metrics_fish[i][j].current_amount = reader.Read<int>(i.ToString() + "_" + j.ToString());
                        }
                        catch
                        {
                            Debug.Log("load_daily_metrics Error: index " + i.ToString() + "_" + j.ToString() + " DNE.");
                        }

                    }
                }

                try
                {
                    // marketplaces
                    int count = reader.Read<int>("marina_count");
                    // The dictionary indexer throws for an unknown marina name, which ends the
                    // marina section in the catch below, so the null check after it is never the
                    // branch that skips.
                    for (int i = 0; i < count; i++)
                    {
                        marina location = DataManager.instance.marina_dictionary[reader.Read<string>("marina_" + i.ToString() + "_id")];
                        if (location != null)
                        {
                            int subcount = reader.Read<int>("marina_" + i.ToString() + "_market_prices_count");
                            for (int j = 0; j < subcount; j++)
                            {
                                try
                                {
                                    // The indexer assignment sets the saved price for each product
                                    // id, whether or not the location already lists it.
                                    location.market_prices[reader.Read<string>("marina_" + i.ToString() + "_" + j.ToString() + "_id")]
                                        = reader.Read<float>("marina_" + i.ToString() + "_" + j.ToString() + "_value");
                                }
                                catch
                                {
                                }

                            }
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    // POIs
                    int count = reader.Read<int>("port_count");
                    for (int i = 0; i < count; i++)
                    {
                        // Saved port names are looked up in marina_dictionary, so a port's prices
                        // are restored only when its name is a key there. Otherwise the indexer
                        // throws and the rest of the port section is skipped.
                        marina location = DataManager.instance.marina_dictionary[reader.Read<string>("port_" + i.ToString() + "_id")];
                        if (location != null)
                        {
                            int subcount = reader.Read<int>("port_" + i.ToString() + "_market_prices_count");
                            for (int j = 0; j < subcount; j++)
                            {
                                try
                                {
                                    location.market_prices[reader.Read<string>("port_" + i.ToString() + "_" + j.ToString() + "_id")]
                                        = reader.Read<float>("port_" + i.ToString() + "_" + j.ToString() + "_value");
                                }
                                catch
                                {
                                }

                            }
                        }
                    }
                }
                catch
                {

                }

                // Dispose runs here and again when the using block ends.
                reader.Dispose();
            }
        }
        catch
        {

        }
    }
    #endregion
    //==========================================================================================================================================================
    //====================================== Boat save functions ===============================================================================================
    //==========================================================================================================================================================

    #region BOATS
    public void save_boat(boat boat)
    {
        // The file is named by sale_index. load_boats, revert_visual_state and delete_boat all
        // rebuild the same name, so sale_index must not change between saving and loading a boat.
        string write_file = "boat_" + boat.sale_index.ToString() + ".txt";


        using (ES2Writer writer = ES2Writer.Create(write_file))
        {
            // The id is what load_boats uses to find the template in DataManager.boat_dictionary
            // to clone.
            writer.Write<string>(boat.id, "id");

            writer.Write<float>(boat.current_fuel_capacity, "current_fuel_capacity");
            writer.Write<float>(boat.current_hull_health, "current_hull_health");
            writer.Write<int>(boat.current_fish_value, "current_fish_value");
            writer.Write<int>(boat.current_fish_quota, "current_fish_quota");
            writer.Write<int>(boat.current_shellfish_quota, "current_shellfish_quota");
            writer.Write<int>(boat.current_crustacean_quota, "current_crustacean_quota");
            writer.Write<string>(boat.boat_name, "name");
            writer.Write<Color>(boat.boat_name_color, "name_color");
            writer.Write<int>(boat.boat_name_font_index, "name_font_index");
            // The flag is stored by name. On load an unknown name falls back to ui_hud.flags[0].
            writer.Write<string>(boat.material_flag.name, "material_flag_name");
            writer.Write<bool>(boat.deployed, "deployed");
            writer.Write<bool>(boat.out_of_fuel, "out_of_fuel");
            writer.Write<bool>(boat.totaled, "totaled");

            // Exactly one location form is written. A stored boat writes none, a deployed boat
            // writes a position, and a boat at a marina writes the marina name and boat point
            // index. load_boats picks the matching read by the stored and deployed flags.
            if (boat.stored)
            {
                Debug.Log(boat.title + "_stored");
            }
            else if (boat.deployed)
            {
                Debug.Log(boat.title + "_deployed");
                // The boat is reparented under GameManager.boat so that localPosition is measured
                // in that object's space, then moved back under boat_group. load_boats reverses
                // this the same way when restoring the position.
                boat.transform.SetParent(GameManager.instance.boat.transform);
                writer.Write<Vector3>(boat.transform.localPosition, "location");
                boat.transform.SetParent(GameManager.instance.boat_group.transform);
            }
            else
            {
                writer.Write<string>(boat.boat_point.marina.name, "marina_name");
                writer.Write<int>(boat.boat_point.index, "boat_point_index");
                Debug.Log(boat.title + "_" + boat.boat_point.marina.name + "_" + boat.boat_point.index.ToString());
            }

            // Each gear array is saved by slot index, as in traps_unlocked0 and traps_equipped0,
            // so read_gear_data only lines up while the arrays keep their length and order.
            write_gear_data(writer, boat.traps, "traps");
            write_gear_data(writer, boat.rigs, "rigs");
            write_gear_data(writer, boat.engine, "engine");
            write_gear_data(writer, boat.extras, "extras");


            // Material groups are tagged by group name, so two groups with the same name would
            // share tags.
            int count = boat.material_groups.Length;
            string prefix = string.Empty;
            material_group data = null;
            for (int i = 0; i < count; i++)
            {
                data = boat.material_groups[i];
                prefix = data.name;
                writer.Write<int>(data.material_index, prefix + "_material_index");
                writer.Write<Color>(data.color, prefix + "_color");
                writer.Write<Vector2>(data.scale, prefix + "_scale");
                writer.Write<int>(data.decal_index_A, prefix + "_decal_index_A");
                writer.Write<Color>(data.decal_color_A, prefix + "_decal_color_A");
                writer.Write<Vector2>(data.decal_scale_A, prefix + "_decal_scale_A");
                writer.Write<Vector2>(data.decal_offset_A, prefix + "_decal_offset_A");
                writer.Write<int>(data.decal_index_B, prefix + "_decal_index_B");
                writer.Write<Color>(data.decal_color_B, prefix + "_decal_color_B");
                writer.Write<Vector2>(data.decal_scale_B, prefix + "_decal_scale_B");
                writer.Write<Vector2>(data.decal_offset_B, prefix + "_decal_offset_B");
                writer.Write<bool>(data.materials_unlocked, prefix + "_materials_unlocked");
                writer.Write<bool>(data.decal_layer_A_unlocked, prefix + "_decal_layer_A_unlocked");
                writer.Write<bool>(data.decal_layer_B_unlocked, prefix + "_decal_layer_B_unlocked");
            }

            List<fish_data> fish_data_list = new List<fish_data>(boat.fish_inventory.Values);
            count = fish_data_list.Count;
            writer.Write<int>(count, "fish_count");
            for (int i = 0; i < count; i++)
            {
                // The quantity tag is keyed by the fish id rather than by the index, for example
                // <id>_quantity, while the id itself is stored under fish_id_i.
                prefix = fish_data_list[i].metadata.id;
                writer.Write<string>(prefix, "fish_id_" + i.ToString());
                writer.Write<int>(fish_data_list[i].quantity, prefix + "_quantity");
            }

            // Pins go to their own dat_N file with a second writer. A failure there is logged and
            // does not stop the rest of the boat file.
            try
            {
                string write_pin_file = "dat_" + boat.sale_index.ToString() + ".txt";
                using (ES2Writer writer_dat = ES2Writer.Create(write_pin_file))
                {
                    count = boat.pin_list.Count;
                    writer_dat.Write<int>(count, "pin_count");
                    pin data_pin;
                    for (int i = 0; i < count; i++)
                    {
                        data_pin = boat.pin_list[i];
                        // write_pin_data prefixes every tag with pin_<i>, so pin order in pin_list
                        // is the only link between a pin's values.
                        write_pin_data(writer_dat, data_pin, i);
                    }

                    writer_dat.Save();
                    writer_dat.Dispose();
                }


            }
            catch
            {
                Debug.Log("Pin write error");
            }

            try
            {
                writer.Write<bool>(boat.flag_repair_bonus, "flag_repair_bonus");
            }
            catch
            {

            }


            // An empty tackle slot is written as the text "null", and load_boats passes that text
            // to FishingManager.get_gear like any other id.
            try
            {
                count = boat.fishing_spots.Length;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each spot's tags end in its array index, for example locked_0 and
                        // metadata_reel_id_0.
                        writer.Write<bool>(boat.fishing_spots[i].locked, "locked_" + i.ToString());

                        if (boat.fishing_spots[i].metadata_reel == null)
                        {
                            writer.Write<string>("null", "metadata_reel_id_" + i.ToString());
                        }
                        else
                        {
                            writer.Write<string>(boat.fishing_spots[i].metadata_reel.name, "metadata_reel_id_" + i.ToString());
                        }

                        if (boat.fishing_spots[i].metadata_rod == null)
                        {
                            writer.Write<string>("null", "metadata_rod_id_" + i.ToString());
                        }
                        else
                        {
                            writer.Write<string>(boat.fishing_spots[i].metadata_rod.name, "metadata_rod_id_" + i.ToString());
                        }

                        if (boat.fishing_spots[i].metadata_line == null)
                        {
                            writer.Write<string>("null", "metadata_line_id_" + i.ToString());
                        }
                        else
                        {
                            writer.Write<string>(boat.fishing_spots[i].metadata_line.name, "metadata_line_id_" + i.ToString());
                        }

                        if (boat.fishing_spots[i].metadata_floater == null)
                        {
                            writer.Write<string>("null", "metadata_floater_id_" + i.ToString());
                        }
                        else
                        {
                            writer.Write<string>(boat.fishing_spots[i].metadata_floater.name, "metadata_floater_id_" + i.ToString());
                        }

                        if (boat.fishing_spots[i].metadata_lure == null)
                        {
                            writer.Write<string>("null", "metadata_lure_id_" + i.ToString());
                        }
                        else
                        {
                            writer.Write<string>(boat.fishing_spots[i].metadata_lure.name, "metadata_lure_id_" + i.ToString());
                        }

                        if (boat.fishing_spots[i].metadata_hook == null)
                        {
                            writer.Write<string>("null", "metadata_hook_id_" + i.ToString());
                        }
                        else
                        {
                            writer.Write<string>(boat.fishing_spots[i].metadata_hook.name, "metadata_hook_id_" + i.ToString());
                        }

                        // Per-spot health values are stored only as floats, with no bounds checked
                        // here.
                        writer.Write<float>(boat.fishing_spots[i].line_health, "line_health_" + i.ToString());
                        writer.Write<float>(boat.fishing_spots[i].reel_health, "reel_health_" + i.ToString());
                        writer.Write<float>(boat.fishing_spots[i].rod_health, "rod_health_" + i.ToString());
                    }
                }
            }
            catch
            {

            }

            try
            {
                #region NEW
                // The boat's own gear list is saved by index with id, health and tier. The loader
                // uses the tier to pick a profile from the gear's tier_list.
                count = boat.gear_inventory.Count;
                writer.Write<int>(count, "gear_inventory_count");
                for (int i = 0; i < count; i++)
                {
                    writer.Write<string>(boat.gear_inventory[i].gear_id, "gear_inventory_id_" + i.ToString());
                    writer.Write<float>(boat.gear_inventory[i].health, "gear_inventory_health_" + i.ToString());
                    writer.Write<int>(boat.gear_inventory[i].tier_index, "gear_tier_index_" + i.ToString());
                }
                #endregion
            }
            catch
            {

            }

            // Need to write these values because they were introduced later with updates, and the files already in existance would
            // breakthe load function if these variables were not set when they were first saved.
            writer.Write<bool>(boat.stored, "stored");
            // Upgrade levels and clone data are written after every optional section. The loader
            // reads them in one try, so a missing tag skips the ones after it.
            writer.Write<int>(boat.total_level, "total_level");
            writer.Write<int>(boat.crew_level, "crew_level");
            writer.Write<int>(boat.hull_level, "hull_level");
            writer.Write<int>(boat.quota_fish_level, "quota_fish_level");
            writer.Write<int>(boat.quota_crustacean_level, "quota_crustacean_level");
            writer.Write<int>(boat.quota_shellfish_level, "quota_shellfish_level");
            writer.Write<int>(boat.fuel_storage_level, "fuel_storage_level");
            writer.Write<int>(boat.fish_storage_level, "fish_storage_level");
            writer.Write<int>(boat.gear_storage_level, "gear_storage_level");
            writer.Write<float>(boat.breakdown_distance, "breakdown_distance");
            // parent_sale_index links a cloned boat to the sale index of another boat file.
            writer.Write<int>(boat.parent_sale_index, "parent_sale_index");
            writer.Write<bool>(boat.name_change_enabled, "name_change_enabled");
            writer.Write<bool>(boat.color_change_enabled, "color_change_enabled");

            // Save writes boat_N.txt. The dat_N file was already saved by its own writer above.
            writer.Save();
            writer.Dispose();
        }
    }
    /// <summary>
    /// Loads one boat per sale index from 0 to sale_count - 1, reading "boat_N.txt" and "dat_N.txt"
    /// for each. A missing or unreadable file is caught per index and logged, so gaps left by
    /// delete_boat are skipped. An id that is not in boat_dictionary is skipped the same way.
    /// </summary>
    public void load_boats()
    {
        // Each sale index is tried on its own try, so one broken boat file does not stop the
        // others from loading.
        for (int x = 0; x < GameManager.instance.sale_count; x++)
        {
            try
            {
                using (ES2Reader reader = ES2Reader.Create("boat_" + x.ToString() + ".txt"))
                {
                    #region Core stats
                    // A missing id tag throws to the per-index catch before any boat is created.
                    string boat_string = reader.Read<string>("id");

                    boat boat = null;
                    // TryGetValue sets boat to null when the id is unknown, which is how the skip
                    // branch below is reached.
                    DataManager.instance.boat_dictionary.TryGetValue(boat_string, out boat);

                    if (boat == null)
                    {
                        Debug.Log("load_boats() Error: boat id " + boat_string + " DNE.");
                        // continue leaves the using block, so the reader is disposed before the
                        // next index.
                        continue;
                    }
                    else
                    {
                        // assign sale index
                        boat.sale_index = x;

                        // instantiate boat from the template in database
                        boat = GameObject.Instantiate(boat.gameObject).GetComponent<boat>();

                        // add boat to owned list
                        DataManager.instance.owned_boats.Add(boat);

                        // access local references
                        boat.load_local_references();

                        // set parent
                        boat.transform.SetParent(GameManager.instance.boat_group.transform);

                        // From here every value goes into the instantiated clone. The template
                        // from boat_dictionary only had its sale_index set before cloning.
                        boat.current_fuel_capacity = reader.Read<float>("current_fuel_capacity");
                        boat.current_hull_health = reader.Read<float>("current_hull_health");
                        boat.current_fish_value = reader.Read<int>("current_fish_value");
                        boat.current_fish_quota = reader.Read<int>("current_fish_quota");
                        boat.current_shellfish_quota = reader.Read<int>("current_shellfish_quota");
                        boat.current_crustacean_quota = reader.Read<int>("current_crustacean_quota");
                        boat.boat_name = reader.Read<string>("name");
                        boat.boat_name_color = reader.Read<Color>("name_color");
                        boat.boat_name_font_index = reader.Read<int>("name_font_index");

                        // TryGetValue writes straight into the field and sets it to null for an
                        // unknown name, which the next check replaces with the first flag.
                        ui_hud.instance.flag_dictionary.TryGetValue(reader.Read<string>("material_flag_name"), out boat.material_flag);

                        if (boat.material_flag == null)
                        {
                            boat.material_flag = ui_hud.instance.flags[0];
                        }

                        // The deployed and stored flags read here choose which location tags are
                        // read further down.
                        boat.deployed = reader.Read<bool>("deployed");
                        boat.out_of_fuel = reader.Read<bool>("out_of_fuel");
                        boat.totaled = reader.Read<bool>("totaled");
                        #endregion

                        #region Gear
                        // read_gear_data catches its own errors, so one broken gear array does not
                        // stop the rest of the boat.
                        read_gear_data(reader, boat.traps, "traps");
                        read_gear_data(reader, boat.rigs, "rigs");
                        read_gear_data(reader, boat.engine, "engine");
                        read_gear_data(reader, boat.extras, "extras");
                        #endregion

                        #region Customization

                        // A failure partway through the groups keeps the groups already read and
                        // logs a single message.
                        int count = 0;
                        try
                        {
                            count = boat.material_groups.Length;
                            string prefix = string.Empty;
                            material_group data = null;
                            for (int i = 0; i < count; i++)
                            {
                                data = boat.material_groups[i];
                                prefix = data.name;
                                data.material_index = reader.Read<int>(prefix + "_material_index");
                                data.color = reader.Read<Color>(prefix + "_color");
                                data.scale = reader.Read<Vector2>(prefix + "_scale");
                                data.decal_index_A = reader.Read<int>(prefix + "_decal_index_A");
                                data.decal_color_A = reader.Read<Color>(prefix + "_decal_color_A");
                                data.decal_scale_A = reader.Read<Vector2>(prefix + "_decal_scale_A");
                                data.decal_offset_A = reader.Read<Vector2>(prefix + "_decal_offset_A");
                                data.decal_index_B = reader.Read<int>(prefix + "_decal_index_B");
                                data.decal_color_B = reader.Read<Color>(prefix + "_decal_color_B");
                                data.decal_scale_B = reader.Read<Vector2>(prefix + "_decal_scale_B");
                                data.decal_offset_B = reader.Read<Vector2>(prefix + "_decal_offset_B");
                                data.materials_unlocked = reader.Read<bool>(prefix + "_materials_unlocked");
                                data.decal_layer_A_unlocked = reader.Read<bool>(prefix + "_decal_layer_A_unlocked");
                                data.decal_layer_B_unlocked = reader.Read<bool>(prefix + "_decal_layer_B_unlocked");
                            }
                        }
                        catch
                        {
                            Debug.Log("load_boats() Error: boat.material_groups");
                        }

                        #endregion

                        #region Fish inventory
                        // fish_count is read without a try, so a missing tag sends this boat to
                        // the per-index catch after it was already cloned and added to
                        // owned_boats.
                        count = reader.Read<int>("fish_count");
                        if (count > 0)
                        {
                            int amount = 0;
                            metadata data = null;
                            string prefix = string.Empty;
                            for (int i = 0; i < count; i++)
                            {
                                prefix = reader.Read<string>("fish_id_" + i.ToString());
                                amount = reader.Read<int>(prefix + "_quantity");

                                // TryGetValue resets data to null for an unknown id, so an unknown
                                // fish is skipped rather than reusing the previous fish's
                                // metadata.
                                DataManager.instance.fish_dictionary.TryGetValue(prefix, out data);

                                if (data != null)
                                {
                                    boat.fish_inventory.Add(data.id, new fish_data(data, amount));
                                }
                            }
                        }

                        try
                        {
                            using (ES2Reader reader_dat = ES2Reader.Create("dat_" + x.ToString() + ".txt"))
                            {
                                count = reader_dat.Read<int>("pin_count");
                                for (int i = 0; i < count; i++)
                                {
                                    // A false return is turned into an exception so the catch
                                    // below runs the shared cleanup for any pin failure.
                                    if (!read_pin_data(reader_dat, boat, i))
                                    {
                                        throw new System.Exception();
                                    }
                                }
                                reader_dat.Dispose();
                            }

                        }
                        catch
                        {
                            // read_pin_data adds each pin to boat.pin_list before the pin is fully
                            // loaded, so free_resources has to release partly built pins as well.
                            boat.free_resources();
                            // When pins fail to load, the boat's fish inventory and fish value are
                            // cleared along with the pins.
                            boat.fish_inventory.Clear();
                            boat.current_fish_value = 0;
                        }
                        #endregion

                        #region Flag repair bonus
                        try
                        {
                            boat.flag_repair_bonus = reader.Read<bool>("flag_repair_bonus");
                        }
                        catch
                        {

                        }
                        #endregion

                        #region Rod loadout
                        try
                        {
                            string gear_id = string.Empty;
                            // Each spot has its own try, so a missing tag stops only that spot and
                            // keeps the fields already set on it.
                            count = boat.fishing_spots.Length;
                            if (count > 0)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    try
                                    {
                                        boat.fishing_spots[i].locked = reader.Read<bool>("locked_" + i.ToString());
                                        boat.fishing_spots[i].metadata_reel = FishingManager.instance.get_gear(reader.Read<string>("metadata_reel_id_" + i.ToString()));
                                        boat.fishing_spots[i].metadata_rod = FishingManager.instance.get_gear(reader.Read<string>("metadata_rod_id_" + i.ToString()));
                                        boat.fishing_spots[i].metadata_line = FishingManager.instance.get_gear(reader.Read<string>("metadata_line_id_" + i.ToString()));
                                        boat.fishing_spots[i].metadata_floater = FishingManager.instance.get_gear(reader.Read<string>("metadata_floater_id_" + i.ToString()));
                                        boat.fishing_spots[i].metadata_lure = FishingManager.instance.get_gear(reader.Read<string>("metadata_lure_id_" + i.ToString()));
                                        boat.fishing_spots[i].metadata_hook = FishingManager.instance.get_gear(reader.Read<string>("metadata_hook_id_" + i.ToString()));
                                        boat.fishing_spots[i].line_health = reader.Read<float>("line_health_" + i.ToString());
                                        boat.fishing_spots[i].reel_health = reader.Read<float>("reel_health_" + i.ToString());
                                        boat.fishing_spots[i].rod_health = reader.Read<float>("rod_health_" + i.ToString());
                                        // update_isEmpty runs last, after all of the spot's tackle
                                        // fields are assigned.
                                        boat.fishing_spots[i].update_isEmpty();
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                        #endregion
                        try
                        {
                            #region Gear inventory
                            // This section has its own try, so an older file without
                            // gear_inventory_count keeps the boat's gear list as it is.
                            count = reader.Read<int>("gear_inventory_count");
                            Debug.Log(boat.title + "_" + count);
                            if (count > 0)
                            {
                                gear_data data = null;
                                metadata_gear gear = null;
                                for (int i = 0; i < count; i++)
                                {
                                    data = new gear_data();

                                    data.gear_id = reader.Read<string>("gear_inventory_id_" + i.ToString());
                                    data.health = reader.Read<float>("gear_inventory_health_" + i.ToString());
                                    try
                                    {
                                        // Older entries without a tier tag fall back to tier 0.
                                        data.tier_index = reader.Read<int>("gear_tier_index_" + i.ToString());
                                    }
                                    catch
                                    {
                                        data.tier_index = 0;
                                    }
                                    DataManager.instance.gear_dictionary.TryGetValue(data.gear_id, out gear);
                                    data.metadata_gear = gear;
                                    // An unknown gear id leaves gear null, so this line throws.
                                    // The catch then ends the gear load, keeping the entries
                                    // already added.
                                    data.profile = gear.tier_list[data.tier_index];
                                    boat.gear_inventory.Add(data);
                                }
                            }
                            #endregion
                        }
                        catch
                        {

                        }

                        try
                        {
                            #region New (backwards compatability)
                            // these are for backwards compatability, some player save files do not have these values.
                            // These load sections in the try statements are to avoid an exception in older save game files.
                            boat.stored = reader.Read<bool>("stored");
                            // Each read here depends on the one before it, because any missing tag
                            // skips the rest of this block and leaves those fields at their
                            // template values.
                            boat.total_level = reader.Read<int>("total_level");
                            boat.crew_level = reader.Read<int>("crew_level");
                            boat.hull_level = reader.Read<int>("hull_level");
                            boat.quota_fish_level = reader.Read<int>("quota_fish_level");
                            boat.quota_crustacean_level = reader.Read<int>("quota_crustacean_level");
                            boat.quota_shellfish_level = reader.Read<int>("quota_shellfish_level");
                            boat.fuel_storage_level = reader.Read<int>("fuel_storage_level");
                            boat.fish_storage_level = reader.Read<int>("fish_storage_level");
                            boat.gear_storage_level = reader.Read<int>("gear_storage_level");
                            boat.breakdown_distance = reader.Read<float>("breakdown_distance");

                            // parent/child clones
                            boat.parent_sale_index = reader.Read<int>("parent_sale_index");
                            boat.name_change_enabled = reader.Read<bool>("name_change_enabled");
                            boat.color_change_enabled = reader.Read<bool>("color_change_enabled");
                            #endregion
                        }
                        catch
                        {

                        }


                        // A stored boat gets no placement, matching save_boat, which writes no
                        // location for it.
                        if (boat.stored)
                        {
                        }
                        else if (boat.deployed)
                        {
                            boat.transform.SetParent(GameManager.instance.boat.transform);
                            // The position is read back in GameManager.boat's space, reversing
                            // save_boat. This read is not wrapped, so a missing tag sends the boat
                            // to the per-index catch.
                            boat.transform.localPosition = reader.Read<Vector3>("location");
                            boat.transform.SetParent(GameManager.instance.boat_group.transform);
                        }
                        else
                        {
                            try
                            {
                                string marina_string = reader.Read<string>("marina_name");
                                int boat_point_index = reader.Read<int>("boat_point_index");

                                marina location = null;
                                DataManager.instance.marina_dictionary.TryGetValue(marina_string, out location);
                                if (location != null)
                                {
                                    boat_point bp = location.boat_points[boat_point_index];
                                    // The boat point's load_boat places the boat at that point.
                                    bp.load_boat(boat);
                                }
                                else
                                {
                                    Debug.Log("load_boats() Error: marina id " + marina_string + " DNE");
                                }
                            }
                            catch
                            {
                                // Any failure here, including an index outside the marina's
                                // boat_points, is logged and the boat is left without a boat
                                // point.
                                Debug.Log("load_boats() Error: marina load failed");
                            }

                        }

                        // Any boat whose boat_point is still null at this point is marked
                        // deployed, whichever branch ran above.
                        if (boat.boat_point == null)
                        {
                            boat.deployed = true;
                        }

                        // Local references are refreshed again after all state is restored, and
                        // then load and unload run in that order.
                        boat.load_local_references();
                        boat.load();
                        boat.unload();

                        reader.Dispose();
                    }
                }
            }
            catch
            {
                // A missing file for a sale index, such as one left by delete_boat, ends up here.
                Debug.Log("load_boats() Error: boat with sale index " + x + " DNE.");
            }
        }
    }
    /// <summary>
    /// Re-reads only the visual fields of a boat from its saved file, which puts them back to their
    /// saved state. There is no try around Create, so a missing file throws to the caller.
    /// </summary>
    public void revert_visual_state(boat boat)
    {
        using (ES2Reader reader = ES2Reader.Create("boat_" + boat.sale_index.ToString() + ".txt"))
        {
            #region Customization

            try
            {
                // As in load_boats, an unknown flag name falls back to ui_hud.flags[0].
                ui_hud.instance.flag_dictionary.TryGetValue(reader.Read<string>("material_flag_name"), out boat.material_flag);

                if (boat.material_flag == null)
                {
                    boat.material_flag = ui_hud.instance.flags[0];
                }

                int count = boat.material_groups.Length;
                string prefix = string.Empty;
                material_group data = null;
                for (int i = 0; i < count; i++)
                {
                    data = boat.material_groups[i];
                    prefix = data.name;
                    data.material_index = reader.Read<int>(prefix + "_material_index");
                    data.color = reader.Read<Color>(prefix + "_color");
                    data.scale = reader.Read<Vector2>(prefix + "_scale");
                    data.decal_index_A = reader.Read<int>(prefix + "_decal_index_A");
                    data.decal_color_A = reader.Read<Color>(prefix + "_decal_color_A");
                    data.decal_scale_A = reader.Read<Vector2>(prefix + "_decal_scale_A");
                    data.decal_offset_A = reader.Read<Vector2>(prefix + "_decal_offset_A");
                    data.decal_index_B = reader.Read<int>(prefix + "_decal_index_B");
                    data.decal_color_B = reader.Read<Color>(prefix + "_decal_color_B");
                    data.decal_scale_B = reader.Read<Vector2>(prefix + "_decal_scale_B");
                    data.decal_offset_B = reader.Read<Vector2>(prefix + "_decal_offset_B");
                    data.materials_unlocked = reader.Read<bool>(prefix + "_materials_unlocked");
                    data.decal_layer_A_unlocked = reader.Read<bool>(prefix + "_decal_layer_A_unlocked");
                    data.decal_layer_B_unlocked = reader.Read<bool>(prefix + "_decal_layer_B_unlocked");
                    // Unlike load_boats, each group's load is called right after its fields are
                    // set.
                    data.load();
                }


                // The name fields come after the groups, so a failure in any group leaves the
                // current name, color and font unchanged.
                boat.boat_name = reader.Read<string>("name");
                boat.boat_name_color = reader.Read<Color>("name_color");
                boat.boat_name_font_index = reader.Read<int>("name_font_index");
            }
            catch
            {
                Debug.Log("load_boats() Error: boat.material_groups");
            }

            #endregion

            reader.Dispose();
        }
    }
    /// <summary>
    /// Writes the unlocked and equipped state for each slot, with the slot index appended directly
    /// to the tag, as in rigs_unlocked2.
    /// </summary>
    public void write_gear_data(ES2Writer writer, gear_data[] data, string prefix)
    {
        int count = data.Length;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                writer.Write<bool>(data[i].unlocked, prefix + "_unlocked" + i.ToString());
                writer.Write<bool>(data[i].equipped, prefix + "_equipped" + i.ToString());
            }
        }
    }
    /// <summary>
    /// The loop is driven by the current array length. A missing tag stops at that slot, keeps the
    /// earlier slots' values, and is logged with the prefix.
    /// </summary>
    public void read_gear_data(ES2Reader reader, gear_data[] data, string prefix)
    {
        try
        {
            int count = data.Length;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    data[i].unlocked = reader.Read<bool>(prefix + "_unlocked" + i.ToString());
                    data[i].equipped = reader.Read<bool>(prefix + "_equipped" + i.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("read_gear_data Error: " + prefix);
        }
    }
    /// <summary>
    /// Every tag starts with pin_&lt;index&gt;. Only the parent pin is saved in full; for a child
    /// pin, only its position is stored.
    /// </summary>
    public void write_pin_data(ES2Writer writer, pin pin, int index)
    {
        // The gear's name is saved as the gear id, and read_pin_data looks it up in
        // DataManager.gear_dictionary.
        writer.Write<string>(pin.gear_data.metadata_gear.name, "pin_" + index.ToString() + "_gear_id");
        writer.Write<float>(pin.gear_data.health, "pin_" + index.ToString() + "_gear_health");
        writer.Write<int>(pin.gear_data.tier_index, "pin_" + index.ToString() + "_tier_index");
        writer.Write<Vector3>(pin.transform.localPosition, "pin_" + index.ToString() + "_location");
        writer.Write<string>(pin.drop_time.ToString(), "pin_" + index.ToString() + "_drop_time");
        writer.Write<int>(pin.max_payout, "pin_" + index.ToString() + "_max_payout");
        writer.Write<int>(pin.max_interval_payout, "pin_" + index.ToString() + "_max_interval_payout");
        writer.Write<bool>(pin.super_soaked, "pin_" + index.ToString() + "_super_soaked");

        if (pin.child == null)
        {
            writer.Write<bool>(false, "pin_" + index.ToString() + "_hasChild");
        }
        else
        {
            writer.Write<bool>(true, "pin_" + index.ToString() + "_hasChild");
            writer.Write<Vector3>(pin.child.transform.localPosition, "pin_" + index.ToString() + "_child_position");
        }

        List<fish_data> fish_data_list = new List<fish_data>(pin.fish_inventory.Values);
        int count = fish_data_list.Count;

        writer.Write<int>(count, "pin_" + index.ToString() + "_fish_count");
        for (int i = 0; i < count; i++)
        {
            // index is concatenated as an int here, which gives the same text as index.ToString(),
            // so the loader's tags match.
            writer.Write<string>(fish_data_list[i].metadata.id, "pin_" + index + "_" + i.ToString() + "_fish_id");
            writer.Write<int>(fish_data_list[i].quantity, "pin_" + index + "_" + i.ToString() + "_quantity");
        }
    }
    /// <summary>
    /// Returns false only when a read or setup step throws. An unknown gear id returns true without
    /// creating a pin, so that pin is dropped quietly.
    /// </summary>
    public bool read_pin_data(ES2Reader reader, boat boat, int index)
    {
        try
        {
            pin pin_data = null;
            pin child_data = null;

            string pin_id = reader.Read<string>("pin_" + index.ToString() + "_gear_id");
            int pin_tier_index = reader.Read<int>("pin_" + index.ToString() + "_tier_index");
            // When the stored drop time will not parse, the current time is used instead.
            System.DateTime pin_time = read_time(reader, "pin_" + index.ToString() + "_drop_time", System.DateTime.Now);
            int pin_max_payout = reader.Read<int>("pin_" + index.ToString() + "_max_payout");
            int pin_max_interval_payout = reader.Read<int>("pin_" + index.ToString() + "_max_interval_payout");
            bool pin_super_soaked = reader.Read<bool>("pin_" + index.ToString() + "_super_soaked");

            metadata_gear gear = null;
            DataManager.instance.gear_dictionary.TryGetValue(pin_id, out gear);
            if (gear != null)
            {
                // The pin comes from the object pool and is added to pin_list before its remaining
                // fields are loaded.
                pin_data = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                pin_data.drop_time = pin_time;
                pin_data.max_payout = pin_max_payout;
                pin_data.max_interval_payout = pin_max_interval_payout;
                pin_data.boat = boat;
                pin_data.super_soaked = pin_super_soaked;
                boat.pin_list.Add(pin_data);

                bool hasChild = reader.Read<bool>("pin_" + index.ToString() + "_hasChild");
                if(hasChild)
                {
                    // The child pin is taken from the same pool and copies the parent's time,
                    // payouts and soak state.
                    child_data = ObjectManager.instance.pin.GetPooledObject().GetComponent<pin>();
                    child_data.drop_time = pin_time;
                    child_data.max_payout = pin_max_payout;
                    child_data.max_interval_payout = pin_max_interval_payout;
                    child_data.boat = boat;
                    child_data.super_soaked = pin_super_soaked;
                    child_data.load_metadata(gear, null);
                    child_data.gear_data.tier_index = pin_tier_index;

                }

                pin_data.transform.SetParent(GameManager.instance.pins.transform);
                pin_data.transform.localPosition = reader.Read<Vector3>("pin_" + index.ToString() + "_location");
                // load_metadata runs before tier_index is set, so the tier read from the file
                // replaces whatever load_metadata assigned.
                pin_data.load_metadata(gear, null);
                pin_data.gear_data.tier_index = pin_tier_index;
                try
                {
                    pin_data.gear_data.health = reader.Read<float>("pin_" + index.ToString() + "_gear_health");
                }
                catch
                {
                    // Files without a health tag give the pin full health of 1.0.
                    pin_data.gear_data.health = 1.0f;
                }


                if(hasChild)
                {
                    pin_data.child = child_data;
                    child_data.transform.SetParent(GameManager.instance.pins.transform);
                    child_data.transform.localPosition = reader.Read<Vector3>("pin_" + index.ToString() + "_child_position");

                    // Parent and child share one gear_data object and point at each other through
                    // child, so changing one pin's gear health changes the other's.
                    child_data.gear_data = pin_data.gear_data;
                    child_data.child = pin_data;
                }


                // fish inventory
                int fish_count = reader.Read<int>("pin_" + index.ToString() + "_fish_count");
                string fish_id = string.Empty;
                int qty = 0;
                metadata metadata = null;
                for (int i = 0; i < fish_count; i++)
                {
                    fish_id = reader.Read<string>("pin_" + index.ToString() + "_" + i.ToString() + "_fish_id");
                    qty = reader.Read<int>("pin_" + index.ToString() + "_" + i.ToString() + "_quantity");
                    DataManager.instance.fish_dictionary.TryGetValue(fish_id, out metadata);

                    if(metadata != null)
                    {
                        // Parent and child each get their own fish_data object with the same
                        // quantity.
                        pin_data.fish_inventory.Add(metadata.id, new fish_data(metadata, qty));

                        if(hasChild)
                        {
                            child_data.fish_inventory.Add(metadata.id, new fish_data(metadata, qty));
                        }
                    }
                }
            }
        }
        catch
        {
            Debug.Log("read_pin_data() Error: continuing");
            return false;
        }

        return true;
    }
    /// <summary>
    /// A null contract writes false under prefix_active and returns. Otherwise the marina name,
    /// rewards and orders follow.
    /// </summary>
    public void write_contract_data(ES2Writer writer, contract data, string prefix)
    {
        if (data == null)
        {
            writer.Write<bool>(false, prefix + "_active");
            return;
        }
        else
        {
            writer.Write<bool>(true, prefix + "_active");
        }

        writer.Write<string>(data.marina.name, prefix + "_marina_id");
        writer.Write<int>(data.reward_exp, prefix + "_reward_exp");
        writer.Write<int>(data.reward_cash, prefix + "_reward_cash");

        // Orders are written by enumeration index. The loader rebuilds them through add_order, so
        // their order in the file does not matter.
        List<order> order_list = new List<order>(data.order_dictionary.Values);
        int count = order_list.Count;

        writer.Write<int>(count, prefix + "_order_count");
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                writer.Write<string>(order_list[i].metadata.id, prefix + "_metadata_id_" + i.ToString());
                writer.Write<int>(order_list[i].total_quantity, prefix + "_total_quantity_" + i.ToString());
                writer.Write<int>(order_list[i].current_quantity, prefix + "_current_quantity_" + i.ToString());
            }
        }
    }
    /// <summary>
    /// Builds a fresh contract from the prefixed tags and assigns it to the CareerManager slot
    /// chosen by the prefix. Any failure is logged and leaves that slot unchanged.
    /// </summary>
    public void read_contract_data(ES2Reader reader, string prefix)
    {
        try
        {
            bool active = reader.Read<bool>(prefix + "_active");

            if (!active)
            {
                return;
            }

            contract data = new contract();
            // The indexer throws for a marina name that is not in marina_dictionary, which
            // abandons the whole contract.
            data.marina = DataManager.instance.marina_dictionary[reader.Read<string>(prefix + "_marina_id")];
            data.reward_exp = reader.Read<int>(prefix + "_reward_exp");
            data.reward_cash = reader.Read<int>(prefix + "_reward_cash");

            int count = reader.Read<int>(prefix + "_order_count");
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    var order_data = new order();
                    // An unknown fish id throws here too, so one missing fish drops the entire
                    // contract rather than just that order.
                    order_data.metadata = DataManager.instance.fish_dictionary[reader.Read<string>(prefix + "_metadata_id_" + i.ToString())];
                    order_data.total_quantity = reader.Read<int>(prefix + "_total_quantity_" + i.ToString());
                    order_data.current_quantity = reader.Read<int>(prefix + "_current_quantity_" + i.ToString());
                    data.add_order(order_data);
                }
            }

            // Only the three known prefixes are assigned. Any other prefix builds the contract and
            // then drops it.
            switch (prefix)
            {
                case "contract_A":
                    CareerManager.instance.contract_A = data;
                    break;
                case "contract_B":
                    CareerManager.instance.contract_B = data;
                    break;
                case "contract_C":
                    CareerManager.instance.contract_C = data;
                    break;
            }
        }
        catch
        {
            Debug.Log("read_contract_data Error: " + prefix);
        }
    }

    /// <summary>
    /// The text "empty" marks an unset slot. The prefix is joined with no separator, so callers
    /// pass a prefix that already ends in an underscore.
    /// </summary>
    public void write_fishing_profile_data(ES2Writer writer, fishing_profile profile, string prefix)
    {
        if (profile.metadata_reel != null)
        {
            writer.Write<string>(profile.metadata_reel.name, prefix + "reel_id");
        }
        else
        {
            writer.Write<string>("empty", prefix + "reel_id");
        }

        if (profile.metadata_rod != null)
        {
            writer.Write<string>(profile.metadata_rod.name, prefix + "rod_id");
        }
        else
        {
            writer.Write<string>("empty", prefix + "rod_id");
        }

        if (profile.metadata_lure != null)
        {
            writer.Write<string>(profile.metadata_lure.name, prefix + "lure_id");
        }
        else
        {
            writer.Write<string>("empty", prefix + "lure_id");
        }

        if (profile.metadata_line != null)
        {
            writer.Write<string>(profile.metadata_line.name, prefix + "line_id");
        }
        else
        {
            writer.Write<string>("empty", prefix + "line_id");
        }
    }
    /// <summary>
    /// A slot saved as "empty" is not cleared and keeps its current gear. An id that is not in
    /// FishingManager.gear_dictionary is ignored by its own try, so the later slots still load.
    /// </summary>
    public void read_fishing_profile_data(ES2Reader reader, fishing_profile profile, string prefix)
    {
        try
        {
            string gear_string = string.Empty;

            gear_string = reader.Read<string>(prefix + "reel_id");
            if (gear_string != "empty")
            {
                try
                {
                    profile.metadata_reel = FishingManager.instance.gear_dictionary[gear_string];
                }
                catch
                {

                }



            }

            gear_string = reader.Read<string>(prefix + "rod_id");
            if (gear_string != "empty")
            {
                try
                {
                    profile.metadata_rod = FishingManager.instance.gear_dictionary[gear_string];
                }
                catch
                {

                }


            }

            gear_string = reader.Read<string>(prefix + "lure_id");
            if (gear_string != "empty")
            {
                try
                {
                    profile.metadata_lure = FishingManager.instance.gear_dictionary[gear_string];
                }
                catch
                {

                }

            }

            gear_string = reader.Read<string>(prefix + "line_id");
            if (gear_string != "empty")
            {
                try
                {
                    profile.metadata_line = FishingManager.instance.gear_dictionary[gear_string];
                }
                catch
                {

                }
            }
        }
        catch
        {
            Debug.Log("read_fishing_profile_data Error: " + prefix);
        }

    }




    /// <summary>
    /// Removes both save files for the boat's sale index and destroys the boat. This leaves a gap
    /// in the numbering, which load_boats skips because a missing file is caught per index.
    /// </summary>
    public void delete_boat(boat boat)
    {
        // delete the save file
        if (ES2.Exists("boat_" + boat.sale_index.ToString() + ".txt"))
        {
            ES2.Delete("boat_" + boat.sale_index.ToString() + ".txt");
        }

        // delete the pin save file
        if (ES2.Exists("dat_" + boat.sale_index.ToString() + ".txt"))
        {
            ES2.Delete("dat_" + boat.sale_index.ToString() + ".txt");
        }

        // free the resources
        boat.free_resources();
        // The boat controls are unloaded after the boat's resources are freed and before the boat
        // is removed and destroyed.
        GameManager.instance.rig_boat_controls.unload();

        // remove the boat from owned list
        DataManager.instance.owned_boats.Remove(boat);

        // destroy the referenced objects
        Destroy(boat.cull_sensor.gameObject);
        // The cull sensor is destroyed on its own before the boat's GameObject.
        Destroy(boat.gameObject);
    }
    #endregion

}
