/*
 * Checks the settings screen by tapping every toggle once from its default, leaving the screen and
 * restarting. It then compares the labels the game reloads and the engine, audio and camera state
 * they drive. A second test sets indexes directly to test the wraparound of quality and time of
 * day.
 */
using UnityEngine;
using Xunit;

// J25: the settings screen; each toggle changes what it drives and is saved on leaving the screen.
public class settings_tests : game
{
    static GameManager gm => GameManager.instance;

    [Fact]
    public void each_setting_drives_its_part_and_comes_back_after_a_restart()
    {
        scene.tap("ui_hud", "switch_menu", "dock");
        scene.tap("top_bar", "toggle_settings");
        // One tap each moves every setting one step from its default.
        foreach (var toggle in new[] { "toggle_quality", "toggle_time_of_day", "toggle_sound", "toggle_vibrate", "toggle_gender", "toggle_controls",
            "toggle_draw_distance", "toggle_seagulls", "toggle_light_settings", "toggle_vo_line", "toggle_measurements", "toggle_screenshot_mode" })
            scene.tap("settings", toggle);
        // Leaving the screen saves the settings, so they survive the restart.
        scene.tap("ui_hud", "back");
        restart();

        var s = ui_hud.instance.main_menu.settings;
        Assert.Equal(new[] { "Low", "Afternoon", "ON", "ON", "FEMALE", "WHEEL", "FAR", "ON", "FLARE + CONE", "ON", "IMPERIAL", "ON" },
            new[] { s.quality.text, s.time_of_day.text, s.sound.text, s.vibrate.text, s.gender.text, s.controls.text, s.draw_distance.text,
                s.seagulls.text, s.light_settings.text, s.vo_lines.text, s.measurements.text, s.screenshot_mode.text });
        // Level 1 here goes with the "Low" label, at two-thirds of the original screen width.
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(gm.original_width * 2 / 3, Screen.width);
        Assert.True(s.reflection_scripts[0].enabled);
        Assert.Equal(weather_type.day, gm.weather_type);
        Assert.True(AudioManager.instance.audio_mixer.GetFloat("master", out float master) && master == 0f);
        Assert.Same(gm.female_avatar, gm.player_avatar);
        // FAR draw distance sets the cull distance of layer 9 to 3000.
        Assert.Equal(3000f, gm.rig_camera.culling.layerCullDistances[9]);
        Assert.True(gm.rig_camera.flockController.gameObject.activeSelf);
    }

    [Fact]
    public void quality_wraps_to_the_lowest_level_and_time_of_day_to_the_real_clock()
    {
        scene.tap("top_bar", "toggle_settings");
        // Index 4 is set directly, so one tap wraps quality to "Very Low", which halves the width
        // and turns reflections off.
        gm.quality_index = 4;
        scene.tap("settings", "toggle_quality");
        Assert.Equal("Very Low", ui_hud.instance.main_menu.settings.quality.text);
        Assert.Equal(gm.original_width / 2, Screen.width);
        Assert.False(ui_hud.instance.main_menu.settings.reflection_scripts[0].enabled);

        // From index 9, one tap gives "Real-time", and the weather follows the clock. Hours up to
        // 5 or from 20 count as night, and raining picks the rain variant.
        gm.time_of_day_index = 9;
        gm.raining = true;
        scene.tap("settings", "toggle_time_of_day");
        int hour = System.DateTime.Now.Hour;
        Assert.Equal("Real-time", ui_hud.instance.main_menu.settings.time_of_day.text);
        Assert.Equal(hour <= 5 || hour >= 20 ? weather_type.cloudy_rain_night : weather_type.cloudy_rain_day, gm.weather_type);
        Assert.True(gm.rig_camera.rain.activeSelf);
    }
}
