/*
 * Runs the dock panel for the berth held in GameManager.instance.current_boat_point. load_metadata
 * hides every control, then turns on only those that fit the berth's state (occupied, locked, or
 * empty and unlocked) and aims the camera at it. The action handlers (quota reset, pier purchase,
 * deploy, menu switches) change GameManager state and save where needed. The quota and pier
 * handlers then call load_metadata again so the panel shows the new state. Every method reads
 * current_boat_point, so it must be set first; dock_navigation changes it and then calls
 * load_metadata here.
 */
using UnityEngine;
using TMPro;

//////////////////////////////////////////////////
// dock
//////////////////////////////////////////////////
public class dock : MonoBehaviour
{
  //////////////////////////////////////////////////
  // members
  //////////////////////////////////////////////////
  public upgrade upgrade;
  public customize customize;
  public maintenance maintenance;
  public dock_navigation dock_navigation;

  public GameObject dock_boat;
  public GameObject dock_boat_button_upgrade;
  public GameObject dock_boat_button_maintenance;
  public GameObject dock_boat_button_customize;
  public GameObject dock_boat_button_buy_marina;
  public GameObject dock_boat_button_deploy;
  public GameObject dock_boat_button_quota;
  public GameObject dock_boat_button_shop;
  public GameObject dock_boat_build_pier_spot;
  public TextMeshProUGUI pier_spot_price_cash;
  public TextMeshProUGUI pier_spot_price_gold;
  public GameObject dock_boat_button_autosoak;
  public TextMeshProUGUI dock_boat_button_autosoak_cost;

  //////////////////////////////////////////////////
  // load_metadata
  //////////////////////////////////////////////////
  public void load_metadata()
  {
    // The camera first goes to the berth itself. The occupied branch below retargets it to the
    // boat.
    GameManager.instance.rig_camera.lerp(GameManager.instance.current_boat_point.transform);

    //set defaults
    dock_navigation.gameObject.SetActive(false);
    // Every control starts hidden so nothing from a previously viewed berth stays on screen. The
    // branches below re-enable only what applies to this berth.
    dock_boat.SetActive(false);
    dock_boat_button_upgrade.SetActive(false);
    dock_boat_button_maintenance.SetActive(false);
    dock_boat_button_buy_marina.SetActive(false);
    dock_boat_button_deploy.SetActive(false);
    dock_boat_button_quota.SetActive(false);
    dock_boat_button_shop.SetActive(false);
    dock_boat_build_pier_spot.SetActive(false);
    dock_boat_button_customize.SetActive(false);
    dock_boat_button_autosoak.SetActive(false);
    // The customize panel is closed whenever the dock view reloads.
    customize.gameObject.SetActive(false);

    //show the dock boat panel
    dock_boat.SetActive(true);

    //show the hud menu
    dock_navigation.gameObject.SetActive(true);
    // The navigation HUD has to be active before its load_metadata runs. That call recolours the
    // berth circles and sets the arrows for current_boat_point.
    dock_navigation.load_metadata();

    //is there a boat at this spot?
    if(GameManager.instance.current_boat_point.boat != null)
    {
      //get reference
      GameManager.instance.set_current_boat(GameManager.instance.current_boat_point.boat);

      //configure buttons
      dock_boat_button_upgrade.SetActive(true);
      dock_boat_button_maintenance.SetActive(true);
      dock_boat_button_customize.SetActive(true);
      dock_boat_button_deploy.SetActive(true);
      // The camera is moved from the berth to the boat and orbits at that boat's min_camera_zoom,
      // not the fixed 0.35 used for empty berths.
      GameManager.instance.rig_camera.lerp(GameManager.instance.current_boat.transform);
      GameManager.instance.rig_camera.orbit_target(GameManager.instance.current_boat_point.boat.min_camera_zoom);
      // The quota reset button is a candidate only when at least one of the three current quota
      // counters is non-zero.
      if(GameManager.instance.current_boat.current_crustacean_quota != 0 ||
      GameManager.instance.current_boat.current_shellfish_quota != 0 ||
      GameManager.instance.current_boat.current_fish_quota != 0)
      {
        // The button stays hidden when all three quota values are each 4 or -1. For example,
        // crustacean 4, fish -1 and shellfish 4 keeps it hidden, while any one of them at 2 shows
        // it.
        if(!((GameManager.instance.current_boat.crustacean_quota == 4 || GameManager.instance.current_boat.crustacean_quota == -1) &&
        (GameManager.instance.current_boat.fish_quota == 4 || GameManager.instance.current_boat.fish_quota == -1) &&
        (GameManager.instance.current_boat.shellfish_quota == 4 || GameManager.instance.current_boat.shellfish_quota == -1)))
        {
          dock_boat_button_quota.SetActive(true);
        }
      }
      // auto-soak
      if(GameManager.instance.current_boat.traps.Length > 0)
      {
        // Auto-soak is offered only when the boat has at least one trap. Its label shows the
        // boat's blue_chip_cost.
        dock_boat_button_autosoak.SetActive(true);
        dock_boat_button_autosoak_cost.text = GameManager.instance.current_boat.blue_chip_cost.ToString();
      }
    }

    //if no boat at this point
    else
    {
      //get reference
      GameManager.instance.set_current_boat(null);

      //disable boat gadgetry
      GameManager.instance.flag.gameObject.SetActive(false);
      // With no boat selected, the flag and all four rope rigs are switched off.
      GameManager.instance.rope_rig_primary_left.gameObject.SetActive(false);
      GameManager.instance.rope_rig_primary_right.gameObject.SetActive(false);
      GameManager.instance.rope_rig_secondary_left.gameObject.SetActive(false);
      GameManager.instance.rope_rig_secondary_right.gameObject.SetActive(false);

      //configure buttons
      if(GameManager.instance.current_boat_point.locked)
      {
        // A locked berth shows the pier-building panel with both its cash and gold price.
        dock_boat_build_pier_spot.SetActive(true);
        // The "n" format adds group separators and two decimals under the current culture. For
        // example, 12500 shows as "$12,500.00" under en-US.
        pier_spot_price_cash.text = "$" + string.Format("{0:n}", GameManager.instance.current_boat_point.cost_cash);
        pier_spot_price_gold.text = GameManager.instance.current_boat_point.cost_gold.ToString();
        GameManager.instance.rig_camera.orbit_target(0.35f);
      }
      else
      {
        // An empty, unlocked berth shows the shop button only outside a port. In a port it shows
        // no action button.
        if(!GameManager.instance.current_marina.port)
        {
          dock_boat_button_shop.SetActive(true);
        }
        GameManager.instance.rig_camera.orbit_target(0.35f);
      }
    }

    //update boat bar
    ui_hud.instance.top_bar.load_metadata();
  }

