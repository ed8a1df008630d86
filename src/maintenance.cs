/*
 * Prices and performs refuel, hull repair and gear repair for GameManager's current boat, and
 * offers its sale. load_metadata derives each price into a field. The service handlers read those
 * fields, so load_metadata must have run for the current boat first. The three service handlers
 * call it again afterwards to refresh. Each of them tries cash and, if that fails, gold at a
 * converted rate.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//////////////////////////////////////////////////
// maintenance
//////////////////////////////////////////////////
public class maintenance : MonoBehaviour
{
  //////////////////////////////////////////////////
  // members
  //////////////////////////////////////////////////
  public Button button_refuel;
  public TextMeshProUGUI refuel_price;
  public int refuel_price_value;
  public TextMeshProUGUI refuel_ratio;
  public float refuel_ratio_value;
  public pointer refuel_pointer;

  public Button button_repair;
  public TextMeshProUGUI repair_price;
  public int repair_price_value;
  public TextMeshProUGUI repair_ratio;
  public float repair_ratio_value;
  public pointer repair_pointer;

  public Button button_repair_gear;
  public TextMeshProUGUI repair_gear_price;
  public int repair_gear_price_value;
  public TextMeshProUGUI repair_gear_ratio;
  public float repair_gear_ratio_value;
  public pointer repair_gear_pointer;

  public Button button_sell;
  public TextMeshProUGUI sell_price;

  public Image promo_logo;
  public TextMeshProUGUI promo_description;

  public touchbox touchbox;

  //////////////////////////////////////////////////
  // load_metadata
  //////////////////////////////////////////////////
  public void load_metadata()
  {
    // modifier for insurance
    float repair_modifier = 1f;

    // With insurance gear equipped, the refuel and hull repair prices are halved. The gear repair
    // price is not affected.
    if(GameManager.instance.current_boat.gear_equipped(gear_type.insurance))
    {
      repair_modifier = 0.5f;
    }

    // register touch
    GameManager.instance.rig_camera.register_touchbox(touchbox);

    // refuel fuel price/value calculation
    refuel_ratio_value = GameManager.instance.current_boat.current_fuel_capacity / GameManager.instance.current_boat.fuel_capacity;
    // The price is the missing fuel divided by 1000, times cost_per_km, rounded up. For example,
    // capacity 50000 with 30000 left at cost_per_km 2 gives 20000 / 1000 × 2 = $40, or $20 with
    // insurance.
    refuel_price_value = Mathf.CeilToInt((GameManager.instance.current_boat.fuel_capacity - GameManager.instance.current_boat.current_fuel_capacity) / 1000f * GameManager.instance.current_boat.cost_per_km * repair_modifier);

    // repair hull calculation
    repair_ratio_value = GameManager.instance.current_boat.current_hull_health;
    // Hull health is treated as a 0–1 fraction of cash_value. For example, health 0.75 on a boat
    // worth 10000 costs $2500.
    repair_price_value = Mathf.CeilToInt((1f - GameManager.instance.current_boat.current_hull_health) * GameManager.instance.current_boat.cash_value * repair_modifier);


    // repair gear calculation
    repair_gear_price_value = 0;
    // With no gear the ratio stays at 1 and the price at 0, so the panel shows 100% and $0 and
    // toggle_repair_gear returns early.
    repair_gear_ratio_value = 1f;
    int gear_repair_count = GameManager.instance.current_boat.gear_inventory.Count;
    if(gear_repair_count > 0)
    {
      repair_gear_ratio_value = 0f;
      for(int i = 0; i < gear_repair_count; i++)
      {
        repair_gear_ratio_value += GameManager.instance.current_boat.gear_inventory[i].health;
        repair_gear_price_value += GameManager.instance.current_boat.gear_inventory[i].calculate_repair_cost();
      }
      // The ratio is the average health over all gear, while the price is the sum of every item's
      // repair cost.
      repair_gear_ratio_value /= gear_repair_count;
    }

    // set meters
    refuel_ratio.text = ((int)(refuel_ratio_value*100)).ToString() + "%";
    refuel_price.text = "$" + refuel_price_value.ToString();

    // The (int) cast truncates, so 0.999 shows as 99%, not 100%.
    repair_ratio.text = ((int)(repair_ratio_value*100)).ToString() + "%";
    repair_price.text = "$" + repair_price_value.ToString();

    repair_gear_ratio.text = ((int)(repair_gear_ratio_value*100)).ToString() + "%";
    repair_gear_price.text = "$" + repair_gear_price_value.ToString();

    // control service buttons
    if(GameManager.instance.current_boat.pt_hull == null)
    {
      // Each service button is shown only when the boat has the matching anchor transform. Its
      // pointer line is then aimed at that transform.
      button_repair.gameObject.SetActive(false);
    }
    else
    {
      button_repair.gameObject.SetActive(true);
      repair_pointer.set_target(GameManager.instance.current_boat.pt_hull);
    }

    if(GameManager.instance.current_boat.pt_engine == null)
    {
      button_refuel.gameObject.SetActive(false);
    }
    else
    {
      button_refuel.gameObject.SetActive(true);
      refuel_pointer.set_target(GameManager.instance.current_boat.pt_engine);
    }

    if(GameManager.instance.current_boat.pt_gear == null)
    {
      button_repair_gear.gameObject.SetActive(false);
    }
    else
    {
      button_repair_gear.gameObject.SetActive(true);
      repair_gear_pointer.set_target(GameManager.instance.current_boat.pt_gear);
    }


    // sale
    sell_price.text = "$" + Mathf.CeilToInt(GameManager.instance.current_boat.get_sale_value() * 0.7f).ToString();

    // marina repair promo
    promo_logo.gameObject.SetActive(false);
    // The promo is hidden by default and appears only for marinas with flag_repair_bonus, using
    // that marina's logo and perk text.
    if(GameManager.instance.current_marina.flag_repair_bonus)
    {
      promo_logo.gameObject.SetActive(true);
      promo_logo.sprite = GameManager.instance.current_marina.logo;
      promo_description.text = GameManager.instance.current_marina.description_perk;
    }
  }

  //////////////////////////////////////////////////
  // toggle_repair
  //////////////////////////////////////////////////
  public void toggle_repair()
  {
    // Nothing is charged when the hull needs no repair.
    if(repair_price_value <= 0) return;

    if(GameManager.instance.attempt_purchase_cash(repair_price_value))
    {
      // give player feedback
      AudioManager.instance.Play("fx_power_drill");

      // subtract cash
      GameManager.instance.apply_cash_penalty(repair_price_value);


      // repair boat
      GameManager.instance.current_boat.repair();

      // The marina's repair bonus flag is copied onto the boat after each paid repair.
      GameManager.instance.current_boat.flag_repair_bonus = GameManager.instance.current_marina.flag_repair_bonus;
    }
    else
    {
      // The gold price is the cash price / 100 × 0.5, rounded up. For example, $2500 gives 12.5,
      // which becomes 13 gold. If gold also falls short, nothing is charged and the panel just
      // refreshes.
      int conversion_gold = Mathf.CeilToInt(repair_price_value / 100f * 0.5f);

      if(GameManager.instance.attempt_purchase_gold(conversion_gold))
      {
        // give player feedback
        AudioManager.instance.Play("fx_power_drill");

        // subtract gold
        GameManager.instance.apply_gold_penalty(conversion_gold);

        // repair boat
        GameManager.instance.current_boat.repair();

        GameManager.instance.current_boat.flag_repair_bonus = GameManager.instance.current_marina.flag_repair_bonus;
      }
    }

    // refresh
    load_metadata();

  } // toggle_repair

  //////////////////////////////////////////////////
  // toggle_repair_gear
  //////////////////////////////////////////////////
  public void toggle_repair_gear()
  {
    if(repair_gear_price_value <= 0) return;

    // This flag lets the gear repair run once, whichever currency paid.
    bool repair = false;

    if(GameManager.instance.attempt_purchase_cash(repair_gear_price_value))
    {
      // give player feedback
      AudioManager.instance.Play("fx_power_drill");

      // subtract cash
      GameManager.instance.apply_cash_penalty(repair_gear_price_value);

      // set flag
      repair = true;
    }
    else
    {
      int conversion_gold = Mathf.CeilToInt(repair_gear_price_value / 100f * 0.5f);

      if(GameManager.instance.attempt_purchase_gold(conversion_gold))
      {
        // give player feedback
        AudioManager.instance.Play("fx_power_drill");

        // subtract gold
        GameManager.instance.apply_gold_penalty(conversion_gold);

        // set flag
        repair = true;
      }
    }

    // After every item is repaired, an impulse is sent at the gear anchor.
    if(repair)
    {
      // repair every piece of gear in the inventory
      int gear_repair_count = GameManager.instance.current_boat.gear_inventory.Count;
      if(gear_repair_count > 0)
      {
        for(int i = 0; i < gear_repair_count; i++)
        {
          GameManager.instance.current_boat.gear_inventory[i].repair();
        }
      }

      // activate gear
      GameManager.instance.current_boat.impulse(GameManager.instance.current_boat.pt_gear, 0);
    }

    // refresh
    load_metadata();

  } // toggle_repair_gear

  //////////////////////////////////////////////////
  // toggle_refuel
  //////////////////////////////////////////////////
  public void toggle_refuel()
  {
    // A full tank costs 0 and returns at once.
    if(refuel_price_value <= 0) return;

    if(GameManager.instance.attempt_purchase_cash(refuel_price_value))
    {
      // give player feedback
      AudioManager.instance.Play("fx_refuel");

      // subtract cash
      GameManager.instance.apply_cash_penalty(refuel_price_value);


      // refuel boat
      GameManager.instance.current_boat.refuel();

      GameManager.instance.current_boat.flag_repair_bonus = GameManager.instance.current_marina.flag_repair_bonus;
    }
    else
    {
      // The same conversion as the repairs applies. For example, a $40 refuel costs CeilToInt(0.2)
      // = 1 gold.
      int conversion_gold = Mathf.CeilToInt(refuel_price_value / 100f * 0.5f);

      if(GameManager.instance.attempt_purchase_gold(conversion_gold))
      {
        // give player feedback
        AudioManager.instance.Play("fx_refuel");

        // subtract gold
        GameManager.instance.apply_gold_penalty(conversion_gold);

        // refuel boat
        GameManager.instance.current_boat.refuel();

        GameManager.instance.current_boat.flag_repair_bonus = GameManager.instance.current_marina.flag_repair_bonus;
      }
    }

    // refresh
    load_metadata();

  } // toggle_refuel

  //////////////////////////////////////////////////
  // toggle_sell_boat
  //////////////////////////////////////////////////
  public void toggle_sell_boat()
  {
    // A boat carrying a stored boat cannot be sold. The attempt shows a message and plays the
    // error sound.
    if(GameManager.instance.current_boat.stored_boat != null)
    {
      ui_hud.instance.info_stripe.send_message("You must unload your dinghy before selling this boat.", null);
      AudioManager.instance.Play("fx_error");
      return;
    }

    // The dialog quotes 70% of get_sale_value, rounded up, which is the same figure load_metadata
    // shows.
    ui_hud.instance.info_stripe.sell_dialog.text = "Sell your boat for $" + Mathf.CeilToInt(GameManager.instance.current_boat.get_sale_value() * 0.7f).ToString() + "?";
    ui_hud.instance.info_stripe.open_sell_dialog();
  }

  //////////////////////////////////////////////////
  // toggle_promo
  //////////////////////////////////////////////////
  public void toggle_promo()
  {
    // Opens the current marina's promo_link through the mobile services manager.
    MobileServicesManager.instance.link(GameManager.instance.current_marina.promo_link);
  }

} // maintenance
