/*
 * Runs a boat customization screen with a main panel and four submenus: name, paint, decal and
 * flag. Edits are written straight into GameManager.instance.current_boat, both to its material
 * groups and to their local_material shader properties, so the preview updates as the player
 * browses. The name_changed and color_changed flags record edits, and calculate_mod_cost combines
 * them with the boat's state to produce total_gold. toggle_buy_gold charges that sum, unlocks the
 * charged items, saves, and recomputes the total. The navigation methods share the layer and
 * texture indices and wrap them into range before using them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions.ColorPicker;
using TMPro;

public class customize : MonoBehaviour
{
	// currency fields
	public int total_cash;
	/// <summary>
	/// Gold price of the boat's current unpaid changes. calculate_mod_cost rebuilds it from
	/// scratch, and toggle_buy_gold charges it as one amount.
	/// </summary>
	public int total_gold;
	public touchbox touchbox;

	// menu main
	public GameObject main;
	public TextMeshProUGUI total_cash_text;
	public GameObject button_buy_gold;
	public TextMeshProUGUI total_gold_text;

	// menu name
	public GameObject name;
	public GameObject name_bar_text;
	public GameObject name_bar_emblem;
	public GameObject name_bg_name;
	public GameObject name_bg_initials;
	public GameObject name_bg_emblem;
	public TMP_InputField name_input_field;
	public Image name_color;
	public ColorPickerControl name_color_picker;

	// menu decal
	public GameObject decal;
	public TextMeshProUGUI decal_part;
	public GameObject decal_arrow_left;
	public GameObject decal_arrow_right;
	public Slider decal_slider_offset_x;
	public Slider decal_slider_offset_y;
	public Slider decal_slider_scale_x;
	public Slider decal_slider_scale_y;
	public ColorPickerControl decal_color_picker;
	public RawImage decal_texture;
	public GameObject decal_none;
	public TextMeshProUGUI decal_part_title;
	public GameObject layer_arrow_A;
	public GameObject layer_arrow_B;
	public GameObject layer_gold_A;
	public GameObject layer_gold_B;

	// menu paint
	public GameObject paint;
	public Image paint_tile;
	public TextMeshProUGUI paint_part;
	public GameObject paint_arrow_left;
	public GameObject paint_arrow_right;
	public GameObject paint_bg_color;
	public GameObject paint_bar_color;
	public RectTransform paint_bar_color_content;
	public GameObject paint_bg_material;
	public GameObject paint_bar_material;

	public GameObject paint_materials_gold;
	public RectTransform paint_bar_material_fabric_content;
	public RectTransform paint_bar_material_metal_content;
	public RectTransform paint_bar_material_plastic_content;
	public RectTransform paint_bar_material_wood_content;
	public ColorPickerControl paint_color_picker;
	public TextMeshProUGUI paint_part_title;
	public List<button_material> material_buttons;

	// menu flag
	public GameObject flag;
	public GameObject flag_bg_national;
	public GameObject flag_bar_national;
	public RectTransform flag_bar_national_content;
	public GameObject flag_bg_regional;
	public GameObject flag_bar_regional;
	public RectTransform flag_bar_regional_content;
	public GameObject flag_bg_novelty;
	public GameObject flag_bar_novelty;
	public RectTransform flag_bar_novelty_content;
	public List<button_flag> flag_buttons;

	// internal
	public int paint_layer_index;
	/// <summary>
	/// Group shown in the decal menu. The decal arrows change it and skip groups whose
	/// decal_enabled is false.
	/// </summary>
	public int decal_layer_index;
	/// <summary>
	/// Index into ui_hud.instance.decals for the active slot. A value of 0 shows the none
	/// placeholder, and calculate_mod_cost does not charge for it.
	/// </summary>
	public int decal_texture_index;
	/// <summary>
	/// Selects which of the current group's two decal slots, A or B, the texture, color,
	/// transparency and transform controls act on.
	/// </summary>
	public bool layer_A;
	/// <summary>
	/// Set by any name, name color or font edit. While name_change_enabled is false it adds 5 gold
	/// in calculate_mod_cost.
	/// </summary>
	public bool name_changed;
	/// <summary>
	/// Set by any paint color edit. While color_change_enabled is false it adds 10 gold in
	/// calculate_mod_cost.
	/// </summary>
	public bool color_changed;

	/// <summary>
	/// Entry point for the screen. It shows only the main panel and refreshes the cost, so the
	/// price and the buy button match the boat as it is now.
	/// </summary>
	public void load_metadata()
	{
		main.SetActive(true);
		calculate_mod_cost();

		name.SetActive(false);
		decal.SetActive(false);
		paint.SetActive(false);
		flag.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the price by adding a charge for each locked item in use: 25 for a locked flag, 5
	/// for a name edit and 10 for a color edit when those are not enabled. For each group it adds
	/// 25 for a non-zero decal in a locked slot and 25 for a non-default material when materials
	/// are locked. Example: a locked flag, a renamed boat without name_change_enabled, and one
	/// group with decal_index_A 3 in a locked slot give 25 + 5 + 25 = 55.
	/// </summary>
	public void calculate_mod_cost()
	{
		total_gold = 0;

		// The flag charge depends only on the unlocked state, not on any edit made in this
		// session.
		if (!GameManager.instance.current_boat.material_flag.unlocked)
		{
			total_gold += 25;
		}

		if (name_changed && !GameManager.instance.current_boat.name_change_enabled)
		{
			total_gold += 5;
		}

		if (color_changed && !GameManager.instance.current_boat.color_change_enabled)
		{
			total_gold += 10;
		}

		for (int i=0; i<GameManager.instance.current_boat.material_groups.Length; i++)
		{
			if (GameManager.instance.current_boat.material_groups[i].decal_index_A != 0 && !GameManager.instance.current_boat.material_groups[i].decal_layer_A_unlocked)
			{
				total_gold += 25;
			}

			if (GameManager.instance.current_boat.material_groups[i].decal_index_B != 0 && !GameManager.instance.current_boat.material_groups[i].decal_layer_B_unlocked)
			{
				total_gold += 25;
			}

			if (GameManager.instance.current_boat.material_groups[i].material_index != GameManager.instance.current_boat.material_groups[i].default_material_index && !GameManager.instance.current_boat.material_groups[i].materials_unlocked)
			{
				total_gold += 25;
			}
		}

		total_gold_text.text = total_gold.ToString();

		// The button leads to toggle_buy_gold, which charges this same total_gold, so it is shown
		// only when the sum is above zero.
		if (total_gold == 0)
		{
			button_buy_gold.SetActive(false);
		}
		else
		{
			button_buy_gold.SetActive(true);
		}
	}

	/// <summary>
	/// Takes one pooled button per flag from each of the three flag lists and lays the buttons out
	/// in a row inside the matching scroll content. Each call appends to flag_buttons, so a second
	/// call adds another full set of buttons.
	/// </summary>
	public void load_flags()
	{
		button_flag bt = null;
		Vector2 v2 = new Vector2();
		// Buttons sit 105 units apart starting at x = 65. Three buttons land at 65, 170 and 275,
		// leaving shift at 380.
		float shift = 65f;

		// national
		for (int i = 0; i < ui_hud.instance.flags_country.Count; i++)
		{
			bt = ObjectManager.instance.button_flag.GetPooledObject().GetComponent<button_flag>();
			bt.load_metadata(ui_hud.instance.flags_country[i]);
			bt.transform.SetParent(flag_bar_national_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			// Scale is reset after reparenting so the button keeps unit scale under the new
			// content transform.
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			flag_buttons.Add(bt);
		}

		// The content only grows. If the row's end (380 in the three-button example) exceeds the
		// current width, both the width and the anchored x are set to it; a narrower row leaves
		// the content untouched.
		if (shift > flag_bar_national_content.sizeDelta.x)
		{
			v2 = flag_bar_national_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			flag_bar_national_content.sizeDelta = v2;

			v2 = flag_bar_national_content.anchoredPosition;
			v2.x = shift;
			flag_bar_national_content.anchoredPosition = v2;
		}

		// regional
		shift = 65f;
		for (int i = 0; i < ui_hud.instance.flags_state.Count; i++)
		{
			bt = ObjectManager.instance.button_flag.GetPooledObject().GetComponent<button_flag>();
			bt.load_metadata(ui_hud.instance.flags_state[i]);
			bt.transform.SetParent(flag_bar_regional_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			flag_buttons.Add(bt);
		}

		if (shift > flag_bar_regional_content.sizeDelta.x)
		{
			v2 = flag_bar_regional_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			flag_bar_regional_content.sizeDelta = v2;

			v2 = flag_bar_regional_content.anchoredPosition;
			v2.x = shift;
			flag_bar_regional_content.anchoredPosition = v2;
		}

		// novelty
		shift = 65f;
		for (int i = 0; i < ui_hud.instance.flags_novelty.Count; i++)
		{
			bt = ObjectManager.instance.button_flag.GetPooledObject().GetComponent<button_flag>();
			bt.load_metadata(ui_hud.instance.flags_novelty[i]);
			bt.transform.SetParent(flag_bar_novelty_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			flag_buttons.Add(bt);
		}

		if (shift > flag_bar_novelty_content.sizeDelta.x)
		{
			v2 = flag_bar_novelty_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			flag_bar_novelty_content.sizeDelta = v2;

			v2 = flag_bar_novelty_content.anchoredPosition;
			v2.x = shift;
			flag_bar_novelty_content.anchoredPosition = v2;
		}
	}

	/// <summary>
	/// Shows the gold icon on each flag button whose flag material is locked. toggle_flag calls
	/// this each time the submenu opens, so the icons reflect unlocks made after the buttons were
	/// loaded.
	/// </summary>
	public void update_flag_tiles()
	{
		for (int count = flag_buttons.Count, j = 0; j < count; j++)
		{
			if (flag_buttons[j].flag_material.unlocked)
			{
				flag_buttons[j].icon_gold.gameObject.SetActive(false);
			}
			else
			{
				flag_buttons[j].icon_gold.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Uses the same pooled row layout as load_flags, for the fabric, metal, plastic and wood
	/// material lists, each into its own content rect. Every button is appended to
	/// material_buttons.
	/// </summary>
	public void load_materials()
	{
		button_material bt = null;
		Vector2 v2 = new Vector2();
		float shift = 65f;

		// fabrics
		for (int i = 0; i < ui_hud.instance.fabrics.Length; i++)
		{
			bt = ObjectManager.instance.button_material.GetPooledObject().GetComponent<button_material>();
			bt.load_metadata(ui_hud.instance.fabrics[i]);
			bt.transform.SetParent(paint_bar_material_fabric_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			material_buttons.Add(bt);
		}

		if (shift > paint_bar_material_fabric_content.sizeDelta.x)
		{
			v2 = paint_bar_material_fabric_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			paint_bar_material_fabric_content.sizeDelta = v2;

			v2 = paint_bar_material_fabric_content.anchoredPosition;
			v2.x = shift;
			paint_bar_material_fabric_content.anchoredPosition = v2;
		}

		// metals
		shift = 65f;
		for (int i = 0; i < ui_hud.instance.metals.Length; i++)
		{
			bt = ObjectManager.instance.button_material.GetPooledObject().GetComponent<button_material>();
			bt.load_metadata(ui_hud.instance.metals[i]);
			bt.transform.SetParent(paint_bar_material_metal_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			material_buttons.Add(bt);
		}

		if (shift > paint_bar_material_metal_content.sizeDelta.x)
		{
			v2 = paint_bar_material_metal_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			paint_bar_material_metal_content.sizeDelta = v2;

			v2 = paint_bar_material_metal_content.anchoredPosition;
			v2.x = shift;
			paint_bar_material_metal_content.anchoredPosition = v2;
		}

		// plastics
		shift = 65f;
		for (int i = 0; i < ui_hud.instance.plastics.Length; i++)
		{
			bt = ObjectManager.instance.button_material.GetPooledObject().GetComponent<button_material>();
			bt.load_metadata(ui_hud.instance.plastics[i]);
			bt.transform.SetParent(paint_bar_material_plastic_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			material_buttons.Add(bt);
		}

		if (shift > paint_bar_material_plastic_content.sizeDelta.x)
		{
			v2 = paint_bar_material_plastic_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			paint_bar_material_plastic_content.sizeDelta = v2;

			v2 = paint_bar_material_plastic_content.anchoredPosition;
			v2.x = shift;
			paint_bar_material_plastic_content.anchoredPosition = v2;
		}

		// woods
		shift = 65f;
		for (int i = 0; i < ui_hud.instance.woods.Length; i++)
		{
			bt = ObjectManager.instance.button_material.GetPooledObject().GetComponent<button_material>();
			bt.load_metadata(ui_hud.instance.woods[i]);
			bt.transform.SetParent(paint_bar_material_wood_content.transform);
			v2 = bt.rt.anchoredPosition;
			v2.y = 0f;
			v2.x = shift;
			bt.rt.anchoredPosition = v2;
			bt.rt.localScale = Vector3.one;
			shift += 105f;

			material_buttons.Add(bt);
		}

		if (shift > paint_bar_material_wood_content.sizeDelta.x)
		{
			v2 = paint_bar_material_wood_content.sizeDelta;
			v2.x = Mathf.Abs(shift);
			paint_bar_material_wood_content.sizeDelta = v2;

			v2 = paint_bar_material_wood_content.anchoredPosition;
			v2.x = shift;
			paint_bar_material_wood_content.anchoredPosition = v2;
		}
	}

	/// <summary>
	/// Wraps decal_texture_index around the decal list, shows the result, writes it into the
	/// current group's active slot and shader texture, and refreshes the slot lock icons. With five
	/// decals, -1 becomes 4 and 5 becomes 0.
	/// </summary>
	public void load_decal_texture()
	{
		if (decal_texture_index < 0)
		{
			decal_texture_index = ui_hud.instance.decals.Length - 1;
		}

		if (decal_texture_index > ui_hud.instance.decals.Length - 1)
		{
			decal_texture_index = 0;
		}

		// Index 0 shows the none placeholder instead of the texture preview.
		if (decal_texture_index == 0)
		{
			decal_none.SetActive (true);
			decal_texture.gameObject.SetActive(false);
		}
		else
		{
			decal_none.SetActive (false);
			decal_texture.gameObject.SetActive(true);
		}

		decal_texture.texture = ui_hud.instance.decals [decal_texture_index];

		// The chosen index is stored on the boat immediately. Browsing to a non-zero decal in a
		// locked slot is therefore counted at the next calculate_mod_cost.
		if (layer_A)
		{
			GameManager.instance.current_boat.material_groups[decal_layer_index].decal_index_A = decal_texture_index;
			// The color picker is loaded from the slot's stored color, so later picker events edit
			// that slot's existing color.
			decal_color_picker.CurrentColor = GameManager.instance.current_boat.material_groups[decal_layer_index].decal_color_A;
			GameManager.instance.current_boat.material_groups[decal_layer_index].local_material.SetTexture("_Decal", ui_hud.instance.decals [decal_texture_index]);
		}
		else
		{
			GameManager.instance.current_boat.material_groups[decal_layer_index].decal_index_B = decal_texture_index;
			decal_color_picker.CurrentColor = GameManager.instance.current_boat.material_groups[decal_layer_index].decal_color_B;
			GameManager.instance.current_boat.material_groups[decal_layer_index].local_material.SetTexture("_Decal2", ui_hud.instance.decals [decal_texture_index]);
		}

		// Each slot's gold icon follows its own lock flag, whichever slot is selected.
		if (GameManager.instance.current_boat.material_groups[decal_layer_index].decal_layer_A_unlocked)
		{
			layer_gold_A.gameObject.SetActive(false);
		}
		else
		{
			layer_gold_A.gameObject.SetActive(true);
		}

		if (GameManager.instance.current_boat.material_groups[decal_layer_index].decal_layer_B_unlocked)
		{
			layer_gold_B.gameObject.SetActive(false);
		}
		else
		{
			layer_gold_B.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Loads the selected group's title and the active slot's stored decal index, then hands off to
	/// load_decal_texture, which wraps and applies the index.
	/// </summary>
	public void load_decal_layer()
	{
		decal_part_title.text = GameManager.instance.current_boat.material_groups [decal_layer_index].name;

		if (layer_A)
		{
			decal_texture_index = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_index_A;
		}
		else
		{
			decal_texture_index = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_index_B;
		}

		load_decal_texture();
	}

	/// <summary>
	/// Wraps paint_layer_index into the group range, then loads that group's color, title and
	/// material lock icon. With four groups, -1 becomes 3 and 4 becomes 0.
	/// </summary>
	public void load_paint_layer()
	{
		if (paint_layer_index < 0)
		{
			paint_layer_index = GameManager.instance.current_boat.material_groups.Length - 1;
		}

		if (paint_layer_index > GameManager.instance.current_boat.material_groups.Length - 1)
		{
			paint_layer_index = 0;
		}

		// All four material bars are hidden first, and only the one matching the group's
		// material_type is shown. A type outside these four leaves all bars hidden.
		paint_bar_material_fabric_content.gameObject.SetActive (false);
		paint_bar_material_metal_content.gameObject.SetActive (false);
		paint_bar_material_wood_content.gameObject.SetActive (false);
		paint_bar_material_plastic_content.gameObject.SetActive (false);
		paint_color_picker.CurrentColor = GameManager.instance.current_boat.material_groups [paint_layer_index].color;

		switch (GameManager.instance.current_boat.material_groups [paint_layer_index].material_type)
		{
		case material_type.fabric:
			paint_bar_material_fabric_content.gameObject.SetActive (true);
			break;
		case material_type.metal:
			paint_bar_material_metal_content.gameObject.SetActive (true);
			break;
		case material_type.plastic:
			paint_bar_material_plastic_content.gameObject.SetActive (true);
			break;
		case material_type.wood:
			paint_bar_material_wood_content.gameObject.SetActive (true);
			break;
		}

		paint_part_title.text = GameManager.instance.current_boat.material_groups [paint_layer_index].name;

		if (GameManager.instance.current_boat.material_groups[paint_layer_index].materials_unlocked)
		{
			paint_materials_gold.gameObject.SetActive(false);
		}
		else
		{
			paint_materials_gold.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the name submenu only when the boat has at least one name label. Otherwise the call
	/// does nothing and the main panel stays visible.
	/// </summary>
	public void toggle_name()
	{
		if (GameManager.instance.current_boat.name_labels.Count == 0)
		{
			return;
		}

		main.SetActive(false);

		name.SetActive (true);
		decal.SetActive(false);
		paint.SetActive(false);
		flag.SetActive(false);

		ui_hud.instance.switch_menu(menu_state.dock_customize_selection);

		toggle_tab_name();
	}

	/// <summary>
	/// Resets the name menu to its text tab and fills the input field, picker and swatch from the
	/// boat's stored name and color, so editing starts from the saved values.
	/// </summary>
	public void toggle_tab_name()
	{
		name_bg_name.SetActive (true);
		name_bg_initials.SetActive (false);
		name_bg_emblem.SetActive (false);
		name_input_field.text = GameManager.instance.current_boat.boat_name;
		name_color_picker.CurrentColor = GameManager.instance.current_boat.boat_name_color;
		name_color.color = GameManager.instance.current_boat.boat_name_color;

		name_color_picker.gameObject.SetActive(false);
		name_bar_text.SetActive (true);
		name_bar_emblem.SetActive (false);
	}

	/// <summary>
	/// Opens the paint submenu on its color tab. Boats without material groups return early, since
	/// load_paint_layer reads material_groups[paint_layer_index].
	/// </summary>
	public void toggle_paint()
	{
		if (GameManager.instance.current_boat.material_groups.Length == 0)
		{
			return;
		}

		main.SetActive(false);

		name.SetActive (false);
		decal.SetActive(false);
		paint.SetActive(true);
		flag.SetActive(false);

		ui_hud.instance.switch_menu(menu_state.dock_customize_selection);

		paint_color_picker.gameObject.SetActive(false);
		paint_bar_color.gameObject.SetActive (true);
		paint_bar_material.gameObject.SetActive (false);
		paint_bg_color.SetActive (true);
		paint_bg_material.SetActive (false);

		load_paint_layer();
	}

	/// <summary>
	/// Opens the decal submenu. decal_layer_index is set to 0 and loaded. toggle_decal_right then
	/// moves to the first decal-enabled group after 0, wrapping to 0 itself only if no later group
	/// qualifies. toggle_layer("A") makes slot A active.
	/// </summary>
	public void toggle_decals()
	{
		if (GameManager.instance.current_boat.material_groups.Length == 0)
		{
			return;
		}

		main.SetActive(false);

		name.SetActive (false);
		decal.SetActive(true);
		paint.SetActive(false);
		flag.SetActive(false);

		ui_hud.instance.switch_menu(menu_state.dock_customize_selection);

		decal_texture_index = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_index_A;

		decal_layer_index = 0;
		load_decal_layer();
		toggle_decal_right();
		toggle_layer("A");
	}

	/// <summary>
	/// Opens the flag submenu on its national tab and refreshes the flag lock icons.
	/// </summary>
	public void toggle_flag()
	{
		main.SetActive(false);

		name.SetActive (false);
		decal.SetActive(false);
		paint.SetActive(false);
		flag.SetActive(true);

		ui_hud.instance.switch_menu(menu_state.dock_customize_selection);

		flag_bar_national.gameObject.SetActive(true);
		flag_bar_regional.gameObject.SetActive(false);
		flag_bar_novelty.gameObject.SetActive(false);
		flag_bg_national.SetActive(true);
		flag_bg_regional.SetActive(false);
		flag_bg_novelty.SetActive(false);

		update_flag_tiles();
	}

	/// <summary>
	/// In this tab pair, exactly one of the color bar and the material bar is active at a time,
	/// together with its own background.
	/// </summary>
	public void toggle_tab_paint_color()
	{
		paint_bar_color.gameObject.SetActive (true);
		paint_bar_material.gameObject.SetActive (false);
		paint_bg_color.SetActive (true);
		paint_bg_material.SetActive (false);
	}

	public void toggle_tab_paint_material()
	{
		paint_bar_color.gameObject.SetActive (false);
		paint_bar_material.gameObject.SetActive (true);
		paint_bg_color.SetActive (false);
		paint_bg_material.SetActive (true);
	}

	public void toggle_paint_left()
	{
		AudioManager.instance.Play("fx_metal");

		// The arrows only step the index. load_paint_layer does the wrapping, so the index may
		// briefly be -1 or Length.
		paint_layer_index--;
		load_paint_layer ();
	}

	public void toggle_paint_right()
	{
		AudioManager.instance.Play("fx_metal");

		paint_layer_index++;
		load_paint_layer ();
	}
		
	/// <summary>
	/// Applies a swatch button's color to the current paint group and to its _AlbedoColor shader
	/// property. Marking color_changed adds 10 gold at the next calculate_mod_cost unless
	/// color_change_enabled is set.
	/// </summary>
	public void toggle_button_color(Image image)
	{
		AudioManager.instance.Play("fx_paint");

		GameManager.instance.current_boat.material_groups [paint_layer_index].color = image.color;
		GameManager.instance.current_boat.material_groups [paint_layer_index].local_material.SetColor ("_AlbedoColor", image.color);

		color_changed = true;
	}

	/// <summary>
	/// Picker counterpart of toggle_button_color, with the same effect but no sound.
	/// </summary>
	public void update_paint_color(Color color)
	{
		GameManager.instance.current_boat.material_groups [paint_layer_index].color = color;
		GameManager.instance.current_boat.material_groups [paint_layer_index].local_material.SetColor ("_AlbedoColor", color);

		color_changed = true;
	}

	/// <summary>
	/// As with the paint tabs, exactly one flag bar and its background stay active at a time.
	/// </summary>
	public void toggle_tab_flag_national()
	{
		flag_bar_national.gameObject.SetActive(true);
		flag_bar_regional.gameObject.SetActive(false);
		flag_bar_novelty.gameObject.SetActive(false);
		flag_bg_national.SetActive(true);
		flag_bg_regional.SetActive(false);
		flag_bg_novelty.SetActive(false);
	}

	public void toggle_tab_flag_region()
	{
		flag_bar_national.gameObject.SetActive(false);
		flag_bar_regional.gameObject.SetActive(true);
		flag_bar_novelty.gameObject.SetActive(false);
		flag_bg_national.SetActive(false);
		flag_bg_regional.SetActive(true);
		flag_bg_novelty.SetActive(false);
	}

	public void toggle_tab_flag_novelty()
	{
		flag_bar_national.gameObject.SetActive(false);
		flag_bar_regional.gameObject.SetActive(false);
		flag_bar_novelty.gameObject.SetActive(true);
		flag_bg_national.SetActive(false);
		flag_bg_regional.SetActive(false);
		flag_bg_novelty.SetActive(true);
	}

	public void toggle_tab_flag_custom()
	{
		// do nothing
	}

	/// <summary>
	/// The search first walks down from the new index to group 0, then wraps and walks down from the
	/// last group to just above the new index. It takes the first group with decals enabled. If no
	/// group matches, nothing is reloaded.
	/// </summary>
	public void toggle_decal_left ()
	{
		AudioManager.instance.Random("fx_metal");

		decal_layer_index--;

		// When the decrement reaches -1, the first scan is skipped. The wrap loop then runs from
		// the last group down to 0, covering every group.
		if (decal_layer_index >= 0)
		{
			for (int i = decal_layer_index; i >= 0; i--)
			{
				if (GameManager.instance.current_boat.material_groups [i].decal_enabled)
				{
					decal_layer_index = i;
					load_decal_layer ();
					return;
				}
			}
		}
		for (int i = GameManager.instance.current_boat.material_groups.Length-1; i > decal_layer_index; i--)
		{
			if (GameManager.instance.current_boat.material_groups [i].decal_enabled)
			{
				decal_layer_index = i;
				load_decal_layer ();
				return;
			}
		}
	}

	/// <summary>
	/// Mirror of toggle_decal_left. It scans up from the new index to the last group, then wraps
	/// and scans from 0 up to just below the index, loading the first decal-enabled group it finds.
	/// If no group is enabled, nothing is reloaded and decal_layer_index keeps its incremented
	/// value.
	/// </summary>
	public void toggle_decal_right ()
	{
		AudioManager.instance.Random("fx_metal");

		decal_layer_index++;

		// When the increment reaches Length, the first scan is skipped and the wrap loop covers
		// groups 0 to Length-1.
		if (decal_layer_index < GameManager.instance.current_boat.material_groups.Length)
		{
			for (int i = decal_layer_index; i < GameManager.instance.current_boat.material_groups.Length; i++)
			{
				if (GameManager.instance.current_boat.material_groups [i].decal_enabled)
				{
					decal_layer_index = i;
					load_decal_layer ();
					return;
				}
			}
		}
		for (int i = 0; i < decal_layer_index; i++)
		{
			if (GameManager.instance.current_boat.material_groups [i].decal_enabled)
			{
				decal_layer_index = i;
				load_decal_layer ();
				return;
			}
		}
	}

	/// <summary>
	/// Steps through the decals with no range check. load_decal_texture wraps the index and stores
	/// it on the boat.
	/// </summary>
	public void toggle_decal_texture_left ()
	{
		decal_texture_index--;
		load_decal_texture ();
	}

	public void toggle_decal_texture_right ()
	{
		decal_texture_index++;
		load_decal_texture ();
	}

	/// <summary>
	/// Name edits go through the boat's setters, and each marks name_changed, which costs 5 gold
	/// unless name_change_enabled is set.
	/// </summary>
	public void update_name (string str)
	{
		GameManager.instance.current_boat.set_name (str);
		name_changed = true;
	}

	/// <summary>
	/// Updates the menu swatch as well as the boat, so the menu matches the picked color.
	/// </summary>
	public void update_name_color (Color c)
	{
		name_color.color = c;
		GameManager.instance.current_boat.set_name_color (c);
		name_changed = true;
	}

	public void update_name_font (int index)
	{
		GameManager.instance.current_boat.set_name_font (index);
		name_changed = true;
	}

	/// <summary>
	/// Switches the active decal slot and loads that slot's stored index. Any string other than "A"
	/// or "B" leaves layer_A unchanged but still reloads the current decal_texture_index.
	/// </summary>
	public void toggle_layer (string str)
	{
		switch (str)
		{
		case "A":
			layer_A = true;
			layer_arrow_A.SetActive (true);
			layer_arrow_B.SetActive (false);
			decal_texture_index = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_index_A;
			break;
		case "B":
			layer_A = false;
			layer_arrow_A.SetActive (false);
			layer_arrow_B.SetActive (true);
			decal_texture_index = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_index_B;
			break;
		}

		load_decal_texture ();
	}

	/// <summary>
	/// Changes only the alpha of the active slot's stored color, then pushes the whole color to
	/// _DecalColor or _DecalColor2.
	/// </summary>
	public void value_paint_transparency (float value)
	{
		if (layer_A)
		{
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_A.a = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetColor ("_DecalColor", GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_A);
		}
		else
		{
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_B.a = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetColor ("_DecalColor2", GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_B);
		}
	}

	/// <summary>
	/// Each decal transform slider updates one component of the slot's _ST vector, which by Unity's
	/// convention holds tiling in x and y and offset in z and w. It also records the same value in
	/// the group's decal_offset or decal_scale, so the group holds the value as well as the
	/// material.
	/// </summary>
	public void slider_offset_x (float value)
	{
		if (layer_A)
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal_ST");
			v4.z = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_offset_A.x = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal_ST", v4);
		}
		else
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal2_ST");
			v4.z = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_offset_B.x = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal2_ST", v4);
		}
	}

	public void slider_offset_y (float value)
	{
		if (layer_A)
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal_ST");
			v4.w = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_offset_A.y = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal_ST", v4);
		}
		else
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal2_ST");
			v4.w = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_offset_B.y = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal2_ST", v4);
		}
	}

	/// <summary>
	/// The scale sliders write x and y of the same vector, alongside the offset sliders' z and w.
	/// </summary>
	public void slider_scale_x (float value)
	{
		if (layer_A)
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal_ST");
			v4.x = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_scale_A.x = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal_ST", v4);
		}
		else
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal2_ST");
			v4.x = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_scale_B.x = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal2_ST", v4);
		}
	}

	public void slider_scale_y (float value)
	{
		if (layer_A)
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal_ST");
			v4.y = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_scale_A.y = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal_ST", v4);
		}
		else
		{
			Vector4 v4 = GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.GetVector ("_Decal2_ST");
			v4.y = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_scale_B.y = value;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetVector ("_Decal2_ST", v4);
		}
	}

	/// <summary>
	/// Sets uniform tiling by giving both scale axes the slider value. The vector read from
	/// _Albedo_ST is used only to copy the value into scale.x and scale.y, and the group's own
	/// update() is called afterwards.
	/// </summary>
	public void slider_material_tiling (float value)
	{
		Vector4 v4 = GameManager.instance.current_boat.material_groups [paint_layer_index].local_material.GetVector ("_Albedo_ST");
		v4.x = v4.y = value;
		GameManager.instance.current_boat.material_groups [paint_layer_index].scale.x = v4.x;
		GameManager.instance.current_boat.material_groups [paint_layer_index].scale.y = v4.y;
		GameManager.instance.current_boat.material_groups [paint_layer_index].update ();
	}

	/// <summary>
	/// The incoming color's alpha is replaced by the stored alpha, so picking a hue keeps the
	/// transparency set by value_paint_transparency.
	/// </summary>
	public void update_decal_color (Color c)
	{
		if (layer_A)
		{
			c.a = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_A.a;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_A = c;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetColor ("_DecalColor", c);
		}
		else
		{
			c.a = GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_B.a;
			GameManager.instance.current_boat.material_groups [decal_layer_index].decal_color_B = c;
			GameManager.instance.current_boat.material_groups [decal_layer_index].local_material.SetColor ("_DecalColor2", c);
		}
	}

	/// <summary>
	/// Shows a fixed pricing message through the info stripe.
	/// </summary>
	public void toggle_info ()
	{
		ui_hud.instance.info_stripe.send_message ("Pricing:\nDecal Layer: 25 SP\nAll Materials: 50 SP\nFlags: 25 SP\nColors and Boat Names: Free", null);
	}

	/// <summary>
	/// Asks attempt_purchase_gold whether total_gold can be paid. On true, it applies the gold
	/// charge, unlocks exactly the items calculate_mod_cost charged for, saves, and recomputes.
	/// Every charged condition is then false, so the new total is 0 and the buy button hides.
	/// Example: a 55-gold total unlocks the flag, enables name changes and unlocks decal slot A of
	/// that group.
	/// </summary>
	public void toggle_buy_gold ()
	{
		if (GameManager.instance.attempt_purchase_gold (total_gold))
		{
			GameManager.instance.apply_gold_penalty (total_gold, true);

			if (name_changed && !GameManager.instance.current_boat.name_change_enabled)
			{
				GameManager.instance.current_boat.name_change_enabled = true;
			}

			if (color_changed && !GameManager.instance.current_boat.color_change_enabled)
			{
				GameManager.instance.current_boat.color_change_enabled = true;
			}

			// The flag is unlocked unconditionally, matching the unconditional 25-gold flag
			// charge.
			GameManager.instance.current_boat.material_flag.unlocked = true;

			for(int i=0; i<GameManager.instance.current_boat.material_groups.Length; i++)
			{
				if (GameManager.instance.current_boat.material_groups[i].decal_index_A != 0 && !GameManager.instance.current_boat.material_groups[i].decal_layer_A_unlocked)
				{
					GameManager.instance.current_boat.material_groups[i].decal_layer_A_unlocked = true;
				}

				if (GameManager.instance.current_boat.material_groups[i].decal_index_B != 0 && !GameManager.instance.current_boat.material_groups[i].decal_layer_B_unlocked)
				{
					GameManager.instance.current_boat.material_groups[i].decal_layer_B_unlocked = true;
				}

				if (GameManager.instance.current_boat.material_groups[i].material_index != GameManager.instance.current_boat.material_groups[i].default_material_index && !GameManager.instance.current_boat.material_groups[i].materials_unlocked)
				{
					GameManager.instance.current_boat.material_groups[i].materials_unlocked = true;
				}
			}

			// The saves run only after all unlocks are set, so the stored unlocks, boat and user
			// data agree.
			SaveManager.instance.save_core_unlocks ();
			SaveManager.instance.save_boat (GameManager.instance.current_boat);
			SaveManager.instance.save_user_data ();

			calculate_mod_cost ();
		}
		else
		{
			// The current menu state is stored before switching to the gold purchase menu, and the
			// home and settings buttons are hidden while that menu is shown.
			ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;

			ui_hud.instance.switch_menu(menu_state.purchase_gold);
			ui_hud.instance.info_stripe.send_message ("Insufficient funds. Buy gold or earn cash by fishing!", null);
			ui_hud.instance.top_bar.button_home.SetActive(false);
			ui_hud.instance.top_bar.button_settings.SetActive(false);
		}
	}
}