  //////////////////////////////////////////////////
  // toggle_reset_quota
  //////////////////////////////////////////////////
  public void toggle_reset_quota()
  {
    // The chip is checked first and only deducted after the counters are reset. The user data and
    // the boat are both saved, and load_metadata then re-evaluates the quota button.
    if(GameManager.instance.attempt_purchase_blue_chip(1))
    {
      //reset data counters
      GameManager.instance.current_boat.reset_counters();

      //subtract blue chip
      GameManager.instance.apply_blue_chip_penalty(1);

      //save data
      SaveManager.instance.save_user_data();
      SaveManager.instance.save_boat(GameManager.instance.current_boat);

      // send response to user
      ui_hud.instance.overlay.fade("QUOTA RESET");

      //refresh
      load_metadata();
    }

    //insufficient funds, send to purchase prompt
    else
    {
      // Without enough chips nothing changes, and the blue chip purchase menu opens.
      ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
    }
  }

  //////////////////////////////////////////////////
  // go_to_shop
  //////////////////////////////////////////////////
  public void go_to_shop()
  {
    ui_hud.instance.switch_menu(menu_state.shop);
  }

  //////////////////////////////////////////////////
  // go_to_maintenance
  //////////////////////////////////////////////////
  public void go_to_maintenance()
  {
    ui_hud.instance.switch_menu(menu_state.dock_maintenance);
  }

  //////////////////////////////////////////////////
  // go_to_customize
  //////////////////////////////////////////////////
  public void go_to_customize()
  {
    ui_hud.instance.switch_menu(menu_state.dock_customize);
    // The boat is saved each time the customize menu opens.
    SaveManager.instance.save_boat(GameManager.instance.current_boat);
  }

  //////////////////////////////////////////////////
  // go_to_upgrade
  //////////////////////////////////////////////////
  public void go_to_upgrade()
  {
    ui_hud.instance.switch_menu(menu_state.dock_upgrade);
  }

