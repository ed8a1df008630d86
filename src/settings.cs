/*
 * A Unity settings menu that changes game options held on GameManager.instance and shows each one
 * in a TextMeshPro label. Each option has a toggle_ method that steps or flips the shared value
 * and then calls its update_ method. The update_ method writes the label and applies any side
 * effect, such as screen resolution, quality level, mixer volume, the chosen avatar or the bird
 * audio and flock. Because the values live on GameManager, update_all can reapply every option
 * from the stored state with no toggling.
 */
using UnityEngine;
using TMPro;

public class settings : MonoBehaviour
{
    /// <summary>
    /// Text labels that the matching update_ methods overwrite with the current option's display
    /// name.
    /// </summary>
    public TextMeshProUGUI quality;
    public TextMeshProUGUI time_of_day;
    public TextMeshProUGUI gender;
    public TextMeshProUGUI sound;
    public TextMeshProUGUI vibrate;
    public TextMeshProUGUI controls;
    public TextMeshProUGUI draw_distance;
    public TextMeshProUGUI light_settings;
    public TextMeshProUGUI seagulls;
    public TextMeshProUGUI vo_lines;
    public TextMeshProUGUI measurements;
    public TextMeshProUGUI screenshot_mode;

    /// <summary>
    /// Reflection components that update_quality_level switches off at quality index 0 and on at
    /// any higher index.
    /// </summary>
    public AQUAS_Reflection[] reflection_scripts;

    /// <summary>
    /// Calls every update_ method once, so all labels and effects match the values already stored
    /// on GameManager.
    /// </summary>
    public void update_all()
    {
        update_quality_level();
        update_sound();
        update_time_of_day();
        update_vibrate();
        update_controls();
        update_draw_distance();
        update_seagulls();
        update_light_settings();
        update_vo_line();
        update_measurements();
        update_screenshot_mode();
        update_gender();
    }

