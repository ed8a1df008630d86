/*
 * Keeps one scene-wide HUD object that holds the game's UI asset references and drives a menu
 * state machine. Awake numbers every flag and material entry by its array position, builds a name
 * lookup for flags and sorts them into country, state and novelty lists. switch_menu runs a
 * coroutine that stores the previous state, puts a large set of panels, cameras, world objects,
 * water and audio into one fixed baseline, and then turns on only what the new state needs. back
 * reads the current state and either saves and calls switch_menu with a target state, opens a
 * dialog instead, or does nothing. The three remembered states (gameplay, pre-purchase and
 * previous) link the two routines, and get_flag, get_star and get_icon are small lookups used for
 * display.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ui_hud : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this field to the component that is awakening, so it stays null until some
	/// ui_hud has run Awake. If several exist, the one that ran Awake last is the one stored.
	/// </summary>
	public static ui_hud instance;

    [Header("Material References")]
    public material_selection[] woods, metals, fabrics, plastics;
    /// <summary>
    /// Flags are the single source for the dictionary and the three typed lists. Like the material
    /// arrays, each flag's index is set to its array position in Awake, so flags[f.index] gives
    /// back f.
    /// </summary>
    public material_flag[] flags;
    /// <summary>
    /// Keyed by each flag's name and filled in Awake with Dictionary.Add, which throws an
    /// ArgumentException on a repeated key. If two flags share a name, Awake stops at the second
    /// one, and the flags after it are not indexed or listed.
    /// </summary>
    public Dictionary<string, material_flag> flag_dictionary;
    /// <summary>
    /// Filled in flags-array order. A flag whose type is none of country, state or novelty is added
    /// to the dictionary but to none of these lists.
    /// </summary>
    public List<material_flag> flags_country, flags_state, flags_novelty;
    public Texture[] decals;
    public TMP_FontAsset[] fonts;
    public Material material_paravene, material_dredge, material_net, material_long_line;
    public Material material_light_on, material_light_off;
    public Material material_zone_surge, material_zone_full, material_zone_healthy, material_zone_low;

    [Header("Icon References")]
    public Sprite icon_stars_1;
    public Sprite icon_stars_2, icon_stars_3, icon_stars_4, icon_stars_5;
    public Sprite icon_boat_point_locked, icon_boat_point_empty, icon_boat_point_docked;
    public Sprite icon_boat_point_auto_soak, icon_boat_point_auto_soak_finished;    
    public Sprite icon_cash, icon_gold, icon_keys, icon_tablet, icon_repair, icon_market_average;    
    public Sprite icon_arrow_up_1, icon_arrow_up_2, icon_arrow_up_3;
    public Sprite icon_arrow_down_1, icon_arrow_down_2, icon_arrow_down_3;    
    /// <summary>
    /// get_icon returns icon_trap for trap gear and icon_longline for long-line gear.
    /// </summary>
    public Sprite icon_trap, icon_longline, icon_rig;
    public Sprite icon_info;
    public Sprite icon_pier, icon_chest, icon_crate, icon_check;
    public Sprite icon_flag, icon_anchor, icon_lighthouse, icon_oil_derrick;
    public Sprite icon_freezer_trawler, icon_fishing, icon_locked, icon_plus;

    [Header("Menus")]
    public menu_state gameplay_menu_state, pre_purchase_menu_state, prev_menu_state, menu_state;
    public background background;
    public boat_controls boat_controls;
    public fishing_controls fishing_controls;
    public main_menu main_menu;
    public dock dock;
    public top_bar top_bar;
    public results results;
    public map_menu map_menu;
    public purchase purchase;
    public shop shop;
    public info_stripe info_stripe;
    public overlay overlay;
    public tools tools;
    public transfer transfer;
    public screenshot screenshot;
    public marina_selection marina_selection;
    public tacklebox tacklebox;
    public aquarium aquarium;
    public help_menu help_menu;
    public dinghy_menu dinghy_menu;
    public minigame_menu minigame_menu;
    public drone_controls drone_controls;

    /// <summary>
    /// Because of the index loops below, the inspector order of flags and materials must stay
    /// stable once saved data refers to those indices.
    /// </summary>
    public void Awake()
    {
        instance = this;

        // The dictionary and lists are created here rather than kept from the inspector. Code that
        // reads them before this Awake runs gets null.
        flag_dictionary = new Dictionary<string, material_flag>();
        flags_country = new List<material_flag>();
        flags_state = new List<material_flag>();
        flags_novelty = new List<material_flag>();

        // Example: flags [A country, B state, C country] gives indices 0, 1, 2, country list [A,
        // C] and state list [B].
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].index = i;
            this.flag_dictionary.Add(flags[i].name, flags[i]);

            // A type with no matching case falls through without being added to any list, as noted
            // on the list field.
            switch (flags[i].type)
            {
                case flag_type.country:
                    flags_country.Add(flags[i]);
                break;
                case flag_type.state:
                    flags_state.Add(flags[i]);
                break;
                case flag_type.novelty:
                    flags_novelty.Add(flags[i]);
                break;
            }
        }

        // The four material loops are independent of each other and of the flag loop, so their
        // order does not matter.
        for (int i = 0; i < woods.Length; i++)
		{
			woods[i].index = i;
		}

        for (int i = 0; i < metals.Length; i++)
        {
            metals[i].index = i;
        }

        for (int i = 0; i < plastics.Length; i++)
        {
            plastics[i].index = i;
        }

        for (int i = 0; i < fabrics.Length; i++)
        {
            fabrics[i].index = i;
        }
    }

    /// <summary>
    /// StartCoroutine runs switch_menu_routine at once, up to its first yield, and then returns.
    /// The baseline reset and most of the state's setup are therefore finished when switch_menu
    /// returns. Only the steps after a yield (boat engine start, map camera swap, pop-up) run in a
    /// later frame. Unity only starts coroutines on an active object, and it stops them if this
    /// object is deactivated.
    /// </summary>
    public void switch_menu(menu_state state)
    {
        StartCoroutine(switch_menu_routine(state));
    }

    /// <summary>
    /// Nothing here stops an earlier routine that is still waiting at a yield. Two quick switches
    /// can both finish their delayed steps, in the order their waits end.
    /// </summary>
    public IEnumerator switch_menu_routine(menu_state state)
    {
        // prev_menu_state is stored before it is overwritten, so back from loot, screenshot and
        // auto_soak can return to where the player was. Switching to the state already active
        // makes prev and current equal.
        this.prev_menu_state = this.menu_state;
        this.menu_state = state;

        // From here down to the lowpass call is the baseline that every switch applies first.
        // Scene objects and panels are hidden, the top bar and background are shown, the touch
        // input box is cleared and the orbit camera is enabled. Each case below then only turns
        // things on, so any panel a case does not mention stays hidden.
        GameManager.instance.boat_range.SetActive(false);
        GameManager.instance.loot_scene.gameObject.SetActive(false);
        GameManager.instance.aquarium_scene.gameObject.SetActive(false);
        GameManager.instance.map.gameObject.SetActive(false);
        GameManager.instance.shop.SetActive(false);
        GameManager.instance.rig_camera.enable_orbit_cam();
        // Passing null clears the camera's input area. Only the boat, customize, screenshot and
        // drone cases register a new one, so every other state has no camera drag input.
        GameManager.instance.rig_camera.register_touchbox(null);
        GameManager.instance.rig_camera.skybox.enabled = true;
        top_bar.gameObject.SetActive(true);
        // The top bar is reloaded on every switch, even for states that hide it again below.
        top_bar.load_metadata();
        background.gameObject.SetActive(true);
        shop.gameObject.SetActive(false);
        transfer.gameObject.SetActive(false);
        screenshot.gameObject.SetActive(false);
        tools.gameObject.SetActive(false);
        boat_controls.gameObject.SetActive(false);
        dock.gameObject.SetActive(false);
        dock.dock_boat.gameObject.SetActive(false);
        // The upgrade panel and marina selection are closed through their own unload methods
        // rather than SetActive. Any cleanup those methods do also runs on every switch.
        dock.upgrade.unload();
        dock.maintenance.gameObject.SetActive(false);
        dock.dock_navigation.gameObject.SetActive(false);
        map_menu.gameObject.SetActive(false);
        transfer.gameObject.SetActive(false);
        results.gameObject.SetActive(false);
        tacklebox.gameObject.SetActive(false);
        main_menu.gameObject.SetActive(false);
        main_menu.home.gameObject.SetActive(false);
        main_menu.store.SetActive(false);
        main_menu.journal.gameObject.SetActive(false);
        main_menu.multiplayer.SetActive(false);
        main_menu.settings.gameObject.SetActive(false);
        main_menu.career.gameObject.SetActive(false);
        main_menu.settings.gameObject.SetActive(false);
        main_menu.contract_selection.gameObject.SetActive(false);
        marina_selection.unload();
        main_menu.market_prices.gameObject.SetActive(false);
        purchase.gameObject.SetActive(false);
        purchase.gold.gameObject.SetActive(false);
        purchase.chests.gameObject.SetActive(false);
        purchase.subscription.gameObject.SetActive(false);
        purchase.earn_gold.gameObject.SetActive(false);
        purchase.blue_chip.gameObject.SetActive(false);
        fishing_controls.gameObject.SetActive(false);
        // The pop-up overlay is hidden here. Only the map and auto_soak cases show it again, and
        // they do so 0.1618 seconds later.
        overlay.pop_up.gameObject.SetActive(false);
        overlay.tacklebox_menu.gameObject.SetActive(false);
        aquarium.gameObject.SetActive(false);
        help_menu.gameObject.SetActive(false);
        dinghy_menu.gameObject.SetActive(false);
        minigame_menu.gameObject.SetActive(false);
        drone_controls.gameObject.SetActive(false);
        GameManager.instance.drone_controller.gameObject.SetActive(false);
        
		// The map camera is disabled and the rig's root camera enabled by default. The map and
		// auto_soak cases swap them back. The Cinemachine default blend is reset to 0.618 seconds.
		// Cases that set it to 0 get a hard cut instead of a blended camera move.
		GameManager.instance.map.camera_map.enabled            = false;
		GameManager.instance.rig_camera.root_cam.enabled = true;
		GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0.618f;

        // Water, boats and the dock davit baseline are set for the in-world view. The map and
        // auto_soak cases turn the water off again, and cases that call turn_off_boats hide the
        // boats.
        GameManager.instance.water.SetActive(true);
        GameManager.instance.water_collider.SetActive(true);
        DataManager.instance.turn_on_boats();
        DataManager.instance.disable_davit_sensors();
        // A lowpass value of 1000 is the baseline. In-world cases raise it to 22000. The main
        // menu, purchase, help, aquarium, map and auto_soak states keep 1000.
        AudioManager.instance.set_lowpass(1000);

        // The switch reads the field, which now equals state. A state with no case here gets only
        // the baseline above.
        switch (this.menu_state)
        {
            // The loot view cuts straight to the loot scene: blend time 0, the rig is disabled and
            // then pointed at the loot scene before it opens. The top bar and background are
            // hidden so the scene fills the screen. gameplay_menu_state is not changed, and back
            // returns to prev_menu_state.
            case menu_state.loot:
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.disable();
                GameManager.instance.rig_camera.track(GameManager.instance.loot_scene.transform);
                GameManager.instance.loot_scene.open();
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                break;
            // Driving mode. This state is stored as gameplay_menu_state, so closing the main menu
            // or the map comes back here. Boat physics are reset and the avatar is placed before
            // the camera starts tracking the boat. The boat touchbox takes camera drags, and dock
            // sensors are enabled. The baseline's reset_physics order matters because tracking
            // starts from the boat's position.
            case menu_state.boat:
                map_menu.enable_waypoint_tracking();
                DataManager.instance.turn_on_boats();
                GameManager.instance.rig_boat_controls.reset_physics();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.current_boat.update_avatar_position();
                AudioManager.instance.set_lowpass(22000);                
                top_bar.button_back.SetActive(false);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.track(GameManager.instance.current_boat.transform);
                GameManager.instance.rig_camera.register_touchbox(boat_controls.touchbox);
                gameplay_menu_state = state;
                DataManager.instance.enable_dock_sensors();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.rig_camera.update_camera_mode();
                // The orbit distance comes from the current boat's min_camera_zoom, so each boat
                // opens at its own closest zoom.
                GameManager.instance.rig_camera.orbit_target(GameManager.instance.current_boat.min_camera_zoom);
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                boat_controls.load_metadata();
                boat_controls.gameObject.SetActive(true);
                // The baseline turned davit sensors off. They come back only for a boat flagged
                // dinghy or super_dinghy.
                if (GameManager.instance.current_boat.dinghy || GameManager.instance.current_boat.super_dinghy)
                {
                    DataManager.instance.enable_davit_sensors();
                }
                // Resetting gear_index puts the tools selection back to its first gear each time
                // the boat view opens.
                tools.gear_index = 0;
                // switch_menu returns to its caller at this yield, so the caller's next lines run
                // before the engine starts at the end of the frame. back's fishing_cast path
                // relies on this when it calls rig_fishing.close after switching.
                yield return new WaitForEndOfFrame();
                GameManager.instance.current_boat.start_engine();
                break;
            // The cast, reel and results states share one setup. They keep the world and camera on
            // and only reload the fishing controls data. They do not change gameplay_menu_state.
            case menu_state.fishing_cast:
            case menu_state.fishing_reel:
            case menu_state.fishing_results:
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);            
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                fishing_controls.load_metadata();
                break;
            // Opening the dock is the only place pre_purchase_menu_state is written. Until the
            // dock has opened once, leaving a purchase screen returns to that field's default
            // value. Sensors are switched off here, while the boat case switches them on.
            // camera_index is set before update_camera_mode so the new mode uses index 1.
            case menu_state.dock:
                this.pre_purchase_menu_state = menu_state.dock;
                map_menu.enable_waypoint_tracking();
                GameManager.instance.rig_camera.gameObject.SetActive(true);              
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                dock.load_metadata();
                gameplay_menu_state = state;
                dock.gameObject.SetActive(true);
                DataManager.instance.disable_dock_sensors();
                GameManager.instance.rig_camera.camera_index = 1;
                GameManager.instance.rig_camera.update_camera_mode();
                background.gameObject.SetActive(false);
                dock.dock_boat.gameObject.SetActive(true);
                // The navigation panel appears only when the current boat point's index is not 0.
                // Index 0 leaves it hidden, and index 2 shows it.
                if (GameManager.instance.current_boat_point.index != 0)
                {
                    dock.dock_navigation.gameObject.SetActive(true);
                }

                break;
            // Gear is recalculated before the upgrade panel loads its data, and snap_gear_capacity
            // runs after load_metadata. The upgrade panel therefore starts from the boat's current
            // gear. The camera lerps to the boat instead of cutting.
            case menu_state.dock_upgrade:
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.current_boat.calculate_gear();
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.lerp(GameManager.instance.current_boat.transform);
                gameplay_menu_state = state;
                background.gameObject.SetActive(false);
                dock.gameObject.SetActive(true);
                dock.upgrade.gameObject.SetActive(true);
                dock.upgrade.load_metadata();
                dock.upgrade.snap_gear_capacity();
                break;
            // This uses the same camera and panels as dock_upgrade but does not reload the panel
            // or recalculate gear. The content stays as dock_upgrade left it.
            case menu_state.dock_upgrade_selection:
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.lerp(GameManager.instance.current_boat.transform);
                gameplay_menu_state = state;
                background.gameObject.SetActive(false);
                dock.gameObject.SetActive(true);
                dock.upgrade.gameObject.SetActive(true);
                break;
            // Home and settings are hidden on the top bar while the top bar itself stays visible,
            // so the player can only leave through back. Drags on the customize touchbox drive the
            // camera. The panel's data is loaded after it is made active.
            case menu_state.dock_customize:
                top_bar.button_home.SetActive(false);
                top_bar.button_settings.SetActive(false);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.lerp(GameManager.instance.current_boat.transform);
                gameplay_menu_state = state;
                background.gameObject.SetActive(false);
                dock.gameObject.SetActive(true);
                dock.customize.gameObject.SetActive(true);
                GameManager.instance.rig_camera.register_touchbox(dock.customize.touchbox);
                dock.customize.load_metadata();
                break;
            // This keeps the customize panel and its touchbox but tracks the boat instead of
            // lerping and skips load_metadata, so the current selection data is kept.
            case menu_state.dock_customize_selection:
                top_bar.button_home.SetActive(false);
                top_bar.button_settings.SetActive(false);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.track(GameManager.instance.current_boat.transform);
                gameplay_menu_state = state;
                background.gameObject.SetActive(false);
                dock.gameObject.SetActive(true);
                dock.customize.gameObject.SetActive(true);
                GameManager.instance.rig_camera.register_touchbox(dock.customize.touchbox);
                break;
            // Maintenance data is loaded before its panel is shown, and the camera cuts to
            // tracking the boat.
            case menu_state.dock_maintenance:
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                dock.maintenance.load_metadata();
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.track(GameManager.instance.current_boat.transform);
                gameplay_menu_state = state;
                background.gameObject.SetActive(false);
                dock.gameObject.SetActive(true);
                dock.maintenance.gameObject.SetActive(true);
                break;
            // The world is hidden and the separate shop scene shown in its place. The boats are
            // turned off, and the camera cuts to the shop transform. The Cinemachine FreeLook axes
            // are set directly: X to 130 degrees around the target and Y to 0.3 of its 0–1
            // vertical range. The shop view therefore always opens from the same angle.
            case menu_state.shop:
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                gameplay_menu_state = state;
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.rig_camera.camera_index = 1;
                GameManager.instance.rig_camera.update_camera_mode();
                shop.gameObject.SetActive(true);
                shop.load_metadata();
                
                // These axis values replace whatever orbit the player left in the last shop visit.
                GameManager.instance.rig_camera.vcam_freelook.m_XAxis.Value =  130;
                GameManager.instance.rig_camera.vcam_freelook.m_YAxis.Value = 0.3f;
                GameManager.instance.shop.SetActive(true);
                background.gameObject.SetActive(false);
                GameManager.instance.rig_camera.track(GameManager.instance.shop.transform);
                break;
            // Map mode. The boat is moved to the scene root, and back puts it under boat_group
            // again. The rig, minimap and map cameras are turned off, and the map camera comes
            // back on after one end-of-frame wait. Terrain colliders, chest spawn checks and
            // turn_off_boats(true) follow. Fog, water and the skybox are turned off, and the map
            // snaps to the rig target's position.
            case menu_state.map:
                overlay.black_flash();
                background.gameObject.SetActive(false);
                GameManager.instance.world.SetActive(false);
                // The null check lets the map open when no boat is loaded. back checks again
                // before putting the boat back under its parent.
                if (GameManager.instance.current_boat != null)
                {
                    GameManager.instance.current_boat.transform.SetParent(null);
                }
                GameManager.instance.rig_camera.minimap_cam.gameObject.SetActive(false);
                GameManager.instance.map.camera_map.gameObject.SetActive(false);
                // switch_menu has already returned to its caller here. Everything below runs at
                // the end of this frame, and the pop-up appears 0.1618 seconds after that.
                yield return new WaitForEndOfFrame();
                GameManager.instance.map.camera_map.gameObject.SetActive(true);
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_on_terrain_colliders();
                DataManager.instance.check_chest_spawn();
                DataManager.instance.turn_off_boats(true);
                RenderSettings.fog = false;
                GameManager.instance.water.SetActive(false);
                GameManager.instance.water_collider.SetActive(false);
                GameManager.instance.rig_camera.root_cam.enabled                 = false;
                GameManager.instance.map.camera_map.enabled                      = true;
                GameManager.instance.map.gameObject.SetActive(true);
                // The map centres on the rig's current target, and the rig keeps tracking that
                // target, so the map opens over the boat or whatever the camera last followed.
                GameManager.instance.map.snap(GameManager.instance.rig_camera.target.position);
                GameManager.instance.rig_camera.track(GameManager.instance.rig_camera.target);
                map_menu.gameObject.SetActive(true);
                map_menu.load_metadata();
                GameManager.instance.rig_camera.skybox.enabled = false;
                yield return new WaitForSeconds(0.1618f);
                overlay.pop_up.gameObject.SetActive(true);
                break;
            // Each time home is shown, membership and the time_hack_detector check run before the
            // menu loads. The rig camera, boats and world are hidden. Of the five tab quads only
            // home's is shown. The baseline does not touch these quads, so each main menu case
            // sets all five.
            case menu_state.main_menu_home:
                GameManager.instance.check_membership();
                GameManager.instance.time_hack_detector.ForceCheck();
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.home.gameObject.SetActive(true);
                main_menu.home.load_metadata();
                main_menu.button_store_quad.gameObject.SetActive(false);
                main_menu.button_marinas_quad.gameObject.SetActive(false);
                main_menu.button_home_quad.gameObject.SetActive(true);
                main_menu.button_multiplayer_quad.gameObject.SetActive(false);
                main_menu.button_career_quad.gameObject.SetActive(false);
                break;
            // The store tab shows only the store quad. Unlike home, journal and career, the store
            // panel has no load_metadata call here.
            case menu_state.main_menu_store:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.store.SetActive(true);
                main_menu.button_store_quad.gameObject.SetActive(true);
                main_menu.button_marinas_quad.gameObject.SetActive(false);
                main_menu.button_home_quad.gameObject.SetActive(false);
                main_menu.button_multiplayer_quad.gameObject.SetActive(false);
                main_menu.button_career_quad.gameObject.SetActive(false);
                break;
            // The journal tab shows button_marinas_quad as its selected quad and loads its data
            // after the panel is active.
            case menu_state.main_menu_journal:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.journal.gameObject.SetActive(true);
                main_menu.journal.load_metadata();
                main_menu.button_store_quad.gameObject.SetActive(false);
                main_menu.button_marinas_quad.gameObject.SetActive(true);
                main_menu.button_home_quad.gameObject.SetActive(false);
                main_menu.button_multiplayer_quad.gameObject.SetActive(false);
                main_menu.button_career_quad.gameObject.SetActive(false);
                break;
            // The multiplayer tab turns on only its panel and quad. It loads no data.
            case menu_state.main_menu_multiplayer:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.multiplayer.SetActive(true);
                main_menu.button_store_quad.gameObject.SetActive(false);
                main_menu.button_marinas_quad.gameObject.SetActive(false);
                main_menu.button_home_quad.gameObject.SetActive(false);
                main_menu.button_multiplayer_quad.gameObject.SetActive(true);
                main_menu.button_career_quad.gameObject.SetActive(false);
                break;
            // career.load_metadata runs before the panel is shown, which is the reverse of the
            // journal order.
            case menu_state.main_menu_career:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.career.load_metadata();
                main_menu.career.gameObject.SetActive(true);
                main_menu.button_store_quad.gameObject.SetActive(false);
                main_menu.button_marinas_quad.gameObject.SetActive(false);
                main_menu.button_home_quad.gameObject.SetActive(false);
                main_menu.button_multiplayer_quad.gameObject.SetActive(false);
                main_menu.button_career_quad.gameObject.SetActive(true);
                break;
            // The career selection keeps the career panel and quad but skips load_metadata, so the
            // data from main_menu_career stays. back goes to main_menu_career.
            case menu_state.main_menu_career_selection:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.career.gameObject.SetActive(true);
                main_menu.button_store_quad.gameObject.SetActive(false);
                main_menu.button_marinas_quad.gameObject.SetActive(false);
                main_menu.button_home_quad.gameObject.SetActive(false);
                main_menu.button_multiplayer_quad.gameObject.SetActive(false);
                main_menu.button_career_quad.gameObject.SetActive(true);
                break;
            // The settings case does not set the tab quads, so they keep whatever the previous
            // main menu case left.
            case menu_state.main_menu_settings:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                main_menu.gameObject.SetActive(true);
                main_menu.settings.gameObject.SetActive(true);
                break;
            // The market prices case does not deactivate the rig camera, so the camera stays in
            // whatever active state the previous state left. back goes to main_menu_home.
            case menu_state.main_menu_market_prices:
                DataManager.instance.turn_off_boats(false);
                main_menu.gameObject.SetActive(true);
                GameManager.instance.world.SetActive(false);
                main_menu.market_prices.gameObject.SetActive(true);
                main_menu.market_prices.load_metadata();
                break;
            // Each purchase case shows its own tab and only its own quad, then calls
            // purchase.load_metadata last, once the tab is active. back from any of the five goes
            // to pre_purchase_menu_state.
            case menu_state.purchase_gold:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                purchase.gameObject.SetActive(true);
                purchase.gold.gameObject.SetActive(true);
                purchase.button_gold_quad.gameObject.SetActive(true);
                purchase.button_chests_quad.gameObject.SetActive(false);
                purchase.button_subscription_quad.gameObject.SetActive(false);
                purchase.button_earn_gold_quad.gameObject.SetActive(false);
                purchase.button_blue_chip_quad.gameObject.SetActive(false);
                purchase.load_metadata();
                break;
            case menu_state.purchase_chest:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                purchase.gameObject.SetActive(true);
                purchase.chests.gameObject.SetActive(true);
                purchase.button_gold_quad.gameObject.SetActive(false);
                purchase.button_chests_quad.gameObject.SetActive(true);
                purchase.button_subscription_quad.gameObject.SetActive(false);
                purchase.button_earn_gold_quad.gameObject.SetActive(false);
                purchase.button_blue_chip_quad.gameObject.SetActive(false);
                purchase.load_metadata();
                break;
            case menu_state.purchase_subscription:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                purchase.gameObject.SetActive(true);
                purchase.subscription.gameObject.SetActive(true);
                purchase.button_gold_quad.gameObject.SetActive(false);
                purchase.button_chests_quad.gameObject.SetActive(false);
                purchase.button_subscription_quad.gameObject.SetActive(true);
                purchase.button_earn_gold_quad.gameObject.SetActive(false);
                purchase.button_blue_chip_quad.gameObject.SetActive(false);
                purchase.load_metadata();
                break;
            case menu_state.purchase_earn:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                purchase.gameObject.SetActive(true);
                purchase.earn_gold.gameObject.SetActive(true);
                purchase.button_gold_quad.gameObject.SetActive(false);
                purchase.button_chests_quad.gameObject.SetActive(false);
                purchase.button_subscription_quad.gameObject.SetActive(false);
                purchase.button_earn_gold_quad.gameObject.SetActive(true);
                purchase.button_blue_chip_quad.gameObject.SetActive(false);
                purchase.load_metadata();
                break;
            case menu_state.purchase_blue_chip:
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                purchase.gameObject.SetActive(true);
                purchase.blue_chip.gameObject.SetActive(true);
                purchase.button_gold_quad.gameObject.SetActive(false);
                purchase.button_chests_quad.gameObject.SetActive(false);
                purchase.button_subscription_quad.gameObject.SetActive(false);
                purchase.button_earn_gold_quad.gameObject.SetActive(false);
                purchase.button_blue_chip_quad.gameObject.SetActive(true);
                purchase.load_metadata();
                break;
            // Transfer and results keep the world and cut the camera to index 1. Both record
            // themselves as gameplay_menu_state, so the main menu returns to them.
            case menu_state.transfer:
                top_bar.gameObject.SetActive(false);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                this.background.gameObject.SetActive(false);
                gameplay_menu_state = state;
                top_bar.button_back.SetActive(false);
                GameManager.instance.world.SetActive(true);
                transfer.gameObject.SetActive(true);
                transfer.load_metadata();
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.rig_camera.camera_index = 1;
                GameManager.instance.rig_camera.update_camera_mode();
                break;
            case menu_state.results:
                top_bar.gameObject.SetActive(false);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                this.background.gameObject.SetActive(false);
                top_bar.button_back.SetActive(false);
                gameplay_menu_state = state;
                GameManager.instance.world.SetActive(true);
                results.gameObject.SetActive(true);
                results.load_metadata();
                GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.rig_camera.camera_index = 1;
                GameManager.instance.rig_camera.update_camera_mode();
                break;
            // The screenshot setup depends on the state it was opened from. Coming from boat or
            // dock, the world stays and the current rig target stays in view. Coming from the
            // shop, the shop scene and its camera are rebuilt. From any other state only the
            // screenshot panel is shown on top of the baseline. back returns to prev_menu_state.
            case menu_state.screenshot:
                this.background.gameObject.SetActive(false);
                screenshot.gameObject.SetActive(true);
                top_bar.gameObject.SetActive(false);
                if (this.prev_menu_state == menu_state.boat || this.prev_menu_state == menu_state.dock)
                {
                    AudioManager.instance.set_lowpass(22000);
                    GameManager.instance.world.SetActive(true);
                    // The rig keeps what the boat or dock view aimed at, an empty berth included.
                    GameManager.instance.rig_camera.track(GameManager.instance.rig_camera.target);
                    GameManager.instance.rig_camera.register_touchbox(screenshot.touchbox);
                    GameManager.instance.rig_camera.gameObject.SetActive(true);
                    GameManager.instance.rig_camera.update_camera_mode();
                    // orbit_snap to zoom_min_target moves the camera to its nearest zoom at once,
                    // without the orbit_target approach used in the boat case.
                    GameManager.instance.rig_camera.orbit_snap(GameManager.instance.rig_camera.zoom_min_target);
                }
                else if (this.prev_menu_state == menu_state.shop)
                {
                    GameManager.instance.rig_camera.gameObject.SetActive(true);
                    AudioManager.instance.set_lowpass(22000);
                    DataManager.instance.turn_off_boats(false);
                    GameManager.instance.rig_camera.cam.m_DefaultBlend.m_Time = 0f;
                    GameManager.instance.rig_camera.gameObject.SetActive(true);
                    GameManager.instance.rig_camera.camera_index = 1;
                    GameManager.instance.rig_camera.update_camera_mode();
                    this.background.gameObject.SetActive(false);
                    GameManager.instance.rig_camera.register_touchbox(screenshot.touchbox);
                    GameManager.instance.rig_camera.track(GameManager.instance.shop.transform);
                    GameManager.instance.shop.SetActive(true);
                }
                break;
            // Soaking uses the map's scene swap (terrain colliders, no fog, no water, map camera
            // on and snapped to the rig target) but with the tools panel shown. It has no black
            // flash, no camera toggle and no chest check, and it calls turn_off_boats(false)
            // instead of true. The top bar loads a second time after tools load. back either asks
            // to cancel the soak or goes to prev_menu_state.
            case menu_state.auto_soak:
                tools.gameObject.SetActive(true);
                tools.load_metadata();
                top_bar.load_metadata();
                background.gameObject.SetActive(false);
                map_menu.gameObject.SetActive(true);
                map_menu.load_metadata();
                GameManager.instance.world.SetActive(false);
                DataManager.instance.turn_on_terrain_colliders();
                GameManager.instance.rig_camera.gameObject.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                RenderSettings.fog = false;
                GameManager.instance.water.SetActive(false);
                GameManager.instance.water_collider.SetActive(false);
                GameManager.instance.rig_camera.root_cam.enabled                 = false;
                GameManager.instance.map.camera_map.enabled                      = true;
                GameManager.instance.map.gameObject.SetActive(true);
                GameManager.instance.map.snap(GameManager.instance.rig_camera.target.position);
                GameManager.instance.rig_camera.track(GameManager.instance.rig_camera.target);
                GameManager.instance.rig_camera.skybox.enabled = false;
                // The pop-up appears 0.1618 seconds after the map is shown, as in the map case.
                yield return new WaitForSeconds(0.1618f);
                overlay.pop_up.gameObject.SetActive(true);
                break;
            // Both tacklebox states keep the world and top bar visible and reload the tacklebox
            // data. back from tacklebox saves and returns to fishing_cast.
            case menu_state.tacklebox:
                top_bar.gameObject.SetActive(true);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.world.SetActive(true);
                background.gameObject.SetActive(false);
                tacklebox.load_metadata();
                break;
            case menu_state.tacklebox_selection:
                top_bar.gameObject.SetActive(true);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.world.SetActive(true);
                background.gameObject.SetActive(false);
                tacklebox.load_metadata();
                break;
            // Ambient, bird and weather audio stop, and the ambient light and reflection cubemap
            // come from the rig's aquarium settings. back from the aquarium restarts only the
            // ambient source and calls update_weather and settings.update_all.
            case menu_state.aquarium:
                AudioManager.instance.ambient.Stop();
                AudioManager.instance.birds.Stop();
                AudioManager.instance.weather.Stop();
                GameManager.instance.world.SetActive(false);
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.aquarium_scene.gameObject.SetActive(true);
                RenderSettings.ambientLight = GameManager.instance.rig_camera.aquarium.ambient_color;
                RenderSettings.customReflection = GameManager.instance.rig_camera.aquarium.cubemap;
                overlay.black_flash();
                top_bar.gameObject.SetActive(false);
                background.gameObject.SetActive(false);
                aquarium.gameObject.SetActive(true);
                aquarium.load_metadata();
                break;
            case menu_state.help_menu:
                DataManager.instance.turn_off_boats(false);
                GameManager.instance.world.SetActive(false);
                help_menu.gameObject.SetActive(true);
                help_menu.load_metadata();
                break;
            // The throttle is forced to 0 before the menu opens, so the boat does not keep driving
            // underneath it. The davit virtual camera is turned on here, and back turns it off
            // before returning to the boat.
            case menu_state.dinghy_menu:
                boat_controls.force_throttle(0f);
                dinghy_menu.gameObject.SetActive(true);
                dinghy_menu.load_metadata();
                map_menu.enable_waypoint_tracking();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.current_boat.update_avatar_position();
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                GameManager.instance.current_boat.davit_rig.vcam_davit.gameObject.SetActive(true);
                break;
            // This keeps the boat scene and camera running under the minigame panel. back returns
            // to the boat state.
            case menu_state.minigame_menu:
                minigame_menu.gameObject.SetActive(true);
                minigame_menu.load_metadata();
                map_menu.enable_waypoint_tracking();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.current_boat.update_avatar_position();
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                break;
            // The drone starts 15 units above the boat, and the rig tracks the drone object at an
            // orbit distance of 0.025 instead of the boat's zoom. The boat throttle is forced to
            // 0. Drone is stored as gameplay_menu_state, so closing the main menu or map returns
            // here rather than to the boat.
            case menu_state.drone:
                this.map_menu.enable_waypoint_tracking();
                GameManager.instance.drone_controller.gameObject.SetActive(true);
                GameManager.instance.drone_controller.transform.position = GameManager.instance.current_boat.transform.position + new Vector3(0, 15, 0);
                DataManager.instance.turn_on_boats();
                GameManager.instance.rig_boat_controls.reset_physics();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.current_boat.update_avatar_position();
                AudioManager.instance.set_lowpass(22000);
                top_bar.button_back.SetActive(false);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.track(GameManager.instance.drone_controller.droneObject);
                GameManager.instance.rig_camera.register_touchbox(drone_controls.touchbox);
                gameplay_menu_state = state;
                DataManager.instance.enable_dock_sensors();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.rig_camera.update_camera_mode();
                GameManager.instance.rig_camera.orbit_target(0.025f);
                boat_controls.force_throttle(0f);
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                this.drone_controls.gameObject.SetActive(true);
                // Davit sensors follow the same dinghy or super_dinghy rule as the boat case.
                if (GameManager.instance.current_boat.dinghy || GameManager.instance.current_boat.super_dinghy)
                {
                    DataManager.instance.enable_davit_sensors();
                }
                break;
            // The tender menu reuses the dinghy menu panel and its data but does not turn on the
            // davit camera.
            case menu_state.tender_menu:
                boat_controls.force_throttle(0f);
                dinghy_menu.gameObject.SetActive(true);
                dinghy_menu.load_metadata();
                map_menu.enable_waypoint_tracking();
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                GameManager.instance.current_boat.update_avatar_position();
                AudioManager.instance.set_lowpass(22000);
                GameManager.instance.world.SetActive(true);
                GameManager.instance.rig_camera.gameObject.SetActive(true);
                background.gameObject.SetActive(false);
                top_bar.gameObject.SetActive(false);
                break;
        }

        // The routine ends one end-of-frame after the last step, so a caller waiting on it resumes
        // after the new state has rendered once.
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Starts back_routine on this object. As with switch_menu, the work up to the first yield
    /// happens before this returns.
    /// </summary>
    public void back()
    {
        StartCoroutine(back_routine());
    }

    public IEnumerator back_routine()
    {
        // Back is chosen by the current state alone. boat and dock do nothing, and so do the
        // states with no case here, such as fishing_reel and fishing_results.
        switch (this.menu_state)
        {
            case menu_state.boat:
                break;
            case menu_state.dock:
                break;
            // The boat is reloaded before saving, then the boat and user data are saved, and only
            // after that does the view return to the dock.
            case menu_state.dock_upgrade:
                GameManager.instance.current_boat.load();
                SaveManager.instance.save_boat(GameManager.instance.current_boat);
                SaveManager.instance.save_user_data();
                switch_menu(menu_state.dock);
                break;
            case menu_state.dock_upgrade_selection:
                switch_menu(menu_state.dock_upgrade);
                break;
            // If the customize panel is showing its buy-gold button, back opens info_stripe's mod
            // dialog and stays. Otherwise the boat is saved and the dock opens.
            case menu_state.dock_customize:
                if (dock.customize.button_buy_gold.activeSelf)
                {
                    info_stripe.open_mod_dialog();
                }
                else
                {
                    SaveManager.instance.save_boat(GameManager.instance.current_boat);
                    switch_menu(menu_state.dock);
                }
                break;
            case menu_state.dock_customize_selection:
                switch_menu(menu_state.dock_customize);
                break;
            case menu_state.dock_maintenance:
                SaveManager.instance.save_boat(GameManager.instance.current_boat);
                SaveManager.instance.save_user_data();
                switch_menu(menu_state.dock);
                break;
            // While the travel-here button is visible, back only cancels quick travel and the map
            // stays open.
            case menu_state.map:
                if (map_menu.button_travel_here.gameObject.activeSelf)
                {
                    map_menu.cancel_quick_travel();
                }
                else
                {
                    // switch_menu runs the gameplay state's setup at once. The lines after it
                    // override part of that setup, keeping the map camera, no world, no water and
                    // no fog for 0.618 seconds. After the wait they restore the world view. The
                    // boat is reparented before that, so it is back under boat_group when the
                    // world returns.
                    switch_menu(gameplay_menu_state);
                    if (GameManager.instance.current_boat != null)
                    {
                        GameManager.instance.current_boat.transform.SetParent(GameManager.instance.boat_group.transform);
                    }
                    // Terrain objects are reset both before and after the 0.618-second wait.
                    DataManager.instance.reset_terrain_objects();
                    GameManager.instance.map.gameObject.SetActive(true);
                    GameManager.instance.map.vcam_overhead.gameObject.SetActive(false);
                    GameManager.instance.world.SetActive(false);
                    GameManager.instance.rig_camera.skybox.gameObject.SetActive(false);
                    GameManager.instance.rig_camera.root_cam.enabled                 = false;
                    GameManager.instance.map.camera_map.enabled                      = true;
                    RenderSettings.fog = false;
                    GameManager.instance.water.SetActive(false);
                    GameManager.instance.water_collider.SetActive(false);
                    yield return new WaitForSeconds(0.618f);
                    DataManager.instance.reset_terrain_objects();
                    GameManager.instance.water.SetActive(true);
                    GameManager.instance.water_collider.SetActive(true);
                    GameManager.instance.world.SetActive(true);
                    // This toggles the skybox GameObject, while switch_menu toggles the skybox
                    // component's enabled flag. Both must be on for the skybox to show.
                    GameManager.instance.rig_camera.skybox.gameObject.SetActive(true);
                    GameManager.instance.map.gameObject.SetActive(false);
                    GameManager.instance.map.vcam_overhead.gameObject.SetActive(true);
                    GameManager.instance.rig_camera.root_cam.enabled                 = true;
                    GameManager.instance.map.camera_map.enabled                      = false;
                }
                break;
            // The shop flashes black and returns to the dock, so the dock case restores the world
            // that the shop case hid.
            case menu_state.shop:
                overlay.black_flash();
                switch_menu(menu_state.dock);
                break;
            // Leaving a main menu tab resets terrain objects and returns to the last in-world
            // state recorded in gameplay_menu_state.
            case menu_state.main_menu_home:
            case menu_state.main_menu_store:
            case menu_state.main_menu_journal:
            case menu_state.main_menu_multiplayer:
            case menu_state.main_menu_career:
                DataManager.instance.reset_terrain_objects();
                switch_menu(this.gameplay_menu_state);
                break;
            // Settings also saves user data. The save call comes after switch_menu, so it runs
            // after the gameplay state's synchronous setup.
            case menu_state.main_menu_settings:
                DataManager.instance.reset_terrain_objects();
                switch_menu(this.gameplay_menu_state);
                SaveManager.instance.save_user_data();
                break;
            case menu_state.main_menu_career_selection:
                switch_menu(menu_state.main_menu_career);
                break;
            case menu_state.main_menu_market_prices:
                switch_menu(menu_state.main_menu_home);
                break;
            // Every purchase tab returns to the pre-purchase state. Only the dock case writes that
            // state.
            case menu_state.purchase_gold:
            case menu_state.purchase_chest:
            case menu_state.purchase_subscription:
            case menu_state.purchase_earn:
            case menu_state.purchase_blue_chip:
                switch_menu(this.pre_purchase_menu_state);
                break;
            // Loot and screenshot return to prev_menu_state. That field was written when they
            // opened, so it still holds the state they were opened from.
            case menu_state.loot:
                switch_menu(this.prev_menu_state);
                break;
            // The boat setup runs first, up to its end-of-frame yield, and then rig_fishing.close
            // is called before the engine starts.
            case menu_state.fishing_cast:
                switch_menu(menu_state.boat);
                GameManager.instance.rig_fishing.close();
                break;
            case menu_state.screenshot:
                switch_menu(this.prev_menu_state);
                break;
            // Back leaves the soak only when info_stripe and its cancel_soak object are both
            // active. Otherwise it opens the cancel dialog, so the first back press asks for
            // confirmation. On leaving, it runs the same timed map-to-world handoff as the map
            // case and also hides trap_range once the wait ends.
            case menu_state.auto_soak:
                if (info_stripe.cancel_soak.activeSelf && info_stripe.gameObject.activeSelf)
                {
                    switch_menu(this.prev_menu_state);
                    DataManager.instance.reset_terrain_objects();
                    GameManager.instance.map.gameObject.SetActive(true);
                    GameManager.instance.map.vcam_overhead.gameObject.SetActive(false);
                    GameManager.instance.world.SetActive(false);
                    GameManager.instance.rig_camera.skybox.gameObject.SetActive(false);
                    GameManager.instance.rig_camera.root_cam.enabled                 = false;
                    GameManager.instance.map.camera_map.enabled                      = true;
                    RenderSettings.fog                                               = false;
                    GameManager.instance.water.SetActive(false);
                    GameManager.instance.water_collider.SetActive(false);
                    yield return new WaitForSeconds(0.618f);
                    GameManager.instance.water.SetActive(true);
                    GameManager.instance.water_collider.SetActive(true);
                    GameManager.instance.trap_range.gameObject.SetActive(false);
                    GameManager.instance.world.SetActive(true);
                    GameManager.instance.rig_camera.skybox.gameObject.SetActive(true);
                    GameManager.instance.map.gameObject.SetActive(false);
                    GameManager.instance.map.vcam_overhead.gameObject.SetActive(true);
                    GameManager.instance.rig_camera.root_cam.enabled                 = true;
                    GameManager.instance.map.camera_map.enabled                      = false;
                }
                else
                {
                    info_stripe.open_cancel_soak_dialog();
                }
                break;
            // The boat, core unlocks and user data are saved in that order before returning to
            // casting.
            case menu_state.tacklebox:
                SaveManager.instance.save_boat(GameManager.instance.current_boat);
                SaveManager.instance.save_core_unlocks();
                SaveManager.instance.save_user_data();
                switch_menu(menu_state.fishing_cast);
                break;
            case menu_state.tacklebox_selection:
                switch_menu(menu_state.tacklebox);
                break;
            // Settings are reapplied, ambient audio restarted and weather updated before switching
            // to the career tab. The black flash is started after the switch.
            case menu_state.aquarium:
                main_menu.settings.update_all();
                AudioManager.instance.ambient.Play();
                GameManager.instance.update_weather();
                switch_menu(menu_state.main_menu_career);
                overlay.black_flash();
                break;
            case menu_state.help_menu:
                switch_menu(menu_state.main_menu_home);
                break;
            // The davit camera that the dinghy_menu case turned on is turned off before the boat
            // setup runs.
            case menu_state.dinghy_menu:
				GameManager.instance.current_boat.davit_rig.vcam_davit.gameObject.SetActive(false);
                switch_menu(menu_state.boat);
                break;
            case menu_state.minigame_menu:
                switch_menu(menu_state.boat);
                break;
            case menu_state.drone:
                switch_menu(menu_state.boat);
                break;
            case menu_state.tender_menu:
                switch_menu(menu_state.boat);
                break;
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Returns the flag with this exact name, or logs the name and returns null when none matches,
    /// so callers must handle null. A null value throws from TryGetValue.
    /// </summary>
    public material_flag get_flag(string value)
    {
        material_flag flag = null;
        flag_dictionary.TryGetValue(value, out flag);
        if (flag == null) Debug.Log(value +" flag DNE.");
        return flag;
    }

    /// <summary>
    /// Maps a rating of 1 to 5 to its star sprite. Any other value, such as 0 or 6, returns null.
    /// </summary>
    public Sprite get_star(int index)
    {    
        Sprite sprite = null;
        switch (index)
        {
            case 1:
                sprite = icon_stars_1;
            break;
            case 2:
                sprite = icon_stars_2;
            break;
            case 3:
                sprite = icon_stars_3;
            break;
            case 4:
                sprite = icon_stars_4;
            break;
            case 5:
                sprite = icon_stars_5;
            break;
        }

        return sprite;
    }

    /// <summary>
    /// Returns the trap or long-line icon from the gear's type. Any other type returns null, and a
    /// null metadata throws on the type read.
    /// </summary>
    public Sprite get_icon(metadata_gear metadata)
    {
        Sprite icon = null;

        switch (metadata.type)
        {
            case gear_type.trap:
                icon = icon_trap;
            break;
            case gear_type.long_line:
                icon = icon_longline;
            break;
        }

        return icon;
    }
}
