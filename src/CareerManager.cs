/*
 * Tracks career progress: named metrics with linked achievements, discovery pins, three contract
 * slots, a weekly reward counter and a dated journal. Awake only creates the empty collections.
 * load_metadata must run after it, once DataManager has its fish list and the HUD and discovery
 * map exist, to fill metrics, achievements and pins. add and overwrite change a metric and
 * immediately have it check its achievements, while unlock_achievement and unlock_discovery hand
 * rewards and messages to the HUD and persist through SaveManager. Contracts are generated per
 * marina, kept in slots A to C, and filled from caught amounts in slot order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One journal day: a calendar date and the messages add_log received on it, in arrival order.
/// </summary>
[Serializable]
public class log_entry
{
    public DateTime date;
    public List<string> logs;

    public log_entry()
    {
        this.logs = new List<string>();
    }

    public log_entry(DateTime d, string str)
    {
        this.date = d;
        this.logs = new List<string>();
        this.logs.Add(str);
    }

}

public class CareerManager : MonoBehaviour
{
    public static CareerManager instance;
    
    /// <summary>
    /// Counts earned weekly rewards; add_weekly_reward caps it at 9 and grants a chest at 3, 6 and
    /// 9.
    /// </summary>
    public int weekly_reward_count;  
    public DateTime weekly_reward_time_stamp;

    public bool contract_A_active;
    public contract contract_A;
    public bool contract_B_active;
    public contract contract_B;
    public bool contract_C_active;
    public contract contract_C;


    public string[] base_metrics;

    /// <summary>
    /// Keyed by the base_metrics entries and the fish ids; it stays empty until load_metadata, so
    /// add and overwrite ignore every id before then.
    /// </summary>
    public Dictionary<string, metric> metric_dictionary;
    /// <summary>
    /// Maps each achievement id to whether it is unlocked; every loaded achievement starts false.
    /// </summary>
    public Dictionary<string, bool> achievement_dictionary;
    /// <summary>
    /// Pins keyed by the name of their transform under the discovery object.
    /// </summary>
    public Dictionary<string, pin> discovery_dictionary;
    public List<metadata_achievement> achievement_list;

    /// <summary>
    /// Newest day first, because add_log inserts each new day at index 0.
    /// </summary>
    public List<log_entry> journal_list;


    // Delegates and callback events
    // -------------------------------------------------------------------------------------------------------
    static UnityAction lw;

    // Frame update functions
    // -------------------------------------------------------------------------------------------------------


    public void Update()
    {
      
    }

    // Object lifetime functions
    // -------------------------------------------------------------------------------------------------------
    public void Awake()
	{
        // Only allocates; nothing is loaded until load_metadata runs.
        instance = this;
        achievement_dictionary = new Dictionary<string, bool>();
        metric_dictionary = new Dictionary<string, metric>();
        achievement_list = new List<metadata_achievement>();
        discovery_dictionary = new Dictionary<string, pin>();
        journal_list = new List<log_entry>();
    }

    public void load_metadata()
	{
        int count = base_metrics.Length;
        for (int i = 0; i < count; ++i)
        {
            // Dictionary.Add throws on a repeated id, so base_metrics and fish ids must all be
            // distinct and load_metadata can run only once per instance.
            this.metric_dictionary.Add(base_metrics[i], new metric(base_metrics[i]));
        }

        count = DataManager.instance.fish_list.Count;
        for (int i = 0; i < count; ++i)
        {
            this.metric_dictionary.Add(DataManager.instance.fish_list[i].id, new metric(DataManager.instance.fish_list[i].id));
        }
        var achievements = Resources.LoadAll("metadata_achievement", typeof(metadata_achievement));
        count = achievements.Length;
        metadata_achievement a = null;
        for (int i = 0; i < count; ++i)
        {
            a = (metadata_achievement)achievements[i];
            // The asset name becomes the achievement id, so renaming the asset changes the key
            // that holds its unlock state.
            a.achievement_id = achievements[i].name;
            this.achievement_list.Add(a);
            this.achievement_dictionary.Add(a.achievement_id, false);
        }

        count = this.achievement_list.Count;
        for (int i = 0; i < count; ++i)
        {
            // Achievements whose metric_id is not a loaded metric stay in the list and dictionary
            // but are attached to no metric, so add and overwrite never check them.
            if (this.metric_dictionary.ContainsKey(this.achievement_list[i].metric_id))
            {
                this.metric_dictionary[this.achievement_list[i].metric_id].add_achievement(achievement_list[i]);
            }
        }

        // Starting with all three slots empty makes contract_available return true and
        // add_contract fill slot A first.
        this.contract_B = this.contract_A = this.contract_C = null;
 

        // Runs after achievement_list is complete, so the career screen receives every loaded
        // achievement.
        ui_hud.instance.main_menu.career.load_achievements();

        pin p = null;
        foreach (Transform t in GameManager.instance.discovery.transform)
        {
            // Children without a pin component are skipped.
            p = t.GetComponent<pin>();
            if (p != null)
            {
                this.discovery_dictionary.Add(t.name, p);
            }
        }
    }


    // -------------------------------------------------------------------------------------------------------
    public contract generate_random_contract(marina marina)
    {
        // Builds a contract of one to five candidate orders, since the integer Range(1, 6) yields
        // 1 to 5; candidates that are empty or not allowed at the current tier are dropped.
        contract c = new contract();
        c.marina = marina;
        int tier_index = exp_manager.instance.current_tier_index;

        int i = 0;
        int k = 0;
        int count = 0;
        int quantity = 0;
        count = UnityEngine.Random.Range(1, 6);
        for (i = 0; i < count; ++i)
        {
            order o = new order();
            // Chooses fish, shellfish or crustaceans evenly; an empty marina list gives no order.
            int j = UnityEngine.Random.Range(0, 3);
            switch (j)
            {
                case 0:
                    k = UnityEngine.Random.Range(0, c.marina.fish.Count);
                    o.metadata = k < c.marina.fish.Count ? c.marina.fish[k] : null;
                    break;
                case 1:
                    k = UnityEngine.Random.Range(0, c.marina.shellfish.Count);
                    o.metadata = k < c.marina.shellfish.Count ? c.marina.shellfish[k] : null;
                    break;
                case 2:
                    k = UnityEngine.Random.Range(0, c.marina.crustaceans.Count);
                    o.metadata = k < c.marina.crustaceans.Count ? c.marina.crustaceans[k] : null;
                    break;
            }

            // Range(-2, 2) yields -2 to 1, so the base can move two steps down or one step up:
            // tiers 0 and 1 give 80, 90, 100 or 110, and tier 2 gives 600 to 825 in steps of 75. A
            // tier outside 0 to 9 matches no case and reuses the previous order's quantity, or 0
            // for the first order.
            switch (tier_index)
            {
                case 0:
                case 1:
                    quantity = 100 + (UnityEngine.Random.Range(-2, 2) * 10);
                    break;
                case 2:
                    quantity = 750 + (UnityEngine.Random.Range(-2, 2) * 75);
                    break;
                case 3:
                    quantity = 1500 + (UnityEngine.Random.Range(-2, 2) * 150);
                    break;
                case 4:
                case 5:
                case 6:
                    quantity = 5000 + (UnityEngine.Random.Range(-2, 2) * 500);
                    break;
                case 7:
                case 8:
                case 9:
                    quantity = 10000 + (UnityEngine.Random.Range(-2, 2) * 1000);
                    break;
            }

            o.total_quantity = quantity;

            bool process = o.metadata != null;

            // Below tier 2, bottom-depth fish and all shellfish are rejected, while crustaceans
            // and other fish pass.
            if (tier_index < 2 && process)
            {
                switch (o.metadata.type)
                {
                    case fish_type.fish:
                        switch (o.metadata.depth)
                        {
                            case depth_profile.bottom:
                                process = false;
                                break;
                        }
                        break;
                    case fish_type.shellfish:
                        process = false;
                        break;
                }
            }

            if (process == true)
            {
                c.add_order(o);
            }
        }


        // If every candidate was discarded the method retries recursively; a marina offering
        // nothing allowed at the current tier gives no contract.
        if (c.order_dictionary != null)
        {
            // A non-null order_dictionary is taken here as the sign that at least one order was
            // kept.
            c.calculate_payout();
            return c;
        }

        // Mirrors the rejection rules. Below tier 2, a marina with no crustaceans and no fish off
        // the bottom can never yield an order; from tier 2 up, the same holds when it has no fish,
        // shellfish or crustaceans. Without this check the recursion below would never end.
        if (marina.crustaceans.Count == 0 && (tier_index < 2 ? !marina.fish.Exists(f => f.depth != depth_profile.bottom) : marina.fish.Count + marina.shellfish.Count == 0))
        {
            return null;
        }

        // Each retry draws fresh orders, and any marina that passed the check above has a nonzero
        // chance of keeping one.
        return generate_random_contract(marina);

    }

    public void unlock_achievement(metadata_achievement achievement)
    {
        // Indexer assignment, so an id missing from the dictionary is added rather than rejected.
        this.achievement_dictionary[achievement.achievement_id] = true;
        

        // Rewards are not applied here: the sound, weekly reward and experience are listeners on
        // the event passed with the message to the info stripe.
        UnityEvent e = new UnityEvent();
        e.AddListener(() => AudioManager.instance.Play("fx_yes"));
        e.AddListener(() => add_weekly_reward());
        e.AddListener(() => exp_manager.instance.add_exp(achievement.reward_exp));
        ui_hud.instance.info_stripe.send_message(achievement, e);

        // Gold and cash each get their own message and event, and only when that reward is
        // positive.
        if (achievement.reward_gold > 0)
        {
            e = new UnityEvent();
            e.AddListener(() => GameManager.instance.apply_gold_profit(achievement.reward_gold));
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold,
                "You received " + achievement.reward_gold.ToString() + " gold!", e);
        }

        if (achievement.reward_cash > 0)
        {
            e = new UnityEvent();
            e.AddListener(() => GameManager.instance.apply_cash_profit(achievement.reward_cash));
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_cash,
                "You received $" + achievement.reward_cash.ToString() + "!", e);
        }

        SaveManager.instance.save_core_unlocks();
    }

    public void unlock_discovery(pin p)
    {
        p.discovered = true;
        SaveManager.instance.save_core_unlocks();

        int xp = 0;
        string text = string.Empty;
        // Regions and lighthouses each bump their own count metric, while landmarks give the same
        // 500 experience as lighthouses but touch no metric. Any other type gives 0 experience and
        // an empty title.
        switch (p.type)
        {
            case pin_type.region:
                this.add("total_region_count", 1);
                text = "REGION DISCOVERED";
                xp = 250;
                break;
            case pin_type.landmark:
                
                text = "LANDMARK DISCOVERED";
                xp = 500;
                break;
            case pin_type.lighthouse:
                this.add("total_lighthouse_count", 1);
                text = "LANDMARK DISCOVERED";
                xp = 500;
                break;
        }
        exp_manager.instance.add_exp(xp);

        AudioManager.instance.Play("fx_discovery");
        ui_hud.instance.overlay.show_title(text, p.title, xp);
    }

    public void add(string id, float value)
    {
        // Unknown ids are ignored without a message; a known metric is changed and then checks its
        // achievements right away.
        if (this.metric_dictionary.ContainsKey(id))
        {
            this.metric_dictionary[id].value += value;
            this.metric_dictionary[id].check_achievements();
        }
    }

    public void overwrite(string id, float value)
    {
        if (this.metric_dictionary.ContainsKey(id))
        {
            // Replaces the value instead of adding to it; otherwise it behaves like add, including
            // the silent skip for unknown ids.
            this.metric_dictionary[id].value = value;
            this.metric_dictionary[id].check_achievements();
        }
    }
       
    public bool contract_available()
    {
        // True when at least one of the three slots is empty.
        if (this.contract_A == null || this.contract_B == null || this.contract_C == null)
        {
            return true;
        }
        return false;
    }

    public void remove_contract(contract contract)
    {
        // Matched by reference; every slot holding this object is cleared, and an unmatched
        // contract changes nothing.
        if (contract == this.contract_A)
        {
            this.contract_A = null;
            this.contract_A_active = false;
        }
        if (contract == this.contract_B)
        {
            this.contract_B = null;
            this.contract_B_active = false;
        }
        if (contract == this.contract_C)
        {
            this.contract_C = null;
            this.contract_C_active = false;
        }
    }

    public void add_contract(contract contract)
    {
        // Fills the first empty slot in the order A, B, C; when all three are occupied the
        // contract is discarded without notice.
        if (this.contract_A == null)
        {
            this.contract_A = contract;
            this.contract_A_active = true;
            return;
        }
        if (this.contract_B == null)
        {
            this.contract_B = contract;
            this.contract_B_active = true;
            return;
        }
        if (this.contract_C == null)
        {
            this.contract_C = contract;
            this.contract_C_active = true;
            return;
        }
    }

    public void fill_contracts(metadata fish, int value)
    {
        if (this.contract_A != null)
        {
            // value becomes whatever each fill returns, and later slots get a turn only while it
            // stays positive; if A returns 0, B and C are skipped.
            value = this.contract_A.fill(fish, value);
        }
        if (this.contract_B != null && value > 0)
        {
            value = this.contract_B.fill(fish, value);
        }
        if (this.contract_C != null && value > 0)
        {
            value = this.contract_C.fill(fish, value);
        }
    }
	
	public void add_weekly_reward()
	{
		// Every third call up to the ninth adds one basic chest; once the count reaches 9, later
		// calls only save.
		if (weekly_reward_count < 9)
		{
			weekly_reward_count += 1;
			if (weekly_reward_count == 3 || weekly_reward_count == 6 || weekly_reward_count == 9)
			{
				ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_chest, "You've earned a chest! Claim your reward at the Purchase menu.", null);
				GameManager.instance.chest_basic_count += 1;
			}
		}		
		// Saves on every call, including when the count is already capped.
		SaveManager.instance.save_user_data();
	}

    public void add_log(string str)
    {
        if (this.journal_list.Count == 0)
        {
            // DateTime.Now.Date is local midnight, so entries are grouped by the player's local
            // calendar day.
            this.journal_list.Insert(0, new log_entry(DateTime.Now.Date, str));
        }
        else
        {
            // Only the newest entry is compared: a message from today joins it, and any other date
            // starts a new day at the front.
            if (this.journal_list[0].date != DateTime.Now.Date)
            {
                this.journal_list.Insert(0, new log_entry(DateTime.Now.Date, str));
            }
            else
            {
                this.journal_list[0].logs.Add(str);
            }
        }

        // Writes the journal after every single message.
        SaveManager.instance.save_logs();

    }

}
