/*
 * Every test drives the game through scene.tap and the engine host, then reads the resulting
 * object state, so each check depends on the tap names and argument strings matching the handlers.
 * The camera test presses the boat's camera button repeatedly and checks which virtual camera and
 * which touch area are live at each step. It then applies a weather preset and checks the sky, the
 * particles and the weather sound. The remaining tests cover the orbit zoom snap, sound-buffer
 * pitch and voice-line gating, opening screenshot mode with a five-finger gesture, and paging
 * through the help slides.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J29: the camera modes and weather, the sound manager, the screenshot mode and the help pages.
public class camera_sound_tests : game
{
    static GameManager gm => GameManager.instance;

    [Fact]
    public void the_camera_button_cycles_the_views_and_the_weather_sets_the_sky()
    {
        var b = fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        // The first press shows the free-look camera with the ordinary touch box. The second
        // switches to the boat's own first-person camera, with the pan touch box and a caption.
        scene.tap("boat_controls", "toggle_camera_mode");
        Assert.True(gm.rig_camera.vcam_freelook.gameObject.activeSelf);
        Assert.True(ui_hud.instance.boat_controls.touchbox.gameObject.activeSelf);
        scene.tap("boat_controls", "toggle_camera_mode");
        Assert.True(b.vcam_first_person.activeSelf);
        Assert.False(gm.rig_camera.vcam_freelook.gameObject.activeSelf);
        Assert.True(ui_hud.instance.boat_controls.camera_pan_touchbox.activeSelf);
        Assert.Contains("caption_text: First Person Camera", scene.screen());
        // The state after the third press is not checked. After the fourth, the follow camera is
        // live and the boat's first-person camera is off again.
        scene.tap("boat_controls", "toggle_camera_mode");
        scene.tap("boat_controls", "toggle_camera_mode");
        Assert.True(gm.rig_camera.vcam_follow.gameObject.activeSelf);
        Assert.False(b.vcam_first_person.activeSelf);

        // The preset name selects both the visuals and the audio: snow on, rain off, a skybox
        // sharing the preset's material object, and the weather source playing the preset's clip.
        // Assert.Same checks reference identity, not equal values.
        scene.tap("rig_camera", "weather", "cloudy_snow_night");
        Assert.True(gm.rig_camera.snow.activeSelf);
        Assert.False(gm.rig_camera.rain.activeSelf);
        Assert.Same(gm.rig_camera.cloudy_snow_night.skybox_material, gm.rig_camera.skybox.sharedMaterial);
        Assert.Same(gm.rig_camera.cloudy_snow_night.sound, AudioManager.instance.weather.clip);
    }

    [Fact]
    public void a_snap_of_the_zoom_floor_once_the_zoom_has_settled_sets_the_camera_zoom_at_once()
    {
        fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        // Five seconds of simulated time let the zoom settle first, so the snap to 0.8 is checked
        // as an immediate set rather than as a value still being eased toward.
        EngineHost.run_seconds(5f);
        scene.tap("rig_camera", "orbit_snap", "0.8");
        Assert.Equal(0.8f, gm.rig_camera.zoom_modifier, 3);
    }

    [Fact]
    public void sounds_play_on_a_free_buffer_and_voice_lines_follow_the_setting()
    {
        var buffer = AudioManager.instance.sound_buffers[0];
        // A random play of fx_metal lands on buffer 0 and gives it a pitch between 0.8 and 1.2.
        // That pitch is kept so later calls can be seen to touch the buffer or not.
        scene.tap("AudioManager", "Random", "fx_metal");
        float pitch = buffer.pitch;
        Assert.InRange(pitch, 0.8f, 1.2f);
        scene.tap("AudioManager", "vo", "keeper");
        // Neither the keeper voice line nor fx_none changes buffer 0's pitch here. A plain Play of
        // fx_metal then resets it to exactly 1.
        scene.tap("AudioManager", "Play", "fx_none");
        Assert.Equal(pitch, buffer.pitch);
        scene.tap("AudioManager", "Play", "fx_metal");
        Assert.Equal(1f, buffer.pitch);
        scene.tap("AudioManager", "Random", "fx_metal");
        // Once the voice-line setting is toggled, the keeper line does reach buffer 0 after a
        // random play and resets its pitch to 1.
        scene.tap("settings", "toggle_vo_line");
        scene.tap("AudioManager", "vo", "keeper");
        Assert.Equal(1f, buffer.pitch);
        // A music volume of 0.25 is expected to leave the mixer's "music" parameter at exactly
        // -60.
        scene.tap("AudioManager", "set_volume", "music 0.25");
        Assert.True(AudioManager.instance.audio_mixer.GetFloat("music", out float db) && db == -60f);
    }

    [Fact]
    public void five_fingers_at_an_empty_berth_open_the_screenshot_mode_on_the_berth()
    {
        scene.tap("settings", "toggle_screenshot_mode");
        scene.tap("ui_hud", "switch_menu", "dock");
        // Five ended touches are injected for one frame and then cleared, so the gesture is seen
        // once and does not repeat on later frames.
        for (int i = 0; i < 5; i++) Input.host_touches.Add(new Touch { fingerId = i, phase = TouchPhase.Ended });
        EngineHost.frame();
        Input.host_touches.Clear();
        scene.settle();
        Assert.Equal(menu_state.screenshot, ui_hud.instance.menu_state);
        // With no boat at the dock, screenshot mode hands its own touch box to the camera and aims
        // it at the first marina's first berth point.
        Assert.Same(ui_hud.instance.screenshot.touchbox, gm.rig_camera.touchbox);
        Assert.Same(DataManager.instance.marina_list[0].boat_points[0].transform, gm.rig_camera.target);
    }

    [Fact]
    public void the_screenshot_mode_returns_to_the_boat_and_the_help_pages_stop_at_both_ends()
    {
        fleet.buy("dinghy");
        scene.tap("dock", "deploy");
        // With a boat deployed, toggling twice enters the mode, hiding the boat controls, and then
        // returns to the boat menu state.
        scene.tap("screenshot", "toggle_screenshot");
        Assert.Equal(menu_state.screenshot, ui_hud.instance.menu_state);
        Assert.True(ui_hud.instance.screenshot.content.activeSelf);
        Assert.False(ui_hud.instance.boat_controls.gameObject.activeSelf);
        scene.tap("screenshot", "toggle_screenshot");
        Assert.Equal(menu_state.boat, ui_hud.instance.menu_state);
        Assert.False(ui_hud.instance.screenshot.content.activeSelf);

        var help = ui_hud.instance.help_menu;
        scene.tap("home", "toggle_help");
        Assert.True(help.slides[0].activeSelf);
        Assert.False(help.arrow_left.activeSelf);
        // Three right taps on a three-slide set show that the index stops at the last slide
        // instead of wrapping. The right arrow hides there, and one left tap brings both arrows
        // back.
        for (int i = 0; i < 3; i++) scene.tap("help_menu", "toggle_right");
        Assert.Equal(new[] { false, false, true }, help.slides.Select(s => s.activeSelf));
        Assert.False(help.arrow_right.activeSelf);
        scene.tap("help_menu", "toggle_left");
        Assert.True(help.slides[1].activeSelf && help.arrow_left.activeSelf && help.arrow_right.activeSelf);
    }
}
