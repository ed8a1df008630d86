/*
 * Shows one piece of boat gear as an inventory row and runs its modify, sell, repair and abandon
 * buttons. load_metadata stores the gear and picks which controls appear; it reads deployed, so
 * that field has to be set before the call. The toggle handlers then act on the stored data or pin
 * through the GameManager, ui_hud and AudioManager singletons, and each one finishes by refreshing
 * the dock's gear capacity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TMPro;

public class inventory_tile : MonoBehaviour
{
    public gear_data data;
    /// <summary>
    /// Used only by toggle_abandon, to tell the boat which placed gear to give up.
    /// </summary>
    public pin pin;
    public int index;
    public bool deployed;
    public RectTransform rt;

    public Image star_rating;
    public TextMeshProUGUI title;
    public TextMeshProUGUI health;
    public TextMeshProUGUI repair_amount;
    public GameObject button_modify;
    public GameObject button_sell;
    public Button button_repair;
    public GameObject button_abandon;
    public void load_metadata(gear_data d)
    {
        data = d;
        // Health is a fraction, so it is scaled and truncated to a whole percent: 0.756 becomes
        // 75.6, then 75, shown as "75%".
        health.text = ((int)(d.health * 100)).ToString() + "%";
        // Every optional control is hidden first, so the branches below only need to switch the
        // right ones back on.
        health.gameObject.SetActive(false);
        button_modify.gameObject.SetActive(false);
        button_sell.gameObject.SetActive(false);
        button_repair.gameObject.SetActive(false);
        button_abandon.gameObject.SetActive(false);

        star_rating.sprite = ui_hud.instance.get_star(data.metadata_gear.star_rating);
        title.text = data.metadata_gear.title;

        // Deployed gear can only be abandoned; sell, repair and modify stay hidden.
        if (deployed)
        {
            button_abandon.gameObject.SetActive(true);
        }
        else
        {
            switch (d.metadata_gear.type)
            {
                // These catch-gear types get health, sell and, when damaged, repair. Every other
                // type gets only the modify button.
                case gear_type.trap:
                case gear_type.net:
                case gear_type.dredge:
                case gear_type.long_line:
                case gear_type.gill_net:

                    // A repair cost of zero hides the button and clears the price text.
                    if (data.calculate_repair_cost() > 0)
                    {
                        repair_amount.text = "$" + string.Format("{0:0}", data.calculate_repair_cost());
                        button_repair.gameObject.SetActive(true);
                    }
                    else
                    {
                        button_repair.gameObject.SetActive(false);
                        repair_amount.text = string.Empty;
                    }

                    health.gameObject.SetActive(true);
                    button_sell.gameObject.SetActive(true);
                    break;
                default:
                    button_modify.gameObject.SetActive(true);
                    break;
            }
        }
    }
    public void toggle_modify()
    {
        ui_hud.instance.dock.upgrade.load_requirement_rig(data.metadata_gear.type);
    }

    public void toggle_sell()
    {
        AudioManager.instance.Play("fx_metal", 1f);

        GameManager.instance.current_boat.remove_gear(data);

        // The sale price scales with remaining health: a cash value of 200 at health 0.5 pays 100.
        float value = data.profile.get_cash_value() * data.health;
        GameManager.instance.apply_cash_profit(value, true);

        ui_hud.instance.dock.upgrade.update_gear_capacity();
    }

    public void toggle_repair()
    {
        int required_cash_amount = data.calculate_repair_cost();
        // Gold is half a unit per 100 cash, truncated, with a floor of 1. For example, 450 cash
        // gives 2.25, so 2 gold; 100 cash gives 0.5, which is raised to 1.
        int required_gold_amount = (int)Mathf.Max(1, (((float)required_cash_amount) / 100f * 0.5f));

        // Cash is tried first and gold only if cash fails. Each success charges and then repairs.
        if (GameManager.instance.attempt_purchase_cash(required_cash_amount))
        {
            GameManager.instance.apply_cash_penalty(required_cash_amount, true);
            data.repair();
        }
        else if (GameManager.instance.attempt_purchase_gold(required_gold_amount))
        {
            GameManager.instance.apply_gold_penalty(required_gold_amount, true);
            data.repair();
        }
        else
        {
            // With neither currency enough, the current menu state is kept before the gold
            // purchase menu opens.
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
        }

        // Runs whatever the outcome, including when nothing was bought.
        ui_hud.instance.dock.upgrade.update_gear_capacity();
    }
    public void toggle_abandon()
    {
        AudioManager.instance.Play("fx_metal", 1f);
        GameManager.instance.current_boat.abandon_pin(pin);
        ui_hud.instance.dock.upgrade.update_gear_capacity();
    }
}
