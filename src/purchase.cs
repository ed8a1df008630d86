/*
 * Runs the store screen. Tab buttons switch the HUD menu, chest buttons open an owned chest or buy
 * one with gold before moving to the loot menu, and token buttons trade gold for blue chip tokens
 * and save. Each purchase checks funds with attempt_purchase_gold before apply_gold_penalty takes
 * the gold, and a failed check sends the player to the gold store with a message. load_metadata
 * sets chest, Facebook and rating tile visibility from GameManager flags, and Update counts down
 * the basic chest timer while the chests tab is open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class purchase : MonoBehaviour
{
    public GameObject gold;
    public GameObject chests;
    public GameObject subscription;
    public GameObject earn_gold;
    public GameObject blue_chip;

    public Image vip_bar;

    [Header("Menu Overlays")]
    public Image button_gold_quad;
    public Image button_chests_quad;
    public Image button_subscription_quad;
    public Image button_earn_gold_quad;
    public Image button_blue_chip_quad;

    [Header("Chests")]
    public GameObject basic_chest_timer;
    public TextMeshProUGUI basic_chest_timer_text;
    public GameObject claim_basic;

    public GameObject pro_chest_timer;
    public TextMeshProUGUI pro_chest_timer_text;
    public GameObject claim_pro;


    [Header("Rewards")]
    public GameObject facebook_page;
    public GameObject gold_prompt_facebook;
    public GameObject center_tile_rating;

    /// <summary>
    /// Time left until the basic chest time stamp, recomputed every frame by Update.
    /// </summary>
    public System.TimeSpan timespan;


    public void load_metadata()
    {
       // The claim button is hidden first and shown only when at least one basic chest is owned;
       // the basic timer is shown when the timed chest is not primed, but it is not hidden here in
       // the other case.
       claim_basic.SetActive(false);

        if (!GameManager.instance.timed_basic_chest_primed)
        {
            basic_chest_timer.SetActive(true);
        }

        if (GameManager.instance.chest_basic_count > 0)
        {
            claim_basic.SetActive(true);
        }

        // The Facebook gold prompt stays visible until its reward flag is set.
        if (GameManager.instance.reward_like_facebook)
        {
           gold_prompt_facebook.SetActive(false);
        }
        else
        {
            gold_prompt_facebook.SetActive(true);
        }

         // Once the rating reward is claimed, the rating tile is swapped for the Facebook page
         // tile.
         if (GameManager.instance.reward_rating_claimed)
        {
           center_tile_rating.SetActive(false);
           facebook_page.gameObject.SetActive(true);
        }
        else
        {
            center_tile_rating.SetActive(true);
            facebook_page.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // The countdown runs only while the chests tab is open and the timed basic chest is still
        // unprimed.
        if (chests.activeSelf)
        {

        if (!GameManager.instance.timed_basic_chest_primed)
        {
            timespan = GameManager.instance.basic_chest_time_stamp - System.DateTime.Now;
            // TotalHours is truncated, so days roll into the hour figure: 1 day 2 h 5 m 9 s shows
            // as 26h 5m 9s, while Minutes and Seconds are the remaining components.
            basic_chest_timer_text.text = ((int)timespan.TotalHours).ToString() + "h "  + timespan.Minutes + "m " + timespan.Seconds + "s";

            // Once the time stamp has passed, the countdown text is replaced by a prompt.
            if (timespan.TotalSeconds <= 0)
            {
                basic_chest_timer_text.text = "Tap Home Menu to check!";
            }
        }
        }
    }

    public void toggle_gold()
    {
        ui_hud.instance.switch_menu(menu_state.purchase_gold);
    }
    
    public void toggle_chests()
    {
        ui_hud.instance.switch_menu(menu_state.purchase_chest);
        
    }

    public void toggle_subscription()
    {
        ui_hud.instance.switch_menu(menu_state.purchase_subscription);
        
    }

    public void toggle_earn_gold()
    {
        ui_hud.instance.switch_menu(menu_state.purchase_earn);
    } 

    public void toggle_blue_chip()
    {
        ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
    }

    /// <summary>
    /// An owned basic chest opens at no cost; otherwise 10 gold buys one. Funds are checked with
    /// attempt_purchase_gold and then taken with apply_gold_penalty, and the count is raised before
    /// the loot scene loads the chest, as on the owned path.
    /// </summary>
    public void toggle_basic_chest()
    {
        if (GameManager.instance.chest_basic_count > 0)
        {
           GameManager.instance.loot_scene.load_basic_chest();
            ui_hud.instance.switch_menu(menu_state.loot);
        }
        else
        {              

            if (GameManager.instance.attempt_purchase_gold(10))
            {    
                GameManager.instance.apply_gold_penalty(10, true);
                GameManager.instance.chest_basic_count++;
                GameManager.instance.loot_scene.load_basic_chest();
                ui_hud.instance.switch_menu(menu_state.loot);
              
            }
            else
            {
                // When there is not enough gold, the player is sent to the gold store with a
                // message.
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);


            }



        }


    }

    /// <summary>
    /// Same flow as the basic chest at 25 gold, using the pro count and the pro loader.
    /// </summary>
    public void toggle_pro_chest()
    {
        if (GameManager.instance.chest_pro_count > 0)
        {
           GameManager.instance.loot_scene.load_pro_chest();
            ui_hud.instance.switch_menu(menu_state.loot);
        }
        else
        {              

            if (GameManager.instance.attempt_purchase_gold(25))
            {    
                GameManager.instance.apply_gold_penalty(25, true);
                GameManager.instance.chest_pro_count++;
                GameManager.instance.loot_scene.load_pro_chest();
                ui_hud.instance.switch_menu(menu_state.loot);
              
            }
            else
            {
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
               ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);

            }



        }


    }

    /// <summary>
    /// Elite chests have no owned path: every tap tries to buy one for 100 gold and opens it at
    /// once.
    /// </summary>
    public void toggle_elite_chest()
    {
       if (GameManager.instance.attempt_purchase_gold(100))
            {    
                GameManager.instance.apply_gold_penalty(100, true);
                GameManager.instance.chest_elite_count++;
                GameManager.instance.loot_scene.load_elite_chest();
                ui_hud.instance.switch_menu(menu_state.loot);
              
            }
            else
            {              
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
            }


    }

    /// <summary>
    /// The reward flag is set first, so later taps do nothing. The 5 gold is granted by the
    /// listener handed to send_message rather than directly here, and load_metadata then hides the
    /// prompt.
    /// </summary>
    public void toggle_like_facebook()
    {
        if (GameManager.instance.reward_like_facebook == false)
        {   
            GameManager.instance.reward_like_facebook = true;
           UnityEvent @event = new UnityEvent();
          @event.AddListener(() => {
             GameManager.instance.apply_gold_profit(5, true);
                });
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold , "Thanks for liking us on facebook- here's a 5 gold reward!", @event,false);

    
         load_metadata();
        }
    }


    /// <summary>
    /// Opens the rating dialog only while the rating reward is unclaimed.
    /// </summary>
    public void toggle_center_tile()
    {
        if (GameManager.instance.reward_rating_claimed)
            return;

        ui_hud.instance.info_stripe.open_rating_dialog();

    }

    /// <summary>
    /// Trades 100 gold for 20 blue chip tokens, then saves user data and refreshes the dock. On
    /// failure, the current menu state is stored in pre_purchase_menu_state before switching to the
    /// gold store.
    /// </summary>
    public void toggle_auto_soak_20()
    {
       if (GameManager.instance.attempt_purchase_gold(100))
            {    
                GameManager.instance.apply_blue_chip_profit(20, true);
                GameManager.instance.apply_gold_penalty(100, true);
                SaveManager.instance.save_user_data();
                ui_hud.instance.dock.load_metadata();
                ui_hud.instance.info_stripe.send_message("You obtained 20 Blue Chip Tokens!", null);


              
            }
            else
            {       
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;       
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
                    ui_hud.instance.switch_menu(menu_state.purchase_gold);

            }

    }

 /// <summary>
 /// Same trade at 200 gold for 50 tokens.
 /// </summary>
 public void toggle_auto_soak_50()
    {
       if (GameManager.instance.attempt_purchase_gold(200))
            {    
                GameManager.instance.apply_blue_chip_profit(50, true);
                GameManager.instance.apply_gold_penalty(200, true);
                SaveManager.instance.save_user_data();
                ui_hud.instance.dock.load_metadata();
                ui_hud.instance.info_stripe.send_message("You obtained 50 Blue Chip Tokens!", null);


              
            }
            else
            {       
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;       
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
                    ui_hud.instance.switch_menu(menu_state.purchase_gold);

            }

    }

     /// <summary>
     /// Same trade at 300 gold for 100 tokens.
     /// </summary>
     public void toggle_auto_soak_100()
    {

        
       if (GameManager.instance.attempt_purchase_gold(300))
            {    
                GameManager.instance.apply_blue_chip_profit(100, true);
                GameManager.instance.apply_gold_penalty(300, true);
                SaveManager.instance.save_user_data();
                ui_hud.instance.dock.load_metadata();
                ui_hud.instance.info_stripe.send_message("You obtained 100 Blue Chip Tokens!", null);

            }
            else
            {     
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;         
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!", null);
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
            }

    }


}
