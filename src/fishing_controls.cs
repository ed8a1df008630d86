/*
 * Sets up the fishing HUD for whichever of the cast, reel or results states ui_hud is in, and
 * handles its buttons and settings. load_metadata first hides every state-specific element, then
 * shows the tilt or touch controls according to GameManager.gyro_enabled, and then shows the parts
 * for the current menu state. Most toggle methods change a flag or call into the fishing rig and
 * then switch menus. Settings values are written straight into GameManager, and closing the
 * settings window saves user data.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Lean.Touch;
using UnityEngine.Events;

public class fishing_controls : MonoBehaviour
{
    public GameObject cast;

    public GameObject cast_hitbox;

    public rod_holder rod_holder;

    public drag_controller cast_drag_controller;

    public GameObject button_reel_in;

    public GameObject instructions_tacklebox;

    public GameObject instructions_cast;

    public GameObject instructions_cast_gyro;

    public GameObject instructions_cast_touch;

    public GameObject cast_warning;

    public GameObject joystick_cast_base;

    public LeanCircleJoystick joystick_cast;

    public Button button_recalibrate;

    public TextMeshProUGUI controls_label;

    public Button button_tacklebox;

    public GameObject reel;

    public TextMeshProUGUI line_out;

    public Animator bob;

    public GameObject fish_compass;

    public RectTransform fish;

    public GameObject tilt_warning;

    public drag_controller reel_drag_controller;

    public GameObject button_troll;

    public GameObject button_gaff;

    public GameObject exclamation;

    public TextMeshProUGUI exclamation_instructions;

    public GameObject joystick_tilt_base;

    public LeanCircleJoystick joystick_tilt;

    //Bars

    public Image line_tension;

    public Image rod_tension;

    public Image reel_tension;

    public Image line_health;

    public Image rod_health;

    public Image reel_health;

    public Slider slider;

    public GameObject settings_window;

    public Toggle button_settings;

    [TextArea]
    public string message_calibration;

    //Results

    public GameObject results;

    public GameObject results_stars;

    public GameObject results_legend;

    public TextMeshProUGUI results_title;

    public TextMeshProUGUI results_lbs;

    public TextMeshProUGUI results_size;

    public GameObject results_new_record;

    public Button button_release;

    public Button button_keep;

    public Image fish_icon;

   
    public void load_metadata()
    {

        // Everything is hidden first, so the branches below only need to turn on what their mode
        // or state uses.
        gameObject.SetActive(true);

        results.SetActive(false);

        cast.SetActive(false);

        reel.SetActive(false);

        cast_drag_controller.gameObject.SetActive(false);

        instructions_tacklebox.SetActive(false);

        instructions_cast.SetActive(false);
      
        button_reel_in.SetActive(false);

        rod_holder.gameObject.SetActive(false);

        button_tacklebox.interactable = false;

        cast_hitbox.SetActive(false);

        cast_warning.gameObject.SetActive(false);

        instructions_cast_gyro.SetActive(false);
    
        instructions_cast_touch.SetActive(false);

        joystick_tilt_base.SetActive(false);

        joystick_cast_base.SetActive(false);

        // Tilt mode uses the cast hitbox and allows recalibration; touch mode shows the two
        // joysticks instead.
        if (GameManager.instance.gyro_enabled)
        {
            controls_label.text = "TILT";
            cast_hitbox.gameObject.SetActive(true);
            instructions_cast_gyro.SetActive(true);
            button_recalibrate.interactable = true;
        }
        else
        {
            controls_label.text = "TOUCH";
            instructions_cast_touch.SetActive(true);
            button_recalibrate.interactable = false;
            joystick_tilt_base.SetActive(true);
            joystick_cast_base.SetActive(true);
        }

        switch (ui_hud.instance.menu_state)
        {
            case menu_state.fishing_cast:
                cast.SetActive(true);
                rod_holder.load_metadata();

                // With no tackle on the current spot the player is pointed to the tacklebox;
                // otherwise the cast drag ring is set up from the profile's reel.
                if (GameManager.instance.current_fishing_profile.isEmpty)
                {
                    instructions_tacklebox.SetActive(true);
                    button_tacklebox.interactable = true;
                }
                else
                {
                    instructions_cast.SetActive(true);
                    cast_drag_controller.gameObject.SetActive(true);
                    cast_drag_controller.load_metadata();
                    // A trolling line offers reel-in instead of the tacklebox.
                    if (GameManager.instance.current_fishing_profile.trolling)
                    {
                        button_reel_in.SetActive(true);
                    }
                    else
                    {
                        button_tacklebox.interactable = true;
                    }
                }

                // Warns only in tilt mode, on a device that reports neither an accelerometer nor a
                // gyroscope.
                if (!SystemInfo.supportsAccelerometer && !SystemInfo.supportsGyroscope && GameManager.instance.gyro_enabled)
                {
                    cast_warning.gameObject.SetActive(true);
                }

                // Puts the pole back on the pivot at a fixed local pose, then detaches the static
                // lure and makes it non-kinematic so physics moves it again.
                GameManager.instance.rig_fishing.fishing_pole.transform.SetParent(GameManager.instance.rig_fishing.pivot);

                GameManager.instance.rig_fishing.fishing_pole.transform.localPosition = new Vector3(0f, .75f, 0f);
                GameManager.instance.rig_fishing.fishing_pole.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
                GameManager.instance.rig_fishing.rb_lure_static.transform.SetParent(null);
                GameManager.instance.rig_fishing.rb_lure_static.isKinematic = false;
                // Recentres the cast joystick and refreshes its scaled value, so a new cast does
                // not start from the last stick position.
                joystick_cast.TargetTransform.anchoredPosition = Vector2.zero;
                joystick_cast.UpdateScaledValue();
                break;
            case menu_state.fishing_reel:
                reel_drag_controller.load_metadata();
                reel.SetActive(true);
                bob.gameObject.SetActive(true);
                fish_compass.SetActive(false);
                break;
            case menu_state.fishing_results:
                results.SetActive(true);
                break;
        }
    }

    public void toggle_recalibrate()
    {
        UnityEvent action = new UnityEvent();
        // Recalibration is handed to the info stripe as an action, so it runs only when the stripe
        // invokes it.
        action.AddListener(() => { GameManager.instance.rig_fishing.recalibrate();});
        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_tablet, message_calibration, action, true);
    }

    public void toggle_tacklebox()
    {
        ui_hud.instance.tacklebox.load_spawnpoints();
        ui_hud.instance.switch_menu(menu_state.tacklebox);
    }
   
    public void set_angle(float value)
    {
        // A value of 0 gives 40, 0.5 gives 50 and 1 gives 60.
        GameManager.instance.starting_angle = 40 + value * 20;
    }

    public void set_sensitivity(float value)
    {
        // Adds one, so a value of 0 leaves the sensitivity at 1.
        GameManager.instance.sensitivity = 1 + value;
    }

    public void toggle_settings()
    {
        if (settings_window.activeSelf)
        {
            // Saving happens only on closing, so all changes made while the window was open are
            // saved together.
            settings_window.SetActive(false);
            SaveManager.instance.save_user_data(); //save
        }
        else
        {
            settings_window.SetActive(true);
        }
    }

    public void toggle_release()
    {
        GameManager.instance.rig_fishing.keep_fish = false;
        ui_hud.instance.switch_menu(menu_state.fishing_cast);

        // The close animation plays only while FishingManager still has a current fish.
        if (FishingManager.instance.current_fish != null)
        {
            GameManager.instance.rig_fishing.fish_results_anim.Play("close");
        }
    }

    public void toggle_keep()
    {
        GameManager.instance.rig_fishing.keep_fish = true;
        AudioManager.instance.Play("fx_cash_register", 1f);
        ui_hud.instance.switch_menu(menu_state.fishing_cast);
        // The int cast truncates the weight to whole units, so 12.7 is stored as 12.
        GameManager.instance.current_boat.add_fish(FishingManager.instance.fish_data.metadata, (int)FishingManager.instance.fish_data.weight, true);
        

        if (FishingManager.instance.current_fish != null)
        {
            GameManager.instance.rig_fishing.fish_results_anim.Play("close");
        }
    }

    public void toggle_cut()
    {
        GameManager.instance.rig_fishing.cut_line();
    }

    public void toggle_reel_in()
    {
        ui_hud.instance.switch_menu(menu_state.fishing_reel);
    }

    public void toggle_troll()
    {
        // Setting trolling before the menu switch lets the reloaded cast screen show the reel-in
        // button instead of enabling the tacklebox.
        GameManager.instance.current_fishing_profile.trolling = true;
        ui_hud.instance.switch_menu(menu_state.fishing_cast);
    }

    public void toggle_controls()
    {
        GameManager.instance.gyro_enabled = !GameManager.instance.gyro_enabled;
        if (GameManager.instance.gyro_enabled)
        {
            controls_label.text = "TILT";
        }
        else
        {
            controls_label.text = "TOUCH";
        }
        // Reloads the screen so the shown control widgets match the new mode.
        load_metadata();
    }
}
