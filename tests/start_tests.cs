/*
 * Checks the start of the game and screen switching. A new game should open the home menu with
 * fish, gear and achievement data loaded. Saved cash and level should come back after a restart.
 * Switching screens should leave only the chosen screen active.
 */
using System.Linq;
using Xunit;

// J1 and J2: starting the game and moving between screens.
public class start_tests : game
{
    [Fact]
    public void a_new_game_reaches_the_home_menu_with_the_data_loaded()
    {
        Assert.Equal(menu_state.main_menu_home, ui_hud.instance.menu_state);
        Assert.Equal(10, DataManager.instance.fish_list.Count);
        // DataManager holds two fish collections of different sizes, checked separately.
        Assert.Equal(4, DataManager.instance.fish.Count);
        Assert.True(DataManager.instance.gear_dictionary.ContainsKey("trap_basic"));
        Assert.True(FishingManager.instance.gear_dictionary.ContainsKey("rod_light"));
        Assert.Equal(3, CareerManager.instance.achievement_list.Count);
        Assert.True(ui_hud.instance.main_menu.home.gameObject.activeInHierarchy);
        Assert.Contains("cash: 0", scene.screen());
    }

    [Fact]
    public void a_saved_game_is_restored_on_the_next_start()
    {
        GameManager.instance.cash = 1234;
        GameManager.instance.level = 3;
        // Saving before restart is what lets the values come back.
        SaveManager.instance.save_user_data();
        restart();
        Assert.Equal(1234, GameManager.instance.cash);
        Assert.Equal(3, GameManager.instance.level);
        // The restored cash is shown with a thousands separator.
        Assert.Contains(scene.screen(), l => l.StartsWith("cash:") && l.Contains("1,234"));
    }

    [Fact]
    public void switching_to_a_screen_and_back_leaves_only_the_right_screens_active()
    {
        scene.tap("ui_hud", "switch_menu", "dock");
        Assert.True(ui_hud.instance.dock.gameObject.activeSelf);
        Assert.False(ui_hud.instance.main_menu.gameObject.activeSelf);
        scene.tap("ui_hud", "switch_menu", "main_menu_settings");
        Assert.True(ui_hud.instance.main_menu.settings.gameObject.activeInHierarchy);
        Assert.False(ui_hud.instance.dock.gameObject.activeSelf);
        // Back returns to the dock, the screen that was open before settings.
        scene.tap("ui_hud", "back");
        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        Assert.True(ui_hud.instance.dock.gameObject.activeSelf);
        Assert.False(ui_hud.instance.main_menu.settings.gameObject.activeInHierarchy);
    }
}
