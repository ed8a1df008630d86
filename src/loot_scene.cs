using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
//what kind of chest are we using
public enum chest_type { basic, pro, elite, blue_chip }

/// <summary>
/// Runs the chest opening room: shows each stored chest in turn, pays its rewards, then returns to
/// the world.
/// </summary>
public class loot_scene : MonoBehaviour
{
    //Store the chest type
    public chest_type chest_type;
    //Once turned on, we can see how many chests we have
    public int chest_count;
    //Animator to control Open and Exit animations
    public Animator anim;
    public Vector3 sun_rotation, prev_sun_rotation;
    public GameObject spot_light;
    //Chest materials for each chest type
    public Material material_basic, material_pro, material_elite;
    //renderer for the chest- this is how we adjust the materials of it
    public MeshRenderer[] renderers;
    //Button we are turning off and on to manage the flow initiated by the user
    public GameObject button_open_chest, button_queue_next;

    //call the open loot room
    public void open()
    {
        // Called again for each chest; the world's sun angle is kept from the first call only.
        if (!this.gameObject.activeSelf)
            prev_sun_rotation = GameManager.instance.rig_camera.sun.transform.localEulerAngles;
        GameManager.instance.rig_camera.sun.transform.localEulerAngles = sun_rotation;
        this.gameObject.SetActive(true);
        button_open_chest.gameObject.SetActive(false);
        button_queue_next.gameObject.SetActive(false);
        anim.Play("enter");
        StartCoroutine(open_routine());
    }
    public void open_sfx()
    {
        AudioManager.instance.Play("fx_chest_enter", 1.0f);
    }
    public IEnumerator open_routine()
    {
        yield return new WaitForSeconds(1.0f);
        //give the user the ability to go ahead and open the chest
        button_open_chest.gameObject.SetActive(true);
    }
    //call this function to start the open_chest_routine
    public void toggle_open_chest()
    {
        AudioManager.instance.Play("fx_chest_open", 1.0f);
        anim.Play("open");
        button_open_chest.gameObject.SetActive(false);
        StartCoroutine(open_chest_routine());
        this.chest_count -= 1;
        
    }
    public IEnumerator open_chest_routine()
    {
        yield return new WaitForSeconds(1.0f);
        // The two waits total 2.618 seconds before rewards are sent.
        yield return new WaitForSeconds(1.618f);
        // The blue_chip chest type has no case here and gives nothing.
        switch (this.chest_type)
        {
            case chest_type.basic:
                give_reward_cash();
                give_reward_gold();
                break;
            
            case chest_type.pro:
                give_reward_cash();
                give_reward_blue_chip();
                give_reward_flag();
                break;
            case chest_type.elite:
                give_reward_cash();
                give_reward_boat();
                give_reward_blue_chip();
                break;
        }
        //this is set to false by default
        //open the button to advance the flow, either quit out or open another chest
        button_queue_next.gameObject.SetActive(true);
    }
    /// <summary>
    /// Opens the next chest while any remain, otherwise restores the sun and leaves.
    /// </summary>
    public void toggle_queue_next()
    {
        //this is off by default
        button_queue_next.gameObject.SetActive(false);
        //if we still have some chests to go, run this again
        if (chest_count > 0)
        {
            open();
        }
        //if there are no more chests, go back to the world
        else
        {
            GameManager.instance.rig_camera.sun.transform.localEulerAngles = prev_sun_rotation;
            ui_hud.instance.back(); 
            close();
        }
    }
    public void close()
    {
        //make sure to save the updated chest count
        SaveManager.instance.save_user_data();
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Moves the whole stored count into the scene and zeroes it before saving, so the chests
    /// cannot be granted twice.
    /// </summary>
    public void load_basic_chest()
    {
        //give the game total count from the chest cache
        chest_count = GameManager.instance.chest_basic_count;
        //nullify the chest cache count
        GameManager.instance.chest_basic_count = 0;
        //Rig manager will make sure the chest is ready to grant again on next launch, this guarantees it is on the same session
        GameManager.instance.timed_basic_chest_primed = true;
        //make sure we save the change
        SaveManager.instance.save_user_data();
        //make sure we set the chest type properly
        this.chest_type = chest_type.basic;
        //set the mesh materials with the appropriate mat
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = material_basic;
        }
    }
    public void load_pro_chest()
    {
        //give the game total count from the chest cache
        chest_count = GameManager.instance.chest_pro_count;
        //nullify the chest cache count
        GameManager.instance.chest_pro_count = 0;
        //Rig manager will make sure the chest is ready to grant again on next launch, this guarantees it is on the same session
        GameManager.instance.timed_pro_chest_primed = true;
        //make sure we save the change
        SaveManager.instance.save_user_data();
        //make sure we set the chest type properly
        this.chest_type = chest_type.pro;
        //set the mesh materials with the appropriate mat
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = material_pro;
        }
    }
    /// <summary>
    /// Unlike basic and pro, the elite load sets no timed primed flag.
    /// </summary>
    public void load_elite_chest()
    {
        //give the game total count from the chest cache
        chest_count = GameManager.instance.chest_elite_count;
        //nullify the chest cache count
        GameManager.instance.chest_elite_count = 0;
        //make sure we save the change
        SaveManager.instance.save_user_data();
        //make sure we set the chest type properly
        this.chest_type = chest_type.elite;
        //set the mesh materials with the appropriate mat
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = material_elite;
        }
    }
    public void give_reward_cash()
    {
        int reward = 0;
        UnityEvent ev = new UnityEvent();
        // Random.Range(0, 100) gives 0 to 99; 99 is the top payout, with its sound.
        int number = Random.Range(0, 100);
        switch (this.chest_type)
        {
            case chest_type.basic:
                // Basic odds: 0-49 pay 500, 50-74 pay 1000, 75-98 pay 2500.
                if(number < 50)
                {
                    reward = 500;
                }
                else if(number < 75)
                {
                    reward = 1000;
                }
                else if(number < 99)
                {
                    reward = 2500;
                }
                else if(number == 99)
                {
                    reward = 5000;
                    //We only want the sfx to play on a good payout
                    ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                }
                break;
            case chest_type.pro:
                if (number < 50)
                {
                    reward = 2500;
                }
                else if (number < 75)
                {
                    reward = 5000;
                }
                else if (number < 99)
                {
                    reward = 10000;
                }
                else if(number==99)
                {
                    reward = 25000; 
                    ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                }
                break;
            // Elite: 0-64 pay 25000, 65-74 pay 50000, 75-98 pay 100000.
            case chest_type.elite:
                if (number < 65)
                {
                    reward = 25000;
                }
                else if (number < 75)
                {
                    reward = 50000;
                }
                else if (number < 99)
                {
                    reward = 100000;
                }
                else if (number==99)
                {
                    reward = 250000;
                    ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                }
                break;
        }
        // The profit is applied when the message event fires, after any sound listener added
        // above.
        ev.AddListener(() => { GameManager.instance.apply_cash_profit(reward, true); });
        //we have a reward cash of some kind
        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_cash, "You won $" + reward.ToString() + "!", ev, false);
    }
    public void give_reward_gold()
    {
        UnityEvent ev = new UnityEvent();
        int reward = 0;
        // Here the upper bound is 101, so 0 to 100 are possible; 99 alone gives 0 gold.
        int number = Random.Range(0, 101);
        switch (this.chest_type)
        {
            case chest_type.basic:
                if (number < 50)
                {
                    reward = 1;
                }
                else if (number < 75)
                {
                    reward = 3;
                }
                else if (number < 99)
                {
                    reward = 5;
                }
                else if(number == 100)
                {
                    reward = 20;
                    //only play the sfx for a good reward
                    ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                }
                break;
            case chest_type.pro:
                if (number < 50)
                {
                    reward = 5;
                }
                else if (number < 75)
                {
                    reward = 10;
                }
                else if (number < 99)
                {
                    reward = 15;
                }
                else if(number == 100)
                {
                    reward = 50;
                    ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                }
                break;
            case chest_type.elite:
                if (number < 50)
                {
                    reward = 15;
                }
                else if (number < 75)
                {
                    reward = 25;
                }
                else if (number < 99)
                {
                    reward = 50;
                }
                else if(number == 100)
                {
                    reward = 200;
                    ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                }
                break;
        }
        // A zero roll gives one Blue Chip Token instead of gold.
        if(reward > 0)
        {
            ev.AddListener(() => { GameManager.instance.apply_gold_profit(reward, true); });
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You won " + reward.ToString() + " gold!", ev, false);
        }
        else
        {
            ev.AddListener(() => { GameManager.instance.apply_blue_chip_profit(1, true); });
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You won a Blue Chip Token!", ev, false);
        }
        
        
    }
    public void give_reward_blue_chip()
    {
        UnityEvent ev = new UnityEvent();
        int reward = 0;
        // Only the elite case uses the roll: 0-49 give 3 tokens, 50-99 give 5.
        int number = Random.Range(0, 100);
        switch (this.chest_type)
        {
            case chest_type.basic:
                reward = 0;
                break;
            case chest_type.pro:
                reward = 1;
                break;
            case chest_type.elite:
                if (number < 50)
                {
                    reward = 3;
                }
                else
                {
                    reward = 5;
                }
                break;
        }
        // Basic chests give no token and send no message.
        if(reward > 0)
        {
            ev.AddListener(() => { GameManager.instance.apply_blue_chip_profit(reward, true); });
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "You won " + reward.ToString() + " Blue Chip Tokens!", ev, false);
        }
        
    }
    /// <summary>
    /// Unlocks one random still-locked novelty flag; if all are unlocked, nothing is given.
    /// </summary>
    public void give_reward_flag()
    {
        //Tap into the ui hud to get a list of locked flags
        List<material_flag> list = new List<material_flag>();
        int count = ui_hud.instance.flags_novelty.Count;
        for(int i=0; i < count; i++)
        {
            if (!ui_hud.instance.flags_novelty[i].unlocked)
            {
                list.Add(ui_hud.instance.flags_novelty[i]);
            }
        }
        //Check for countable locked flags
        if (list.Count > 0)
        {
            //use a random number to determine which flag to give to the user
            int number = Random.Range(0, list.Count);
            //now we have indexed the flag in the list
            list[number].unlocked = true;
            //now we need to send a reward notification
            UnityEvent ev = new UnityEvent();
            ev.AddListener(() => { AudioManager.instance.Play("fx_flag", 1.0f); });
            //send the message with the icon and the name of the flag
            ui_hud.instance.info_stripe.send_message(list[number].texture, "\"" + list[number].name + "\" flag unlocked!", ev, false);
            // Unlocks are saved right away, apart from the user data saved on close.
            SaveManager.instance.save_core_unlocks();
        }
    }
    /// <summary>
    /// A 5 percent roll, 0 to 4, marks one random exclusive boat as claimable; once a claim is
    /// pending no further boat rolls happen.
    /// </summary>
    public void give_reward_boat()
    {
        if (!GameManager.instance.claim_exclusive_boat)
        {
            int number = Random.Range(0, 100);
            if (number < 5)
            {
                // Requires a non-empty exclusive boat list; an empty list makes the index lookup
                // throw.
                number = Random.Range(0, DataManager.instance.exclusive_boat_list.Count);
                GameManager.instance.claim_exclusive_boat = true;
                GameManager.instance.claim_exclusive_boat_id = DataManager.instance.exclusive_boat_list[number].name;
                UnityEvent ev = new UnityEvent();
                ev.AddListener(() => { AudioManager.instance.Play("fx_yes", 1.0f); });
                //we send a message to the icon, we should include the name of the boat
                ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_keys, "Congratulations- you won the " + DataManager.instance.exclusive_boat_list[number].title + "! Claim your boat at the shop!", ev, false);

            }
        
        }
    }

}
