/*
 * Displays one upgradeable boat stat, chosen by type, and sells the next level of it.
 * load_metadata reads the current boat from GameManager and fills the level label, description,
 * gauge and gold price. Levels below 9 use the ordinary text, level 9 shows the gold-only price of
 * the final step, and level 10 shows MAX with the button disabled. toggle_level_up charges cash or
 * gold and raises the stat and the boat's total level. It then redraws this tile, reloads the
 * boat, refreshes the upgrade menu and saves both user data and the boat.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class level_stat_tile : MonoBehaviour
{
    /// <summary>
    /// Selects which of the boat's level fields both methods read and raise.
    /// </summary>
    public stat_type type;
    public Image icon;
    public TextMeshProUGUI level;
    public TextMeshProUGUI description;
    public TextMeshProUGUI gold_amount;

    /// <summary>
    /// Shown while the stat is below 9, when ordinary upgrades remain.
    /// </summary>
    public string description_text;
    /// <summary>
    /// Replaces description_text from level 9 on, both while the last step is for sale and once it
    /// is bought.
    /// </summary>
    public string description_text_max_out;

    /// <summary>
    /// The gauge fill is the level divided by 10. Its label is written directly by each case,
    /// sometimes with capacity figures instead of the level.
    /// </summary>
    public guage guage;
    public Button button_level_up;

    /// <summary>
    /// Hidden at level 9, where the gold price label takes its place on the button.
    /// </summary>
    public GameObject plus_sign;

    public void load_metadata()
    {
        // The shared widgets are reset first because each case only changes what its own level
        // band needs. A tile that was showing a price or a disabled button returns to the default
        // before redrawing.
        gold_amount.gameObject.SetActive(false);
        plus_sign.SetActive(true);

        float ratio = 0f;
        button_level_up.interactable = true;

        int required_gold = 0;
        // Members pay half the gold-only price of the final level, rounded up: a value of 25
        // becomes 12.5, then 13. Without membership the full value is shown. toggle_level_up
        // charges the same two amounts.
        if (GameManager.instance.membership_active)
        {
            required_gold = Mathf.CeilToInt((float)GameManager.instance.current_boat.gold_only_upgrade_value * 0.5f);
        }
        else
        {
            required_gold = GameManager.instance.current_boat.gold_only_upgrade_value;
        }

        switch (type)
        {
            case stat_type.crew:
                // With crew disabled, the tile shows dashes, an empty gauge and a disabled button,
                // whatever the stored crew level is.
                if (GameManager.instance.current_boat.crew_enabled)
                {
                    // Below 9 the normal description and the numeric level are shown, and the plus
                    // sign stays visible.
                    if (GameManager.instance.current_boat.crew_level < 9)
                    {
                        description.text = description_text;
                        level.text = GameManager.instance.current_boat.crew_level.ToString();
                    }
                    else if (GameManager.instance.current_boat.crew_level == 9)
                    {
                        // Level 9 means the next upgrade is the last one and costs gold only, so
                        // the gold price replaces the plus sign.
                        description.text = description_text_max_out;
                        level.text = GameManager.instance.current_boat.crew_level.ToString();
                        gold_amount.text = required_gold.ToString();
                        gold_amount.gameObject.SetActive(true);
                        plus_sign.SetActive(false);
                    }
                    else if (GameManager.instance.current_boat.crew_level == 10)
                    {
                        // Level 10 is the cap: MAX replaces the number and the button stops
                        // responding.
                        description.text = description_text_max_out;
                        level.text = "MAX";
                        button_level_up.interactable = false;
                    }
                    // The fill follows the level: level 7 gives 0.7 and the label reads "7/10". A
                    // level above 10 matches none of the branches above, so description and level
                    // keep whatever they held before.
                    ratio = GameManager.instance.current_boat.crew_level / 10f;
                    guage.set_target(ratio);
                    guage.guage_ratio.text = GameManager.instance.current_boat.crew_level.ToString() + "/10";
                }
                else
                {
                    level.text = "-";
                    description.text = "-";
                    button_level_up.interactable = false;
                    guage.set_target(0);
                    guage.guage_ratio.text = "-";
                }
                break;
            case stat_type.hull:
                // Hull writes its gauge first so that the level 10 branch can overwrite the
                // "10/10" label with INDESTRUCTIBLE.
                ratio = GameManager.instance.current_boat.hull_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.hull_level.ToString() + "/10";
                if (GameManager.instance.current_boat.hull_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.hull_level.ToString();
                }
                else if (GameManager.instance.current_boat.hull_level == 9)
                {
                    // Final step: the max-out text and the gold price, computed above, are shown
                    // together.
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.hull_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.hull_level == 10)
                {
                    // Capped hull: the button is disabled and MAX is shown.
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                    guage.guage_ratio.text = "INDESTRUCTIBLE";
                }
                break;
            case stat_type.storage:
                // Storage uses the same level bands, but its gauge is written after them.
                if (GameManager.instance.current_boat.fish_storage_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.fish_storage_level.ToString();
                }
                else if (GameManager.instance.current_boat.fish_storage_level == 9)
                {
                    // At 9 the last storage step is offered for the gold price.
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.fish_storage_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.fish_storage_level == 10)
                {
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                }
                // The fill still follows the level, but the label shows fish_capacity against
                // max_fish_storage. For example, level 5 fills half the gauge whatever the
                // capacity numbers say.
                ratio = GameManager.instance.current_boat.fish_storage_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.fish_capacity.ToString() + "/" + GameManager.instance.current_boat.max_fish_storage.ToString();
                break;
            case stat_type.fuel_capacity:
                // Fuel writes its gauge first, labelled with the fuel amount against the maximum.
                // Its level 10 branch leaves that label in place.
                ratio = GameManager.instance.current_boat.fuel_storage_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.fuel_capacity.ToString() + "/" + GameManager.instance.current_boat.max_fuel_storage.ToString();
                if (GameManager.instance.current_boat.fuel_storage_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.fuel_storage_level.ToString();
                }
                else if (GameManager.instance.current_boat.fuel_storage_level == 9)
                {
                    // At 9 the last fuel step is offered for the gold price.
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.fuel_storage_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.fuel_storage_level == 10)
                {
                    // At 10 only the text and button change; the fuel figures stay on the gauge.
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                }
                break;
            case stat_type.gear_capacity:
                // Gear capacity mirrors storage: level bands first, gauge after.
                if (GameManager.instance.current_boat.gear_storage_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.gear_storage_level.ToString();
                }
                else if (GameManager.instance.current_boat.gear_storage_level == 9)
                {
                    // At 9 the last gear step is offered for the gold price.
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.gear_storage_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.gear_storage_level == 10)
                {
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                }
                // The label shows gear_capacity against max_gear_storage, while the fill follows
                // the level.
                ratio = GameManager.instance.current_boat.gear_storage_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.gear_capacity.ToString() + "/" + GameManager.instance.current_boat.max_gear_storage.ToString();
                break;
            case stat_type.fish_quota:
                // Quota stats write the gauge first so that reaching level 10 can replace the
                // quota figures with UNLIMITED.
                ratio = GameManager.instance.current_boat.quota_fish_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.fish_quota.ToString() + "/" + GameManager.instance.current_boat.max_fish_quota.ToString();
                if (GameManager.instance.current_boat.quota_fish_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.quota_fish_level.ToString();
                }
                else if (GameManager.instance.current_boat.quota_fish_level == 9)
                {
                    // At 9 the last fish quota step is offered for the gold price.
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.quota_fish_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.quota_fish_level == 10)
                {
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                    // Overwrites the quota figures written before the level branches.
                    guage.guage_ratio.text = "UNLIMITED";
                }
                break;
            case stat_type.crustacean_quota:
                // Same pattern as fish quota, reading the crustacean level and quota fields.
                ratio = GameManager.instance.current_boat.quota_crustacean_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.crustacean_quota.ToString() + "/" + GameManager.instance.current_boat.max_crustacean_quota.ToString();
                if (GameManager.instance.current_boat.quota_crustacean_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.quota_crustacean_level.ToString();
                }
                else if (GameManager.instance.current_boat.quota_crustacean_level == 9)
                {
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.quota_crustacean_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.quota_crustacean_level == 10)
                {
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                    // At the cap, the crustacean quota figures give way to UNLIMITED.
                    guage.guage_ratio.text = "UNLIMITED";
                }
                break;
            case stat_type.shellfish_quota:
                // Same pattern as fish quota, reading the shellfish level and quota fields.
                ratio = GameManager.instance.current_boat.quota_shellfish_level / 10f;
                guage.set_target(ratio);
                guage.guage_ratio.text = GameManager.instance.current_boat.shellfish_quota.ToString() + "/" + GameManager.instance.current_boat.max_shellfish_quota.ToString();
                if (GameManager.instance.current_boat.quota_shellfish_level < 9)
                {
                    description.text = description_text;
                    level.text = GameManager.instance.current_boat.quota_shellfish_level.ToString();
                }
                else if (GameManager.instance.current_boat.quota_shellfish_level == 9)
                {
                    description.text = description_text_max_out;
                    level.text = GameManager.instance.current_boat.quota_shellfish_level.ToString();
                    gold_amount.text = required_gold.ToString();
                    gold_amount.gameObject.SetActive(true);
                    plus_sign.SetActive(false);
                }
                else if (GameManager.instance.current_boat.quota_shellfish_level == 10)
                {
                    description.text = description_text_max_out;
                    level.text = "MAX";
                    button_level_up.interactable = false;
                    // At the cap, the shellfish quota figures give way to UNLIMITED.
                    guage.guage_ratio.text = "UNLIMITED";
                }
                break;
        }
    }
    public void toggle_level_up()
    {
        // True when the chosen stat sits at 9, so this purchase takes it to the cap of 10 and is
        // priced differently.
        bool max_level = false;

        // Only the level 9 check differs per stat. Charging and raising the level follow
        // afterwards, shared by all types.
        switch (type)
        {
            case stat_type.crew:
                if (GameManager.instance.current_boat.crew_level == 9) max_level = true;
                break;
            case stat_type.hull:
                if (GameManager.instance.current_boat.hull_level == 9) max_level = true;
                break;
            case stat_type.storage:
                if (GameManager.instance.current_boat.fish_storage_level == 9) max_level = true;
                break;
            case stat_type.fuel_capacity:
                if (GameManager.instance.current_boat.fuel_storage_level == 9) max_level = true;
                break;
            case stat_type.gear_capacity:
                if (GameManager.instance.current_boat.gear_storage_level == 9) max_level = true;
                break;
            case stat_type.fish_quota:
                if (GameManager.instance.current_boat.quota_fish_level == 9) max_level = true;
                break;
            case stat_type.crustacean_quota:
                if (GameManager.instance.current_boat.quota_crustacean_level == 9) max_level = true;
                break;
            case stat_type.shellfish_quota:
                if (GameManager.instance.current_boat.quota_shellfish_level == 9) max_level = true;
                break;
        }
        
        // The cash price comes from exp_manager and takes only the boat, so it is the same
        // whichever stat this tile shows.
        int required_cash_amount = exp_manager.instance.get_upgrade_cash_value(GameManager.instance.current_boat);
        // The ordinary gold price is a tenth of gold_only_upgrade_value, rounded up: 25 gives 2.5,
        // then 3.
        int required_gold_amount = Mathf.CeilToInt((float)GameManager.instance.current_boat.gold_only_upgrade_value * 0.1f);

        if (max_level)
        {
            // new stat level is 10

            if (GameManager.instance.membership_active)
            {
                // Same halving and rounding as load_metadata, so the charge matches the price the
                // tile displays at level 9.
                required_gold_amount = Mathf.CeilToInt((float)GameManager.instance.current_boat.gold_only_upgrade_value * 0.5f);
            }
            else
            {
                required_gold_amount = GameManager.instance.current_boat.gold_only_upgrade_value;
            }

            // The last level is never sold for cash. If the gold check fails, the gold store opens
            // and the method returns before any level changes.
            if (GameManager.instance.attempt_purchase_gold(required_gold_amount))
            {
                GameManager.instance.apply_gold_penalty(required_gold_amount, true);
                AudioManager.instance.Play("fx_power_drill", 1f);
                GameManager.instance.current_boat.impulse(GameManager.instance.current_boat.impulse_point, 0);
            }
            else
            {
                // The menu state in use is kept in pre_purchase_menu_state before switching to the
                // gold purchase menu.
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                return;
            }
        }
        else
        {
            // new stat level is not yet 10

            if (ui_hud.instance.dock.upgrade.upgrade_menu.upgrade_cost_cash.gameObject.activeSelf)
            {
                // Which currency is charged follows the upgrade menu: the cash price when its cash
                // cost label is active, otherwise the gold price.
                if (GameManager.instance.attempt_purchase_cash(required_cash_amount))
                {
                    GameManager.instance.apply_cash_penalty(required_cash_amount, true);
                    AudioManager.instance.Play("fx_power_drill", 1f);
                    GameManager.instance.current_boat.impulse(GameManager.instance.current_boat.impulse_point, 0);
                }
                else
                {
                    // A cash shortfall only shows a message pointing to the toggle and returns.
                    // Unlike a gold shortfall, it does not open the gold store.
                    ui_hud.instance.info_stripe.send_message("Insufficient funds. Tap the TOGGLE button to change to gold or earn cash by fishing!", null);
                    return;
                }
            }
            else
            {
                // Gold path for ordinary levels, charging the rounded-up tenth computed above.
                if (GameManager.instance.attempt_purchase_gold(required_gold_amount))
                {
                    GameManager.instance.apply_gold_penalty(required_gold_amount, true);
                    AudioManager.instance.Play("fx_power_drill", 1f);
                    GameManager.instance.current_boat.impulse(GameManager.instance.current_boat.impulse_point, 0);
                }
                else
                {
                    // Same redirect to the gold store as for the final level, keeping the current
                    // menu state first.
                    ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                    ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
                    ui_hud.instance.switch_menu(menu_state.purchase_gold);
                    return;
                }
            }
        }

        // Reached only after a successful charge, since each failure branch returns. The boat's
        // total level and the chosen stat each rise by one.
        GameManager.instance.current_boat.total_level++;
        switch (type)
        {
            case stat_type.crew:
                GameManager.instance.current_boat.crew_level++;
                // Redrawing right after the increment shows the new level. Going from 9 to 10, for
                // example, switches the tile to MAX and disables the button.
                load_metadata();
                break;
            case stat_type.hull:
                GameManager.instance.current_boat.hull_level++;
                load_metadata();
                break;
            case stat_type.storage:
                GameManager.instance.current_boat.fish_storage_level++;
                load_metadata();
                break;
            case stat_type.fuel_capacity:
                GameManager.instance.current_boat.fuel_storage_level++;
                load_metadata();
                break;
            case stat_type.gear_capacity:
                GameManager.instance.current_boat.gear_storage_level++;
                load_metadata();
                break;
            case stat_type.fish_quota:
                GameManager.instance.current_boat.quota_fish_level++;
                load_metadata();
                break;
            case stat_type.crustacean_quota:
                GameManager.instance.current_boat.quota_crustacean_level++;
                load_metadata();
                break;
            case stat_type.shellfish_quota:
                GameManager.instance.current_boat.quota_shellfish_level++;
                load_metadata();
                break;
        }

        // After the level changes, the boat reloads, the upgrade menu redraws, and then user data
        // and the boat are saved. This way both saves come after the charge and the raised level.
        GameManager.instance.current_boat.load();
        ui_hud.instance.dock.upgrade.upgrade_menu.load_metadata();
        SaveManager.instance.save_user_data();
        SaveManager.instance.save_boat(GameManager.instance.current_boat);
    }
}
