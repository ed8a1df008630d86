/*
 * Fills the level-upgrade panel for the current boat and lets the player switch whether the cash
 * or the gold cost is displayed. The payment label follows whichever cost text is active, so the
 * choice made by toggle_payment survives a reload.
 */
using TMPro;
using UnityEngine;

public class upgrade_menu : MonoBehaviour
{
    public TextMeshProUGUI level;
    public TextMeshProUGUI button_payment_label;
    public TextMeshProUGUI upgrade_cost_cash;
    public TextMeshProUGUI upgrade_cost_gold;
    public level_stat_tile[] stats;

    public void load_metadata()
    {
        level.text = GameManager.instance.current_boat.total_level.ToString();
        upgrade_cost_cash.text = "$" + exp_manager.instance.get_upgrade_cash_value(GameManager.instance.current_boat);
        // The gold cost is a tenth of gold_only_upgrade_value, rounded up, so 45 gives 4.5, shown
        // as 5.
        upgrade_cost_gold.text = Mathf.CeilToInt(GameManager.instance.current_boat.gold_only_upgrade_value * .1f).ToString();
        GameManager.instance.current_boat.load();

        for (int s = 0; s < stats.Length; s++)
        { stats[s].load_metadata(); }

        // Only the cost text's active flag is read here, so the label matches the last toggle.
        if (upgrade_cost_cash.gameObject.activeSelf)
            button_payment_label.text = "CASH";
        else
            button_payment_label.text = "GOLD";
    }

    public void toggle_payment()
    {
        if (upgrade_cost_cash.gameObject.activeSelf)
        {
            upgrade_cost_cash.gameObject.SetActive(false);
            upgrade_cost_gold.gameObject.SetActive(true);
            button_payment_label.text = "GOLD";
        }
        else
        {
            upgrade_cost_cash.gameObject.SetActive(true);
            upgrade_cost_gold.gameObject.SetActive(false);
            button_payment_label.text = "CASH";
        }
    }
}