    public void toggle_quality()
    {
        GameManager.instance.quality_index += 1;
        // Wraps before the last name in QualitySettings.names, so with six names this toggle
        // cycles the index through 0 to 4.
        if (GameManager.instance.quality_index >= QualitySettings.names.Length - 1)
        {
            GameManager.instance.quality_index = 0;
        }

        update_quality_level();
    }
    public void update_quality_level()
    {
        // Picks a resolution tier from the index: 0 gives half size, 1 to 3 give two thirds, and
        // higher gives full size. For an original size of 1920x1080, index 0 gives 960x540 and
        // index 2 gives 2*(1920/3) by 2*(1080/3), which is 1280x720.
        if (GameManager.instance.quality_index <= 0)
        {
            Screen.SetResolution((int)(GameManager.instance.original_width / 2f), (int)(GameManager.instance.original_height / 2f), true);
        }
        else if(GameManager.instance.quality_index <= 3)
        {
            Screen.SetResolution((int)(2f * (GameManager.instance.original_width / 3f)), (int)(2f * (GameManager.instance.original_height / 3f)), true);
        }
        else
        {
            Screen.SetResolution(GameManager.instance.original_width, GameManager.instance.original_height, true);
        }

        // Indexes QualitySettings.names directly, so the stored index must already lie within the
        // defined quality levels.
        quality.text = QualitySettings.names[GameManager.instance.quality_index];
        // The second argument, true, also applies the expensive changes such as anti-aliasing, not
        // only the cheap ones.
        QualitySettings.SetQualityLevel(GameManager.instance.quality_index, true);

        // Reflections run only above the lowest quality level.
        if (GameManager.instance.quality_index == 0)
        {
            for (int i = 0; i < reflection_scripts.Length; i++)
            {
                reflection_scripts[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < reflection_scripts.Length; i++)
            {
                reflection_scripts[i].enabled = true;
            }
        }
    }

    public void toggle_time_of_day()
    {
        GameManager.instance.time_of_day_index += 1;
        // The cycle runs from -1 to 9, and -1 stands for the real-time option, so the step after 9
        // lands on -1 rather than 0.
        if (GameManager.instance.time_of_day_index >= 10)
        {
            GameManager.instance.time_of_day_index = -1;
        }

        update_time_of_day();
        // Weather is refreshed only here, after the new label; update_time_of_day alone, and so
        // update_all, does not call update_weather.
        GameManager.instance.update_weather();
    }

    public void update_time_of_day()
    {
        // There is no default case, so an index outside -1 to 9 leaves the label as it was.
        switch (GameManager.instance.time_of_day_index)
        {
            case -1:
                time_of_day.text = "Real-time";
            break;
            case 0:
                time_of_day.text = "Dawn";
            break;
            case 1:
                time_of_day.text = "Afternoon";
            break;
            case 2:
                time_of_day.text = "Sunset";
            break;
            case 3:
                time_of_day.text = "Night";
            break;
            case 4:
                time_of_day.text = "Cloudy Day";
            break;
            case 5:
                time_of_day.text = "Cloudy Night";
            break;
            case 6:
                time_of_day.text = "Rainy Night";
            break;
            case 7:
                time_of_day.text = "Rainy Day";
            break;
            case 8:
                time_of_day.text = "Snowy Night";
            break;
            case 9:
                time_of_day.text = "Snowy Day";
            break;
            
        }
            
    }

    public void toggle_sound()
    {
        GameManager.instance.sound = !GameManager.instance.sound;


        update_sound();
    }

    public void update_sound()
    {
        if (GameManager.instance.sound)
        {
            sound.text = "ON";
            // The mixer's "master" parameter is in decibels: 0 leaves the level unchanged, while
            // -80, the mixer's floor, mutes the output.
            AudioManager.instance.audio_mixer.SetFloat("master", 0);
        }
        else
        {
            sound.text = "OFF";
            AudioManager.instance.audio_mixer.SetFloat("master", -80 );
        }
    }

    public void toggle_vibrate()
    {
        GameManager.instance.vibrate = !GameManager.instance.vibrate;


        update_vibrate();
    }

    public void update_vibrate()
    {
        if (GameManager.instance.vibrate)
        {
            vibrate.text = "ON";
        }
        else
        {
            vibrate.text = "OFF";
        }
    }


    public void toggle_gender()
    {
        GameManager.instance.gender_index += 1;
        if (GameManager.instance.gender_index > 1)
        {
            GameManager.instance.gender_index = 0;
        }

        update_gender();
    }

    public void update_gender()
    {
        // Each case hides the current avatar's GameObject before pointing player_avatar at the
        // chosen one; an index other than 0 or 1 changes nothing.
        switch (GameManager.instance.gender_index)
        {
            case 0:
                gender.text = "MALE";
                GameManager.instance.player_avatar.gameObject.SetActive(false);
                GameManager.instance.player_avatar = GameManager.instance.male_avatar;
            break;
            case 1:
                gender.text = "FEMALE";
                GameManager.instance.player_avatar.gameObject.SetActive(false);
                GameManager.instance.player_avatar = GameManager.instance.female_avatar;
            break;
        }
    }


    public void toggle_controls()
    {
        GameManager.instance.controls_index += 1;
        // Four control schemes, indices 0 to 3, matching the switch cases in update_controls.
        if (GameManager.instance.controls_index >= 4)
        {
            GameManager.instance.controls_index = 0;
        }

        update_controls();
    }

    public void update_controls()
    {
        switch (GameManager.instance.controls_index)
        {
            case 0:
                controls.text = "ARROWS ONLY";
            break;
            case 1:
                controls.text = "WHEEL";
                // Steering is reset whenever the wheel scheme is applied, including when
                // update_all applies it.
                ui_hud.instance.boat_controls.reset_steering();
            break;
            case 2:
                controls.text = "ARROWS + TILT";
            break;
            case 3:
                controls.text = "TILT ONLY";
            break;

        }
    }

    public void toggle_draw_distance()
    {
        GameManager.instance.draw_distance_index += 1;
        if (GameManager.instance.draw_distance_index >= 3)
        {
            GameManager.instance.draw_distance_index = 0;
        }

        update_draw_distance();
    }

    public void update_draw_distance()
    {
        // No default case, so only indices 0 to 2 relabel the option.
        switch (GameManager.instance.draw_distance_index)
        {
            case 0:
                draw_distance.text = "NORMAL";
            break;
            case 1:
                draw_distance.text = "FAR";
            break;
            case 2:
                draw_distance.text = "MAX";
            break;

        }
        // Runs for every index, after the label, so the camera reapplies the distance from the
        // shared index.
        GameManager.instance.rig_camera.update_draw_distance();
    }

    public void toggle_seagulls()
    {
        GameManager.instance.seagulls = !GameManager.instance.seagulls;

        update_seagulls();
    }

    public void update_seagulls()
    {
        // The bird audio and the flock controller's GameObject are switched together, so the sound
        // and the birds stay in step.
        if (GameManager.instance.seagulls)
        {
            seagulls.text = "ON";
            AudioManager.instance.birds.Play();
            GameManager.instance.rig_camera.flockController.gameObject.SetActive(true);
        }
        else
        {
            seagulls.text = "OFF";
            AudioManager.instance.birds.Stop();
            GameManager.instance.rig_camera.flockController.gameObject.SetActive(false);
        }
    }

    public void toggle_light_settings()
    {
        GameManager.instance.light_settings_index += 1;
        // Only two light modes exist, so the index alternates between 0 and 1.
        if (GameManager.instance.light_settings_index >= 2)
        {
            GameManager.instance.light_settings_index = 0;
        }

        update_light_settings();
    }

    public void update_light_settings()
    {
        // An index other than 0 or 1 leaves the label as it was.
        switch (GameManager.instance.light_settings_index)
        {
            case 0:
                light_settings.text = "FLARES ONLY";
            break;
            case 1:
                light_settings.text = "FLARE + CONE";
            break;
        }
    }

    public void toggle_vo_line()
    {
        GameManager.instance.vo_lines = !GameManager.instance.vo_lines;


        update_vo_line();
    }

    public void update_vo_line()
    {
        // Only the label follows this flag here, as with vibrate, measurements and screenshot
        // mode.
        if (GameManager.instance.vo_lines)
        {
            vo_lines.text = "ON";
        }
        else
        {
            vo_lines.text = "OFF";
        }
    }

    public void toggle_measurements()
    {
        GameManager.instance.imperial = !GameManager.instance.imperial;


        update_measurements();
    }

    public void update_measurements()
    {
        // The flag stores imperial as true, so false means metric.
        if (GameManager.instance.imperial)
        {
            measurements.text = "IMPERIAL";
        }
        else
        {
            measurements.text = "METRIC";
        }
    }

    public void toggle_screenshot_mode()
    {
        GameManager.instance.screenshot_mode = !GameManager.instance.screenshot_mode;


        update_screenshot_mode();
    }

    public void update_screenshot_mode()
    {
        // Only the label changes here; the flag itself is toggled on GameManager.
        if (GameManager.instance.screenshot_mode)
        {
            screenshot_mode.text = "ON";
        }
        else
        {
            screenshot_mode.text = "OFF";
        }
    }
}
