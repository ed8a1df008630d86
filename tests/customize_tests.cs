/*
 * Customization runs through the dock's customize menu: name, name colour and font, paint colour
 * and material, decals on layers A and B, and the flag, each opened from its tab and closed with
 * back. Changes to locked options add up to a gold cost shown as total_gold. Paying unlocks them
 * and saves them with the boat. Leaving with unpaid changes asks through the info stripe: no
 * restores the saved look, and yes with too little gold opens the gold store. The first argument
 * of boat_at_dock is the starting gold, as the balances after paying show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J16: painting and naming a boat at the dock.
public class customize_tests : game
{
    static customize menu => ui_hud.instance.dock.customize;

    [Fact]
    public void a_named_painted_decalled_and_flagged_boat_costs_its_locked_changes_in_gold_and_keeps_them()
    {
        var b = upgrade_tests.boat_at_dock(120, 0, "go_to_customize");
        scene.tap("customize", "toggle_name");
        scene.tap("customize", "update_name", "Sea Star");
        // Colours are passed as "r,g,b" text, so "1,0,0" is pure red and "0,0,1" pure blue.
        scene.tap("customize", "update_name_color", "1,0,0");
        scene.tap("customize", "update_name_font", "1");
        Assert.Equal(Color.red, menu.name_color.color);
        scene.tap("ui_hud", "back");
        scene.tap("customize", "toggle_paint");
        scene.tap("customize", "update_paint_color", "0,0,1");
        scene.tap("customize", "toggle_tab_paint_material");
        scene.tap("button_material", "toggle_material");
        scene.tap("customize", "slider_material_tiling", "2");
        scene.tap("ui_hud", "back");
        scene.tap("customize", "toggle_decals");
        scene.tap("customize", "toggle_decal_texture_right");
        scene.tap("customize", "slider_offset_x", "0.25");
        scene.tap("ui_hud", "back");
        scene.tap("customize", "toggle_flag");
        scene.tap("customize", "toggle_tab_flag_region");
        scene.tap("button_flag", "toggle_flag");
        scene.tap("ui_hud", "back");
        // The name, paint colour, material, decal and region flag together cost 90 gold.
        Assert.Contains("total_gold_text: 90", scene.screen());
        var hull = b.material_groups[0];
        // The decal x offset of 0.25 ends up in the z of _Decal_ST, and the tiling of 2 in the x
        // and y of _Albedo_ST. Both are read from the hull group's own material.
        Assert.Equal(new Vector4(1, 1, 0.25f, 0), hull.local_material.GetVector("_Decal_ST"));
        Assert.Equal(new Vector4(2, 2, 0, 0), hull.local_material.GetVector("_Albedo_ST"));
        Assert.Equal(Color.blue, hull.local_material.color);

        scene.tap("customize", "toggle_buy_gold");
        // Paying 90 of 120 leaves 30 and hides the pay button, since nothing locked is left
        // unpaid.
        Assert.Equal(30, GameManager.instance.gold);
        Assert.False(menu.button_buy_gold.activeSelf);
        restart();
        b = DataManager.instance.owned_boats[0];
        // After reload, the name with its colour and font, the flag, the decal and material
        // choices and the unlock flags all come back, and the name label shows the name again.
        Assert.Equal(("Sea Star", Color.red, 1), (b.boat_name, b.boat_name_color, b.boat_name_font_index));
        Assert.Equal(("flag_state", true), (b.material_flag.name, b.material_flag.unlocked));
        Assert.Equal((0, 1, Color.blue), (b.material_groups[0].material_index, b.material_groups[0].decal_index_A, b.material_groups[0].color));
        Assert.True(b.name_change_enabled && b.color_change_enabled && b.material_groups[0].materials_unlocked && b.material_groups[0].decal_layer_A_unlocked);
        Assert.Equal("Sea Star", b.name_labels[0].text);
    }

    [Fact]
    public void the_mod_cost_counts_only_locked_changes_away_from_the_defaults()
    {
        var b = upgrade_tests.boat_at_dock(100, 0, "go_to_customize");
        // With no changes made, the cost is zero and the pay button stays hidden.
        Assert.Equal(0, menu.total_gold);
        Assert.False(menu.button_buy_gold.activeSelf);
        scene.tap("customize", "toggle_decals");
        scene.tap("customize", "toggle_decal_texture_right");
        // Decal 1 is picked on layer A before switching to layer B. Reopening the decals leaves A
        // at 1 and B at its default of 0.
        scene.tap("customize", "toggle_layer", "B");
        scene.tap("ui_hud", "back");
        scene.tap("customize", "toggle_decals");
        scene.tap("ui_hud", "back");
        Assert.Equal((1, 0), (b.material_groups[0].decal_index_A, b.material_groups[0].decal_index_B));
        scene.tap("customize", "toggle_paint");
        scene.tap("customize", "toggle_tab_paint_material");
        scene.tap("button_material", "toggle_material");
        scene.tap("ui_hud", "back");
        // The layer A decal and the material cost 25 each, giving 50.
        Assert.Equal(25 + 25, menu.total_gold);

        // The fields are set directly and calculate_mod_cost is called by hand, which brings the
        // total to 60. Layer B's decal is marked unlocked and name change is enabled beforehand.
        b.material_groups[0].material_index = 1;
        b.material_flag = ui_hud.instance.flags[2];
        b.material_groups[0].decal_index_B = 1;
        b.material_groups[0].decal_layer_B_unlocked = true;
        menu.name_changed = menu.color_changed = b.name_change_enabled = true;
        menu.calculate_mod_cost();
        Assert.Equal(25 + 25 + 10, menu.total_gold);
        Assert.True(menu.button_buy_gold.activeSelf);
    }

    [Fact]
    public void the_right_decal_arrow_reaches_the_last_group_with_decals()
    {
        var b = upgrade_tests.boat_at_dock(0, 0, "go_to_customize");
        // With decals also enabled on groups 2 and 3, the right arrow goes from canvas to rails
        // and then to hull.
        b.material_groups[2].decal_enabled = b.material_groups[3].decal_enabled = true;
        scene.tap("customize", "toggle_decals");
        Assert.Equal("canvas", menu.decal_part_title.text);
        scene.tap("customize", "toggle_decal_right");
        Assert.Equal("rails", menu.decal_part_title.text);
        scene.tap("customize", "toggle_decal_right");
        Assert.Equal("hull", menu.decal_part_title.text);
    }

    [Fact]
    public void yes_on_the_leave_dialog_with_short_gold_opens_the_gold_store_and_unlocks_nothing()
    {
        var b = upgrade_tests.boat_at_dock(20, 0, "go_to_customize");
        scene.tap("customize", "toggle_decals");
        scene.tap("customize", "toggle_decal_texture_right");
        scene.tap("customize", "toggle_name");
        scene.tap("customize", "update_name", "Sea Star");
        scene.tap("ui_hud", "back");
        scene.tap("ui_hud", "back");
        // The decal and the name cost more than the 20 gold held. So yes opens the gold store,
        // keeps the gold, unlocks neither change and leaves the home button hidden.
        scene.tap("info_stripe", "toggle_mods_yes");
        Assert.Equal(menu_state.purchase_gold, ui_hud.instance.menu_state);
        Assert.Equal(20, GameManager.instance.gold);
        Assert.False(b.material_groups[0].decal_layer_A_unlocked || b.name_change_enabled);
        Assert.False(ui_hud.instance.top_bar.button_home.activeSelf);
    }

    [Fact]
    public void leaving_with_unpaid_changes_asks_and_no_restores_the_saved_look()
    {
        var b = upgrade_tests.boat_at_dock(0, 0, "go_to_customize");
        scene.tap("customize", "toggle_name");
        scene.tap("customize", "update_name", "Sea Star");
        scene.tap("ui_hud", "back");
        scene.tap("customize", "toggle_paint");
        scene.tap("customize", "update_paint_color", "0,0,1");
        scene.tap("customize", "toggle_paint_right");
        scene.tap("customize", "toggle_tab_paint_material");
        // The plastic tab lists exactly the two plastic materials, in this order.
        Assert.Equal(new[] { "plastic_plain", "plastic_fine" }, menu.paint_bar_material_plastic_content.GetComponentsInChildren<button_material>().Select(m => m.material.name));
        scene.tap("ui_hud", "back");
        scene.tap("customize", "toggle_flag");
        scene.tap("customize", "toggle_tab_flag_novelty");
        scene.tap("button_flag", "toggle_flag");
        scene.tap("ui_hud", "back");
        scene.tap("ui_hud", "back");
        Assert.True(ui_hud.instance.info_stripe.mod.activeSelf);

        // No restores the boat's saved look: empty name and label, the country flag back on the
        // flag mesh, and white paint in both the group setting and its material. The changed
        // markers are cleared too.
        scene.tap("info_stripe", "toggle_mods_no");
        Assert.Equal(menu_state.dock, ui_hud.instance.menu_state);
        Assert.Equal(("", "flag_country", Color.white), (b.boat_name, b.material_flag.name, b.material_groups[0].color));
        Assert.Equal(Color.white, b.material_groups[0].local_material.color);
        Assert.Equal("", b.name_labels[0].text);
        Assert.Same(ui_hud.instance.flags[0].texture, GameManager.instance.flag.mesh_renderer.material.mainTexture);
        Assert.False(menu.name_changed || menu.color_changed);
    }
}