  //////////////////////////////////////////////////
  // deploy
  //////////////////////////////////////////////////
  public void deploy()
  {
    // Deploy reads boat_point.boat directly, so it relies on the deploy button only being shown
    // for occupied berths. Zero or negative hull or fuel blocks it with a message.
    if(GameManager.instance.current_boat_point.boat.current_hull_health <=0 || GameManager.instance.current_boat_point.boat.current_fuel_capacity <= 0)
    {
      ui_hud.instance.info_stripe.send_message("Fix your boat before deploying! Tap \"Maintenance\" to refuel and repair your vessel.", null);
      return;
    }

    //set and deploy
    GameManager.instance.set_current_boat(GameManager.instance.current_boat_point.boat);
    // The departure position is recorded before driving and deployed are set.
    GameManager.instance.current_boat.last_location = GameManager.instance.current_boat.transform.position;
    GameManager.instance.current_boat.driving = true;
    GameManager.instance.current_boat.deployed = true;
    ui_hud.instance.switch_menu(menu_state.boat);
    // The berth is cleared before its sensor reset and before current_boat_point.load_metadata
    // runs, so the berth reloads as empty while current_boat still holds the boat.
    GameManager.instance.current_boat_point.boat = null;
    GameManager.instance.current_boat_point.sensor_dock.reset();
    GameManager.instance.current_boat.load_crew();

    // set camera
    GameManager.instance.rig_camera.camera_index = 0;
    GameManager.instance.rig_camera.update_camera_mode();

    // load boat
    GameManager.instance.current_boat_point.load_metadata();

    // delete reference
    GameManager.instance.current_boat.boat_point = null;

    // The boat light toggle is switched on for the three night weather types and off for every
    // other weather type.
    switch(GameManager.instance.weather_type)
    {
      case weather_type.night:
      case weather_type.cloudy_night:
      case weather_type.cloudy_rain_night:
        ui_hud.instance.boat_controls.button_light.isOn = true;
      break;

      default:
        ui_hud.instance.boat_controls.button_light.isOn = false;
      break;
    }
  }

  //////////////////////////////////////////////////
  // build_pier_spot_cash
  //////////////////////////////////////////////////
  public void build_pier_spot_cash()
  {
    // One tap tries cash first. If cash is short it falls through to build_pier_spot_gold, and
    // only when gold is also short does the gold purchase menu open.
    if(GameManager.instance.attempt_purchase_cash(GameManager.instance.current_boat_point.cost_cash))
    {
      GameManager.instance.apply_cash_penalty(GameManager.instance.current_boat_point.cost_cash);
      // The berth is unlocked before both reloads, so the panel takes the empty-unlocked branch
      // and the berth redraws as buildable space.
      GameManager.instance.current_boat_point.locked = false;
      GameManager.instance.current_boat_point.load_metadata();
      load_metadata();
      AudioManager.instance.Play("fx_power_drill");
      ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_pier, "Pier space constructed. You now have room for an additional vessel.", null, false);
      // The unlock is persisted with save_core_unlocks, not save_boat, since no boat is involved.
      SaveManager.instance.save_core_unlocks();
    }
    else
    {
      build_pier_spot_gold();
    }
  }

  //////////////////////////////////////////////////
  // build_pier_spot_gold
  //////////////////////////////////////////////////
  public void build_pier_spot_gold()
  {
    // This is also called directly, so a gold-only purchase never attempts cash.
    if(GameManager.instance.attempt_purchase_gold(GameManager.instance.current_boat_point.cost_gold))
    {
      GameManager.instance.apply_gold_penalty(GameManager.instance.current_boat_point.cost_gold);
      GameManager.instance.current_boat_point.locked = false;
      GameManager.instance.current_boat_point.load_metadata();
      load_metadata();
      AudioManager.instance.Play("fx_power_drill");
      ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_pier, "Pier space constructed. You now have room for an additional vessel.", null, false);
      SaveManager.instance.save_core_unlocks();
    }

    //insufficient funds
    else
    {
      ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
      // The current menu is stored before switching, so the purchase flow can return to it.
      ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
      ui_hud.instance.switch_menu(menu_state.purchase_gold);
    }
  }

  //////////////////////////////////////////////////
  // toggle_auto_soak
  //////////////////////////////////////////////////
  public void toggle_auto_soak()
  {
    // do we have a subscription?
    if(GameManager.instance.auto_soaks_remaining > 0)
    {
      // A positive auto_soaks_remaining opens the auto-soak menu. At zero the blue chip purchase
      // menu opens instead.
      ui_hud.instance.switch_menu(menu_state.auto_soak);
    }

    // get more auto-soaks
    else
    {
      ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
    }
  }

} // dock
