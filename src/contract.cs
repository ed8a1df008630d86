/*
 * Tracks a delivery contract as orders keyed by fish metadata id, each counting delivered against
 * required quantity. fill adds a delivery, caps it at the order's total and returns the excess.
 * When an order fills, check_completion tests whether every order is full, then queues the
 * rewards, updates career stats, removes the contract and saves. calculate_payout sums the order
 * totals, so it only reflects orders already added.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

[System.Serializable]
public class order
{
    public metadata metadata;
    public int total_quantity;
    public int current_quantity;

    public float get_ratio()
    {
        // This is float division, so a zero total_quantity yields infinity or NaN rather than
        // throwing.
        return (float) current_quantity / (float) total_quantity;
    }
}

[System.Serializable]
public class contract
{
    public marina marina;
    public Dictionary<string, order> order_dictionary;
    public int reward_exp;
    public int reward_cash;
    public void add_order(order order)
    {
        if (order_dictionary == null)
        {
            order_dictionary = new Dictionary<string, order>();
        }
        // A repeated id only raises the stored order's total; the new order's current_quantity is
        // dropped.
        if (order_dictionary.ContainsKey(order.metadata.id))
        {
            order_dictionary[order.metadata.id].total_quantity += order.total_quantity;
        }
        else
        {
            this.order_dictionary.Add(order.metadata.id, order);
        }
    }
    public void calculate_payout()
    {
        int count = 0;
        List<order> list = new List<order>(order_dictionary.Values);
        for(int i=0; i < list.Count; i++)
        {
            count += list[i].total_quantity;
        }
        // Cash is 24 percent of all required units, rounded up: 30 units give 7.2, so 8.
        this.reward_cash = Mathf.CeilToInt(count * 0.24f);
        // Unity's integer Random.Range excludes its top, so the offset is -2 to 1. Tier 2 yields
        // 200, 225, 250 or 275 experience. Tiers outside 0 to 9 leave reward_exp as it was.
        switch (exp_manager.instance.current_tier_index)
        {
            case 0:
            case 1:
                this.reward_exp = 100 + Random.Range(-2,2) * 10;
                break;
            case 2:
                this.reward_exp = 250 + Random.Range(-2,2) * 25;
                break;
            case 3:
                this.reward_exp = 500 + Random.Range(-2,2) * 50;
                break;
            case 4:
            case 5:
            case 6:
                this.reward_exp = 750 + Random.Range(-2,2) * 75;
                break;
            case 7:
            case 8:
            case 9:
                this.reward_exp = 1000 + Random.Range(-2, 2) * 100;
                break;
        }
    }
    //This function returns the overage, which is how much quantity is left over after filling the order to the max
    public int fill(metadata fish, int value)
    {
        int overage = 0;
        if (this.order_dictionary.ContainsKey(fish.id))
        {
            this.order_dictionary[fish.id].current_quantity += value;
            // Example: total 10, current 8, value 5 gives 13, so overage is 3 and current is
            // clamped to 10. An id not in the contract returns all of value.
            if (this.order_dictionary[fish.id].current_quantity >= this.order_dictionary[fish.id].total_quantity)
            {
                overage = this.order_dictionary[fish.id].current_quantity - this.order_dictionary[fish.id].total_quantity;
                this.order_dictionary[fish.id].current_quantity = this.order_dictionary[fish.id].total_quantity;
                this.check_completion();
            }

        }
        else
        {
            overage = value;
        }
        return overage;
    }
    public void check_completion()
    {
        bool complete = true;
        List<order> list = new List<order>(order_dictionary.Values);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].current_quantity < list[i].total_quantity)
            {
                complete = false;
                break;
            }
        }
        if (complete)
        {
            //give a payout reward for completing the contract
            UnityEvent ev = new UnityEvent();
            // Sound, cash and experience go into an event passed with the HUD message rather than
            // being applied here; the lambdas read reward_cash and reward_exp from this contract.
            ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
            ev.AddListener(() => { GameManager.instance.apply_cash_profit(reward_cash, false); });
            ev.AddListener(() => { exp_manager.instance.add_exp(reward_exp); });
            ui_hud.instance.info_stripe.send_message(this, ev, true);
            CareerManager.instance.add_weekly_reward();
            CareerManager.instance.add("total_contract_count", 1.0f);
            CareerManager.instance.remove_contract(this);
            SaveManager.instance.save_user_data();
        }
        
    }
}
