/*
 * Keeps the fishing catalogues and runs the timed fish simulation for one cast. Awake creates the
 * empty dictionaries and sets the static instance, and load_metadata then fills them once from the
 * child objects of props and fish and from the gear assets loaded from Resources. After a cast,
 * start_fish_biting starts a bite coroutine that restarts itself after every pass, so bite checks
 * repeat until stop, reset_fish_bite or start_fish_battle ends it. start_fish_battle switches to
 * an endless sprint and rest loop that starts short jump coroutines. load_results shows the catch,
 * records it in the aquarium through register_fish, and grants experience.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FishingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other objects should reach it only after this object has woken.
    /// </summary>
    public static FishingManager instance;

    public Dictionary<string, metadata_fishing_gear> gear_dictionary;
    /// <summary>
    /// Counts per gear name, keyed like gear_dictionary and set to 0 for each loaded asset.
    /// </summary>
    public Dictionary<string, int> gear_inventory;
    public Dictionary<string, objectPooler> prop_dictionary;
    /// <summary>
    /// Fish scene objects keyed by child name; get_fish hands these out, and they are not pooled.
    /// </summary>
    public Dictionary<string, fish> fish_dictionary;
    /// <summary>
    /// One aquarium_data per fish child, sharing its key, so register_fish can find it by the fish
    /// metadata id.
    /// </summary>
    public Dictionary<string, aquarium_data> aquarium_dictionary;

    public fishing_profile loadout_A;
    public bool loadout_A_unlocked;
    public fishing_profile loadout_B;
    public bool loadout_B_unlocked;
    public fishing_profile loadout_C;
    public bool loadout_C_unlocked;
    public fishing_profile loadout_D;
    public bool loadout_D_unlocked;

    public Transform props;
    public Transform fish;

    [Header("Fish Simulation")]
    public float min_fish_bite_distance;
    public float fish_timer;
    public float fish_bite_timer;
    public float fish_hook_timer;
    public Coroutine fish_bite_coroutine;
    public Coroutine fish_battle_coroutine;
    public Coroutine fish_jump_coroutine;
    public float fish_angle;
    public bool fish_biting;
    public bool fish_hooked;
    public bool fish_on;
    public bool fish_jump;
    /// <summary>
    /// Only ever cleared in this class, by stop and at the start of each bite pass.
    /// </summary>
    public float fish_slack_time;
    /// <summary>
    /// Pull strength written by the battle loop, agro times 1600 while sprinting and agro times
    /// 1000 while resting; stop sets it to 0.
    /// </summary>
    public float fish_force;
    public float fish_agro;
    public AudioSource fish_audio;
    public fish current_fish;
    /// <summary>
    /// One shared instance that the bite routine fills through ZoneManager.grab_fish and that
    /// load_results and register_fish later read.
    /// </summary>
    public handline_fishing_data fish_data;

    [Header("Fish Profiles")]
    public fish_profile very_small;
    public fish_profile small;
    public fish_profile medium;
    public fish_profile large;
    public fish_profile very_large;

    public void Awake()
    {
        // Last one to wake wins; a second FishingManager would replace this reference.
        FishingManager.instance = this;

        this.gear_dictionary = new Dictionary<string, metadata_fishing_gear>();
        this.gear_inventory = new Dictionary<string, int>();
        this.prop_dictionary = new Dictionary<string, objectPooler>();
        this.fish_dictionary = new Dictionary<string, fish>();
        this.aquarium_dictionary = new Dictionary<string, aquarium_data>();
    }

    /// <summary>
    /// Must run once, after Awake has created the dictionaries; Dictionary.Add throws on a
    /// duplicate key, so a second call or two children with the same name would throw.
    /// </summary>
    public void load_metadata()
    {
        objectPooler op = null;
        foreach (Transform child in this.props)
        {
            op = child.GetComponent<objectPooler>();
            // Each pooler allocates here, before get_prop can ask it for an object.
            op.allocate();

            this.prop_dictionary.Add(child.name, op);
        }

        fish f = null;
        aquarium_data ad = null;
        foreach (Transform child in this.fish)
        {
            f = child.GetComponent<fish>();
            this.fish_dictionary.Add(child.name, f);

            // Every fish gets an aquarium entry at load time, whether or not it has been caught.
            ad = new aquarium_data();
            ad.fish_id = child.name;
            this.aquarium_dictionary.Add(child.name, ad);
        }

        Object[] loaded = null;
        loaded = Resources.LoadAll("metadata_fishing_gear", typeof(metadata_fishing_gear));

        int length = loaded.Length;
        metadata_fishing_gear md = null;
        for (int i = 0; i < length; i++)
        {
            md = (metadata_fishing_gear)loaded[i];
            this.gear_dictionary.Add(md.name, md);
            // Every known gear name starts with a count of 0.
            this.gear_inventory.Add(md.name, 0);
        }
    }

    /// <summary>
    /// Returns true only when the catch is heavier than the weight stored for that species, and
    /// only then changes the entry. A missing id, or any other exception thrown along the way, ends
    /// in the outer catch and returns false.
    /// </summary>
    public bool register_fish(handline_fishing_data data)
    {
        try
        {
            aquarium_data ad = this.aquarium_dictionary[data.metadata.id];

            // Example: a stored best of 2.5 and a catch of 3.2 is a record, while a catch of 2.5
            // is not, because the comparison is strict.
            if (data.weight > ad.weight)
            {
                ad.date = System.DateTime.Now.ToLongDateString();

                UnityEvent reward_event;
                // The discovery reward is sent only the first time a record is set for a species.
                if (ad.discovered == false)
                {
                    ad.discovered = true;

                    reward_event = new UnityEvent();
                    // The gold is given by the listener, so it depends on the info stripe invoking
                    // reward_event.
                    reward_event.AddListener(delegate () {
                        GameManager.instance.apply_gold_profit(1);
                    });

                    ui_hud.instance.info_stripe.send_message(data.metadata.sprite, data.metadata.name + " has been added to the aquarium. You earned 1 gold!", reward_event, false);
                }

                // Trophy and legend catches each send their own message and reward on top of any
                // discovery message; other distribution types add nothing here.
                switch (data.distribution_type)
                {
                    case fish_distribution_type.trophy:
                        ad.trophy = true;

                        reward_event = new UnityEvent();
                        reward_event.AddListener(delegate () {
                            GameManager.instance.apply_gold_profit(1);
                        });

                        ui_hud.instance.info_stripe.send_message(data.metadata.sprite, "You caught a Trophy " + data.metadata.name + "! You earned 1 gold!", reward_event, false);
                        break;
                    case fish_distribution_type.legend:
                        // A legend also counts as a trophy, so both flags are set.
                        ad.trophy = true;
                        ad.legend = true;

                        reward_event = new UnityEvent();
                        reward_event.AddListener(delegate () {
                            GameManager.instance.apply_gold_profit(1);
                        });
                        reward_event.AddListener(delegate () {
                            GameManager.instance.apply_blue_chip_profit(1);
                        });

                        ui_hud.instance.info_stripe.send_message(data.metadata.sprite, "You caught a Legendary " + data.metadata.name + "! You earned 1 gold and 1 Blue Chip Token!", reward_event, false);
                        break;
                }

                ad.weight = data.weight;
                ad.length = data.size;

                // Each gear slot is read in its own try, so a null profile or a missing piece of
                // gear leaves just that id empty and the rest of the record is still saved.
                try
                {
                    ad.reel_id = GameManager.instance.current_fishing_profile.metadata_reel.name;
                }
                catch
                {
                    ad.reel_id = string.Empty;
                }

                try
                {
                    ad.rod_id = GameManager.instance.current_fishing_profile.metadata_rod.name;
                }
                catch
                {
                    ad.rod_id = string.Empty;
                }

                try
                {
                    ad.lure_id = GameManager.instance.current_fishing_profile.metadata_lure.name;
                }
                catch
                {
                    ad.lure_id = string.Empty;
                }

                try
                {
                    ad.line_id = GameManager.instance.current_fishing_profile.metadata_line.name;
                }
                catch
                {
                    ad.line_id = string.Empty;
                }

                // Saved only on the record path; a catch that returns false writes nothing.
                SaveManager.instance.save_core_unlocks();
                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Scans every loaded gear asset and keeps those whose type matches the menu tab; a category
    /// outside the four cases returns an empty list.
    /// </summary>
    public List<metadata_fishing_gear> get_category(tacklebox_menu category)
    {
        List<metadata_fishing_gear> gear = new List<metadata_fishing_gear>();
        List<metadata_fishing_gear> all_gear = new List<metadata_fishing_gear>(this.gear_dictionary.Values);

        int length = all_gear.Count;
        for (int i = 0; i < length; i++)
        {
            switch (category)
            {
                case tacklebox_menu.line:
                    if (all_gear[i].type == fishing_gear_type.line)
                    {
                        gear.Add(all_gear[i]);
                    }
                    break;
                case tacklebox_menu.lure:
                    if (all_gear[i].type == fishing_gear_type.lure)
                    {
                        gear.Add(all_gear[i]);
                    }
                    break;
                case tacklebox_menu.reel:
                    if (all_gear[i].type == fishing_gear_type.reel)
                    {
                        gear.Add(all_gear[i]);
                    }
                    break;
                case tacklebox_menu.rod:
                    if (all_gear[i].type == fishing_gear_type.rod)
                    {
                        gear.Add(all_gear[i]);
                    }
                    break;
            }
        }

        return gear;
    }

    public metadata_fishing_gear get_gear(string str)
    {
        if (gear_dictionary.ContainsKey(str))
        {
            return gear_dictionary[str];
        }

        return null;
    }

    /// <summary>
    /// Returns null for an unknown key; otherwise the result depends on the pooler's
    /// GetPooledObject.
    /// </summary>
    public GameObject get_prop(string str)
    {
        if (prop_dictionary.ContainsKey(str))
        {
            return prop_dictionary[str].GetPooledObject();
        }

        return null;
    }

    /// <summary>
    /// Always hides and clears the current fish first, even when the key is unknown. The caller
    /// must store the result back into current_fish.
    /// </summary>
    public fish get_fish(string str)
    {
        if (this.current_fish != null)
        {
            this.current_fish.gameObject.SetActive(false);
            this.current_fish = null;
        }

        if (fish_dictionary.ContainsKey(str))
        {
            return fish_dictionary[str];
        }

        return null;
    }

    /// <summary>
    /// Ends every simulation coroutine and clears the force, slack time and state flags, which
    /// leaves the manager idle until start_fish_biting is called again.
    /// </summary>
    public void stop()
    {
        if (this.fish_bite_coroutine != null)
        {
            StopCoroutine(this.fish_bite_coroutine);
            this.fish_bite_coroutine = null;
        }

        if (this.fish_battle_coroutine != null)
        {
            StopCoroutine(this.fish_battle_coroutine);
            this.fish_battle_coroutine = null;
        }

        if (this.fish_jump_coroutine != null)
        {
            StopCoroutine(this.fish_jump_coroutine);
            this.fish_jump_coroutine = null;
        }

        this.fish_force = 0;
        this.fish_slack_time = 0;
        this.fish_jump = false;
        this.fish_biting = false;
        this.fish_on = false;
        this.fish_hooked = false;
    }

    /// <summary>
    /// Like start_fish_biting, but it also ends any battle, so a fight can be dropped straight back
    /// to waiting for a bite.
    /// </summary>
    public void reset_fish_bite()
    {
        if (this.fish_bite_coroutine != null)
        {
            StopCoroutine(this.fish_bite_coroutine);
        }
        this.fish_bite_coroutine = null;

        if (this.fish_battle_coroutine != null)
        {
            StopCoroutine(this.fish_battle_coroutine);
        }
        this.fish_battle_coroutine = null;

        this.start_fish_biting();
    }

    public void start_fish_biting()
    {
        // Stopping first keeps only one bite loop running, because each pass of the routine starts
        // the next one.
        if(this.fish_bite_coroutine != null)
        {
            StopCoroutine(this.fish_bite_coroutine);
            this.fish_bite_coroutine = null;
        }

        this.fish_biting = false;
        this.fish_on = false;
        
        ui_hud.instance.fishing_controls.bob.Play("idle");
        this.fish_bite_coroutine = StartCoroutine(fish_bite_routine());
    }

    /// <summary>
    /// Ends the self-restarting bite loop before the fight starts, so the two coroutines never run
    /// at the same time.
    /// </summary>
    public void start_fish_battle()
    {
        if (this.fish_battle_coroutine != null)
        {
            StopCoroutine(this.fish_battle_coroutine);
        }

        if (this.fish_bite_coroutine != null)
        {
            StopCoroutine(this.fish_bite_coroutine);
            this.fish_bite_coroutine = null;
        }

        this.fish_biting = false;
        this.fish_on = false;


        // The old battle handle is replaced here, which is why it is not cleared above.
        this.fish_battle_coroutine = StartCoroutine(fish_battle_routine());
    }

    /// <summary>
    /// Reads fish_data, so it must follow a bite pass that filled it. A present 3D fish is shown in
    /// the results rig; otherwise only its sprite icon is shown.
    /// </summary>
    public void load_results()
    {
        ui_hud.instance.fishing_controls.fish_icon.gameObject.SetActive(false);
        ui_hud.instance.fishing_controls.results_stars.SetActive(false);
        ui_hud.instance.fishing_controls.results_legend.SetActive(false);
        ui_hud.instance.fishing_controls.results_new_record.SetActive(false);

        if (this.current_fish != null)
        {
            this.current_fish.gaff();
            GameManager.instance.rig_fishing.fish_results.gameObject.SetActive(true);
            GameManager.instance.rig_fishing.fish_results_anim.Play("open", 0, 0f);
        }
        else
        {
            ui_hud.instance.fishing_controls.fish_icon.gameObject.SetActive(true);
            ui_hud.instance.fishing_controls.fish_icon.sprite = this.fish_data.metadata.sprite;
        }

        ui_hud.instance.switch_menu(menu_state.fishing_results);

        ui_hud.instance.fishing_controls.results.gameObject.SetActive(true);
        ui_hud.instance.fishing_controls.results_title.text = this.fish_data.metadata.name;
        ui_hud.instance.fishing_controls.results_lbs.text = string.Format("{0:0.000} lbs", this.fish_data.weight);
        ui_hud.instance.fishing_controls.results_size.text = string.Format("{0:0.000} inches", this.fish_data.size);
        ui_hud.instance.fishing_controls.button_keep.interactable = true;

        // A new personal best for the species turns on the record badge; register_fish also saves
        // and sends any rewards.
        if (this.register_fish(this.fish_data))
        {
            ui_hud.instance.fishing_controls.results_new_record.SetActive(true);
        }

        if (!GameManager.instance.current_boat.perk_unlimited_fish_quota)
        {
            // Keep is disabled when the weight would overflow either limit. Example: weight 4,
            // current value 20, capacity 22 gives 24, above 22, so the fish cannot be kept.
            if((this.fish_data.weight + GameManager.instance.current_boat.current_fish_value > GameManager.instance.current_boat.fish_capacity) || (this.fish_data.weight + GameManager.instance.current_boat.current_fish_quota > GameManager.instance.current_boat.fish_quota))
            {
                ui_hud.instance.fishing_controls.button_keep.interactable = false;
            }
        }

        int exp_gain = this.fish_data.exp_reward;
        if (GameManager.instance.current_boat.perk_2x_recreational_bonus)
        {
            // Example: an exp_reward of 50 becomes 100 with the perk.
            exp_gain *= 2;
        }

        fish_distribution_type type = this.fish_data.distribution_type;
        switch (type)
        {
            case fish_distribution_type.q2:
            case fish_distribution_type.q3:
                AudioManager.instance.vo("keeper");
                break;
            case fish_distribution_type.trophy:
                AudioManager.instance.vo("trophy");

                ui_hud.instance.fishing_controls.results_title.text = "Trophy " + this.fish_data.metadata.name;

                ui_hud.instance.fishing_controls.results_stars.SetActive(true);

                // Only trophies bump the career trophy counter, and legend catches do not add to
                // it.
                CareerManager.instance.add("total_trophy_count", 1);
                break;
            case fish_distribution_type.legend:
                AudioManager.instance.vo("trophy");

                ui_hud.instance.fishing_controls.results_title.text = "Legendary " + this.fish_data.metadata.name;

                ui_hud.instance.fishing_controls.results_stars.SetActive(true);
                ui_hud.instance.fishing_controls.results_legend.SetActive(true);
                break;
            default:

                break;
        }

        // Uses the title after the switch, so trophy and legend catches are logged with their
        // prefixed names.
        CareerManager.instance.add_log(GameManager.instance.current_boat.boat_name + "- Caught a " + ui_hud.instance.fishing_controls.results_title.text + "(" + string.Format("{0:0.000} lbs", this.fish_data.weight) + ", " + string.Format("{0:0.000} inches", this.fish_data.size) + ")");
        exp_manager.instance.add_exp(exp_gain);
    }

    //Simulation
    public IEnumerator fish_bite_routine()
    {
        #region

        // The lure flag picks the depth band and the lure height that is allowed. Bottom needs y
        // below 5, mid y below 15, and top y above 15, so a top lure at exactly 15 never counts,
        // and an unknown flag leaves isValid false.
        depth_profile profile = depth_profile.bottom;
        bool isValid = false;
        switch (GameManager.instance.current_fishing_profile.metadata_lure.flag)
        {
            case "bottom":
                profile = depth_profile.bottom;

                if(GameManager.instance.rig_fishing.rb_lure_active.transform.position.y < 5f)
                {
                    isValid = true;
                }

                break;
            case "mid":
                profile = depth_profile.mid;

                if (GameManager.instance.rig_fishing.rb_lure_active.transform.position.y < 15f)
                {
                    isValid = true;
                }

                break;
            case "top":
                profile = depth_profile.top;

                if (GameManager.instance.rig_fishing.rb_lure_active.transform.position.y > 15f)
                {
                    isValid = true;
                }

                break;
        }

        ui_hud.instance.fishing_controls.exclamation.gameObject.SetActive(false);
        
        if (isValid)
        {
            // These chances are reset every pass before grab_fish fills fish_data for the lure
            // position.
            this.fish_data.trophy_chance = 0.005f;
            this.fish_data.legendary_chance = 0.00025f;
            // isValid now also depends on ZoneManager finding a fish for this spot and depth.
            isValid = ZoneManager.instance.grab_fish(GameManager.instance.rig_fishing.rb_lure_active.transform.position, profile, this.fish_data);
            Debug.Log("There: " + this.fish_data.size);
        }

        float time = 0;
        float tug_wait = 0;

        this.fish_slack_time = 0;
        ui_hud.instance.fishing_controls.bob.Play("idle");
        tug_wait = 0f;
        this.fish_biting = false;
        this.fish_hooked = false;

        // Every pass waits 2.4 to 5.6 seconds before any bite check, even when nothing can bite.
        fish_timer = Random.Range(2.4f, 5.6f);
        yield return new WaitForSeconds(this.fish_timer);

        // The cast distance is checked after the wait, so reeling in during the wait can still
        // stop the bite.
        if ((isValid) && GameManager.instance.rig_fishing.distance >= this.min_fish_bite_distance)
        {
            Debug.Log("Here: " + this.fish_data.size);

            // get_fish hides the previous fish before this one is chosen.
            this.current_fish = this.get_fish(this.fish_data.metadata.id);
            Debug.Log(this.fish_data.metadata.id);

            if (this.current_fish != null)
            {
                this.current_fish.attach_fish_pivot();
            }

            float bite_roll = Random.Range(0f, 1f);
            Debug.Log("Bite: " + bite_roll + "_" + this.fish_data.hook_chance);
            // Example with hook_chance 0.3: a roll of 0.25 bites, a roll of 0.45 nibbles because
            // 0.25 is at most 0.3, and a roll of 0.6 gives nothing. The nibble band is hook_chance
            // to hook_chance plus 0.2.
            if (bite_roll <= this.fish_data.hook_chance)
            {
                this.fish_biting = true;
                ui_hud.instance.fishing_controls.bob.Play("biting");
                ui_hud.instance.fishing_controls.exclamation.gameObject.SetActive(true);
                ui_hud.instance.fishing_controls.exclamation_instructions.text = "Wait";
                time = Random.Range(0.618f, 2.4f);
                while (time > 0)
                {
                    // tug_wait is 0 on the first pass, so the first tug adds no force; later tugs
                    // scale with the previous wait and with the lure mass, so lure weight does not
                    // change how strongly the bob moves.
                    GameManager.instance.rig_fishing.rb_lure_active.AddForceAtPosition(Vector3.down * tug_wait * GameManager.instance.rig_fishing.rb_lure_active.mass, GameManager.instance.rig_fishing.lure_pt.position, ForceMode.Impulse);

                    // The random wait both spaces the tugs and sets the size of the next tug.
                    tug_wait = Random.Range(0.24f, 1.0f);
                    yield return new WaitForSeconds(tug_wait);

                    time -= tug_wait;
                }

                this.fish_biting = false;
                // fish_hooked stays true only for the window below and is cleared when it ends.
                this.fish_hooked = true;

                ui_hud.instance.fishing_controls.exclamation_instructions.text = "Tilt back to set hook";
                ui_hud.instance.fishing_controls.bob.Play("hooked");

                // Example: a window of 2.0 seconds gives four pulses, at 2.0, 1.382, 0.764 and
                // 0.146 seconds left, before time drops below 0.
                time = Random.Range(0.618f, 2.4f);
                while (time > 0)
                {
                    if (GameManager.instance.vibrate)
                    {
                        Handheld.Vibrate();
                    }
                    // A fixed impulse of one unit per unit of mass, so the pull on the lure
                    // matches for light and heavy lures.
                    GameManager.instance.rig_fishing.rb_lure_active.AddForceAtPosition(Vector3.down * 1f * GameManager.instance.rig_fishing.rb_lure_active.mass, GameManager.instance.rig_fishing.lure_pt.position, ForceMode.Impulse);

                    yield return new WaitForSeconds(0.618f);

                    time -= 0.618f;
                }

                this.fish_hooked = false;

            }
            else if(bite_roll - 0.2f <= this.fish_data.hook_chance)
            {
                ui_hud.instance.fishing_controls.exclamation.gameObject.SetActive(true);
                ui_hud.instance.fishing_controls.exclamation_instructions.text = "Wait";
                ui_hud.instance.fishing_controls.bob.Play("biting");
                yield return new WaitForSeconds(Random.Range(1.618f, 3f));
            }
            else
            {
                yield return new WaitForSeconds(Random.Range(1.618f, 3f));
            }

        }

        // The routine starts its own next pass and stores the new handle, so bite checks go on
        // until another method stops fish_bite_coroutine.
        this.fish_bite_coroutine = StartCoroutine(fish_bite_routine());

        #endregion
    }

    /// <summary>
    /// Runs until stopped, switching between a narrow sprint cone and a wide rest cone. sprint_time
    /// and rest_time are rolled once and reused in every cycle.
    /// </summary>
    public IEnumerator fish_battle_routine()
    {
        #region

        ui_hud.instance.fishing_controls.exclamation.gameObject.SetActive(false);
        this.fish_on = true;
        this.fish_agro = this.fish_data.agro;

        float sprint_time = Random.Range(3f, 5f);
        float rest_time = Random.Range(1.618f, 3.6f);

        float min_angle_sprint = -45f;
        float max_angle_sprint = 45f;
        float min_angle_rest = -120f;
        float max_angle_rest = 120f;

        // Example: agro 0.6 gives a sprint force of 960 and a rest force of 600.
        float sprint_force = this.fish_data.agro * 1600;
        float rest_force = this.fish_data.agro * 1000;

        int jump_count = 0;

        GameManager.instance.rig_fishing.fish_pivot.SetActive(true);

        while (true)
        {
            this.fish_angle = Random.Range(min_angle_sprint, max_angle_sprint);

            if (this.current_fish != null)
            {
                this.current_fish.anim.speed = 10;
            }

            this.fish_audio.pitch = Random.Range(1.15f, 1.35f);
            this.fish_audio.volume = 1.0f;

            // Example: agro 0.6 allows up to 2 jumps per sprint. At agro 0.25 or below, jump_count
            // stays at 0, so that fish never jumps.
            if(this.fish_data.agro > 1f)
            {
                jump_count = 3;
            }
            else if(this.fish_data.agro > 0.5f)
            {
                jump_count = 2;
            }
            else if(this.fish_data.agro > 0.25f)
            {
                jump_count = 1;
            }

            // Jumps are spread over the sprint only, and the coroutine gets the same duration as
            // the sprint wait.
            this.fish_jump_coroutine = StartCoroutine(fish_jump_routine(jump_count, sprint_time));
            this.fish_force = sprint_force;
            yield return new WaitForSeconds(sprint_time);

            this.fish_force = rest_force;
            // Ends any jump still running when the sprint ends and clears fish_jump, so a fish
            // never stays in the air during a rest.
            if (this.fish_jump_coroutine != null)
            {
                StopCoroutine(this.fish_jump_coroutine);
                this.fish_jump = false;
                this.fish_jump_coroutine = null;
            }

            if (this.current_fish != null)
            {
                this.current_fish.anim.speed = 10;
            }

            this.fish_angle = Random.Range(min_angle_rest, max_angle_rest);
            this.fish_audio.pitch = Random.Range(0.65f, 0.72f);
            this.fish_audio.volume = 0.6f;
            yield return new WaitForSeconds(rest_time);
        }

        #endregion
    }

    /// <summary>
    /// The int Random.Range excludes its maximum, so this picks 0 to jump jumps. Example: jump 2
    /// and time 4 may give 2 jumps with a 2-second slot each, airborne for 0.318 to 0.618 seconds
    /// at the start of each slot.
    /// </summary>
    public IEnumerator fish_jump_routine(int jump, float time)
    {
        #region

        int jumps = Random.Range(0, jump + 1);
        float jump_time = 0;

        if (jumps > 0)
        {
            jump_time = time / jumps;

            float up_time = 0f;
            while (jumps > 0)
            {
                this.fish_jump = true;

                up_time = Random.Range(0.318f, 0.618f);
                yield return new WaitForSeconds(up_time);

                this.fish_jump = false;

                yield return new WaitForSeconds(jump_time - up_time);

                jumps--;
            }
        }

        // Clears its own handle when it finishes, so the battle loop skips StopCoroutine for a
        // jump routine that has already ended.
        this.fish_jump_coroutine = null;
        #endregion
    }
}
