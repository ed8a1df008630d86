/*
 * Drives one map marker pop-up that mirrors a pin. load_metadata hides every content panel, then
 * enables the one matching pin.type and fills its icons and bars from the pin, marina, gear or
 * waypoint data. update_position and update_position_minimap place the pop-up at the pin's
 * projected screen point and refresh the trap fill bar and any link line to a child pin. show and
 * hide switch the trap and region panels, red and white recolour a chain of linked pins, and the
 * toggle methods pass button taps to the HUD, the map menu and GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using UnityEngine.Events;

public class pop_up_pin : MonoBehaviour
{
    public Canvas canvas;
    public RectTransform rt;
    public pin pin;
    /// <summary>
    /// Canvas pixel size, captured again on every load_metadata call.
    /// </summary>
    public Vector2 canvas_size;

    [Header("Content")]
    public Vector3 screen_position;
    public GameObject content_trap;
    public Image trap_icon;
    public Image trap_bar;

    public GameObject content_boat;
    public GameObject content_location;
    public Image content_location_icon;
    public Image content_location_bar;
    /// <summary>
    /// Scratch screen point shared by the positioning methods; after update_position it holds the
    /// child's projected point when a link line exists, not this pin's.
    /// </summary>
    public Vector3 position;


    public GameObject content_waypoint;
    public Image waypoint_icon;
    public Image waypoint_bar;

    public GameObject content_chest;

    public GameObject content_fish;
    public Animator content_fish_anim;
    public Image content_fish_icon;
    public TextMeshProUGUI content_fish_name;
    public TextMeshProUGUI content_fish_amount;

    public GameObject content_pin;
    public Image content_pin_icon;
    public Image content_pin_outline;
    /// <summary>
    /// Stays null until an auto_soak pin with a child is loaded; once taken from the pool it is
    /// kept, so later loads reuse the same line.
    /// </summary>
    public UILineRenderer content_pin_line;

    public GameObject content_pin_fuel;
    public TextMeshProUGUI content_fuel_amount;

    public GameObject content_text;
    public TextMeshProUGUI content_text_value;

    public void load_metadata()
    {
        canvas_size = new Vector2(canvas.pixelRect.width, canvas.pixelRect.height);
        
        // Every panel is switched off first so a pop-up reloaded for a different pin type shows
        // only the new panel.
        content_trap.SetActive(false);
        content_boat.SetActive(false);
        content_location.SetActive(false);
        content_waypoint.SetActive(false);
        content_chest.SetActive(false);
        content_fish.SetActive(false);
        content_pin.SetActive(false);
        // The pin icon is switched back on because the auto_soak branch may hide it; without this,
        // a hidden icon would stay hidden after a reload.
        content_pin_icon.gameObject.SetActive(true);
        content_text.SetActive(false);

        // These counters are used only by the pier branch of the location case.
        int count = 0;
        int count_current = 0;

        switch (pin.type)
        {
            case pin_type.boat:

                content_boat.SetActive(true);
            break;

            case pin_type.location:

                // Locked marinas show the locked icon with a full bar, ports show a full or empty
                // bar from their first boat point, and piers show the fraction of boat points that
                // are docked.
                if (pin.marina.locked)
                {
                    content_location_icon.sprite = ui_hud.instance.icon_boat_point_locked;
                    content_location_bar.fillAmount = 1f;
                }
                else if (pin.marina.port)
                {
                    content_location_icon.sprite = ui_hud.instance.icon_anchor;
                    // A port reads only boat_points[0], so it needs at least one boat point.
                    if (pin.marina.boat_points[0].boat_point_state == boat_point_state.docked)
                    {
                        content_location_bar.fillAmount = 1f;
                    }
                    else
                    {
                        content_location_bar.fillAmount = 0f;
                    }
                }
                else
                {
                    content_location_icon.sprite = ui_hud.instance.icon_pier;
                    count = pin.marina.boat_points.Length;

                    for (int i = 0; i < count; i++)
                    {
                        if (pin.marina.boat_points[i].boat_point_state == boat_point_state.docked)
                        {
                           count_current++;
                        }
                    }

                    // The casts make this float division: with 4 boat points and 2 docked the bar
                    // is 2/4 = 0.5, where integer division would give 0.
                    content_location_bar.fillAmount = (float)count_current / (float)count;
                }

                content_location.SetActive(true);
            break;

            case pin_type.trap:

                content_trap.SetActive(true);
                trap_icon.sprite = pin.gear_data.metadata_gear.icon;

                // The icon is white only when the player's current boat is this trap's pin.boat;
                // with another boat or with no current boat it is grey.
                if (GameManager.instance.current_boat != null)
                {
                    if (GameManager.instance.current_boat == pin.boat)
                    {
                        trap_icon.color = Color.white;
                    }
                    else
                    {
                        trap_icon.color = Color.grey;

                    }
                }
                else
                {
                    trap_icon.color = Color.grey;
                }

            break;

            case pin_type.waypoint:

                content_waypoint.SetActive(true);

                waypoint_icon.color = waypoint_bar.color = pin.waypoint.color;

            break;

            case pin_type.chest:
               
                content_chest.SetActive(true);
            break;

            case pin_type.fish:
            
                content_fish.SetActive(true);

            break;

            case pin_type.auto_soak:
            content_pin.SetActive(true);

            // Only pins with a child get a line; it is reset to unit scale and parented under the
            // HUD's line overlay so that update_position can draw it from this pop-up to the
            // child.
            if (pin.child != null)
            {

                if (content_pin_line == null)
                {
                    content_pin_line = ObjectManager.instance.line.GetPooledObject().GetComponent<UILineRenderer>();
                    content_pin_line.transform.localScale = Vector3.one;
                    content_pin_line.transform.SetParent(ui_hud.instance.overlay.lines.transform);
                }

            }

            // With no gear data, a pin tagged flag shows the flag sprite and any other pin hides
            // its icon; with gear data the gear's own icon is used.
            if (pin.gear_data == null)
            {
                if (pin.CompareTag("flag"))
                {
                    content_pin_icon.sprite = ui_hud.instance.icon_flag;
                }
                else
                {
                    content_pin_icon.gameObject.SetActive(false);
                }
            }
            else
            {
                content_pin_icon.sprite = pin.gear_data.metadata_gear.icon;
            }

            break;

            case pin_type.results:

            // Results pins reuse the fish panel; load_fish fills it from the pin's fish inventory
            // and plays the stay animation.
            content_fish.SetActive(true);
            content_fish_anim.Play("stay");

            load_fish();

            break;

            case pin_type.lighthouse:

            // Lighthouses borrow the location panel with a full bar; toggle_marina later passes
            // this icon sprite to the landmark dialog.
            content_location_icon.sprite = ui_hud.instance.icon_lighthouse;
            content_location.SetActive(true);
            content_location_bar.fillAmount = 1f;
            break;

            case pin_type.region:
                content_text.SetActive(true);
                content_text_value.text = pin.title;

                break;

            // Landmarks use the same icon but do not set the bar fill, so the bar keeps whatever
            // fill it already had.
            case pin_type.landmark:

                content_location_icon.sprite = ui_hud.instance.icon_lighthouse;
                content_location.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Shows this pop-up's panel again only when type matches the pin's own type, and only for trap
    /// and region pins; other types are ignored. With current_boat_only, a trap panel becomes
    /// visible only when pin.boat is the current boat.
    /// </summary>
    public void show(pin_type type, bool current_boat_only = false)
    {
        if (type == pin.type)
        {
            switch (pin.type)
            {
                case pin_type.trap:
                    
                    if (current_boat_only)
                    {
                        if (GameManager.instance.current_boat != null)
                        {
                            if (GameManager.instance.current_boat == pin.boat)
                            {
                                content_trap.SetActive(true);
                            }
                            else
                            {
                                content_trap.SetActive(false);
                            }
                        }
                        else
                        {
                            content_trap.SetActive(false);

                        }
                    }
                    else
                    {
                        content_trap.SetActive(true);
                    }
                break;

                case pin_type.region:

                    content_text.SetActive(true);

                break;
            }
        }
    }

    /// <summary>
    /// Counterpart of show: hides the trap or region panel when type matches the pin's type and
    /// leaves every other type untouched.
    /// </summary>
    public void hide(pin_type type)
    {
        if (type == pin.type)
        {
            switch (pin.type)
            {
                case pin_type.trap:

                    content_trap.SetActive(false);

                    break;

                case pin_type.region:

                    content_text.SetActive(false);

                    break;
            }

        }

    }

    /// <summary>
    /// Shows a single catch on the fish panel alone, with amount text such as +3 for a count of 3.
    /// A count of zero or less still prints the amount but hides the icon and clears the name, and
    /// data is then not read.
    /// </summary>
    public void load_fish(metadata data, int count)
    {
        content_trap.SetActive(false);
        content_boat.SetActive(false);
        content_location.SetActive(false);
        content_waypoint.SetActive(false);
        content_chest.SetActive(false);
        content_pin.SetActive(false);

        content_fish.SetActive(true);

        content_fish_icon.gameObject.SetActive(true);
        content_fish_amount.text = "+" + count.ToString();
        
        if (count > 0)
        {
            content_fish_icon.sprite = data.sprite;
            content_fish_name.text = data.name;
        }
        else
        {
            content_fish_icon.gameObject.SetActive(false);
            content_fish_name.text = string.Empty;
        }
    }

    /// <summary>
    /// Sums the pin's whole fish inventory into one line and marks the pin as results, which is
    /// also the type that load_metadata routes here. Quantities are added up, names are joined in
    /// inventory order, and the icon shown is the sprite of the last entry.
    /// </summary>
    public void load_fish()
    {
        this.pin.type = pin_type.results;
        List<fish_data> fish_datas = new List<fish_data>(pin.fish_inventory.Values);
        int count = fish_datas.Count;
        int sum = 0;
        string fish_name = string.Empty;
        Sprite sprite = null;

        for (int i = 0; i < count; i++)
        {
            sum += fish_datas[i].quantity;
            sprite = fish_datas[i].metadata.sprite;

            // The first name is stored on its own and each later name is appended after the " ,"
            // separator, so fish A and B give "A ,B".
            if (fish_name == string.Empty)
            {
                fish_name = fish_datas[i].metadata.name;
            }
            else
            {
                fish_name += " ," + fish_datas[i].metadata.name;
            }
        }

        content_trap.SetActive(false);
        content_boat.SetActive(false);
        content_location.SetActive(false);
        content_waypoint.SetActive(false);
        content_chest.SetActive(false);
        content_pin.SetActive(false);

        content_fish.SetActive(true);

        content_fish_icon.gameObject.SetActive(true);

        // An empty inventory or a total of zero hides the icon and shows +0.
        if (sum > 0)
        {
            content_fish_icon.sprite = sprite;
        }
        else
        {
            content_fish_icon.gameObject.SetActive(false);
        }

        content_fish_name.text = fish_name;
        content_fish_amount.text = "+" + sum.ToString();

        content_fish_anim.Play("stay");
    }

    /// <summary>
    /// Places the pop-up over the pin as seen by the map camera, then refreshes the trap bar and,
    /// for pins with a link line, the line's end point.
    /// </summary>
    public void update_position()
    {
      position = GameManager.instance.map.camera_map.WorldToScreenPoint(pin.transform.position);

        // When the point is behind the camera, z is negative and the projected x and y come out
        // mirrored about the screen centre. Mirroring them back keeps the marker on the correct
        // side of the screen.
        if (position.z < 0)
        {
            position.x = Screen.width - position.x;
            position.y = Screen.height - position.y;
        }
   
      // Depth is dropped so the pop-up sits at the projected screen point on the canvas plane.
      position.z = 0;
      transform.position = position;

        switch (pin.type)
        {
            case pin_type.trap:

                // The fill from calculate_fill picks the colour band: below 0.25 red, below 0.5
                // blue, below 1 green, and exactly 1 orange; a fill of 0.4, for example, falls in
                // the blue band.
                trap_bar.fillAmount = pin.calculate_fill();

                if (trap_bar.fillAmount < .25f)
                {
                    trap_bar.color = Color.red;
                }
                else if (trap_bar.fillAmount < .5f)
                {
                    trap_bar.color = Color.blue;

                }
                else if (trap_bar.fillAmount < 1f)
                {
                    trap_bar.color = Color.green;
                }
                else if (trap_bar.fillAmount == 1f)
                {
                    trap_bar.color = new Color(255f / 255f, 155f / 255f, 0f);
                }

            break;

        }
    
        // content_pin_line is created only for pins with a child, so pin.child is read here
        // without its own null check. The line starts at this pop-up, and its second point is
        // moved to the child's projected screen point.
        if (content_pin_line != null) 
        {
            content_pin_line.transform.position = transform.position;

                position = GameManager.instance.map.camera_map.WorldToScreenPoint(pin.child.transform.position);
            
                if (position.z < 0)
                {
                    position.x *= -1;
                    position.y *= -1; 
                }

            position.z = 0;


            // The child's screen point is converted into the line's local rectangle space with a
            // null camera and written straight into m_points[1].
            RectTransformUtility.ScreenPointToLocalPointInRectangle(content_pin_line.rectTransform, position, null, out content_pin_line.m_points[1]);

           
            // SetAllDirty makes the line rebuild its mesh with the moved end point.
            content_pin_line.SetAllDirty();
        } 
    }

    /// <summary>
    /// Colours this pin's outline red and, when the pin has a child, the link line too, then passes
    /// the colour down the chain of child pins. The line must already exist from load_metadata. The
    /// colour check stops the walk at a pop-up that is already red, so a loop of linked pins ends
    /// instead of recursing forever; for A to B to C, A.red reaches C after two nested calls.
    /// </summary>
    public void red()
    {
        content_pin_outline.color = Color.red;

        if (pin.child != null)
        {
            content_pin_line.color = Color.red;

            if (pin.child.pop_up != null)
            {
               
                if (pin.child.pop_up.content_pin_outline.color != Color.red)
                {
                    pin.child.pop_up.red();
                }
            }
        }
    }

    /// <summary>
    /// Mirror of red: resets outline and line to white along the child chain and stops at the first
    /// pop-up that is already white.
    /// </summary>
    public void white()
    {
        content_pin_outline.color = Color.white;

        if (pin.child != null)
        {

            content_pin_line.color = Color.white;

            if (pin.child.pop_up != null)
            {
                
                if (pin.child.pop_up.content_pin_outline.color != Color.white)
                {
                  pin.child.pop_up.white();
                }
            }
        }
    }

    /// <summary>
    /// Places the pop-up on the minimap. The minimap camera's projection is applied as a screen
    /// position while the pop-up sits under the regular overlay, and the resulting anchoredPosition
    /// is then carried over when it moves under the GPS rect.
    /// </summary>
    public void update_position_minimap()
    {
        // Re-parent to minimap
        transform.SetParent(ui_hud.instance.boat_controls.gps_rt.transform);

        position = GameManager.instance.rig_camera.minimap_cam.WorldToScreenPoint(pin.transform.position);  
        position.z = 0;

        // Re-parent to regular pop up overlay
        transform.SetParent(ui_hud.instance.overlay.pop_up.transform);

        // Recalculate position
        position = GameManager.instance.rig_camera.minimap_cam.WorldToScreenPoint(pin.transform.position);  
        position.z = 0;

        transform.position = position;

        // Re-parent to minimap and preserve local position
        Vector2 place = rt.anchoredPosition;
        transform.SetParent(ui_hud.instance.boat_controls.gps_rt.transform);
        rt.anchoredPosition = place;

        switch (pin.type)
        {
            case pin_type.trap:

                // Same colour bands as update_position.
                trap_bar.fillAmount = pin.calculate_fill();

                if (trap_bar.fillAmount < .25f)
                {
                    trap_bar.color = Color.red;
                }
                else if (trap_bar.fillAmount < .5f)
                {
                    trap_bar.color = Color.blue;

                }
                else if (trap_bar.fillAmount < 1f)
                {
                    trap_bar.color = Color.green;
                }
                else if (trap_bar.fillAmount == 1f)
                {
                    trap_bar.color = new Color(255f / 255f, 155f / 255f, 0f);
                }

            break;

        }
    }


    /// <summary>
    /// Hands control to this pin's boat. The old current boat is first put back under boat_group,
    /// the HUD state is set to boat before the new boat becomes current, driving is turned on, the
    /// menu steps back, and the boat's position is stored as last_location.
    /// </summary>
    public void toggle_boat()
    {

        if (GameManager.instance.current_boat != null)
        {
            GameManager.instance.current_boat.transform.SetParent(GameManager.instance.boat_group.transform);
        }

        ui_hud.instance.gameplay_menu_state = menu_state.boat;
        GameManager.instance.set_current_boat(pin.boat);

        pin.boat.driving = true;

        ui_hud.instance.back();

        pin.boat.last_location = pin.boat.transform.position;
    }



    /// <summary>
    /// Location pins open the marina info while the auto_soak menu is active and the port dialog
    /// otherwise. Lighthouse and landmark pins share the landmark dialog, which shows the icon
    /// chosen in load_metadata with the pin's title and description.
    /// </summary>
    public void toggle_marina()
    {
        switch (pin.type)
        {
            case pin_type.location:

                if (ui_hud.instance.menu_state == menu_state.auto_soak)
                {
                    pin.marina.show_info();
                }
                else
                {
                    ui_hud.instance.info_stripe.open_port_dialog(pin);
                }

                break;

            case pin_type.lighthouse:
            case pin_type.landmark:
                ui_hud.instance.info_stripe.open_landmark_dialog(content_location_icon.sprite,pin.title,pin.description);

                break;
        }
    }

    public void toggle_waypoint()
    {
        ui_hud.instance.map_menu.remove_waypoint(pin.waypoint);
    }

    /// <summary>
    /// Removes this auto-soak pin and reloads the tools panel, showing it again when the current
    /// boat carries gear; a current boat must exist when this runs.
    /// </summary>
    public void toggle_auto_soak()
    {
        ui_hud.instance.map_menu.remove_auto_soak(pin);
        ui_hud.instance.tools.load_metadata();

        if (GameManager.instance.current_boat.gear_inventory.Count > 0)
        {
            ui_hud.instance.tools.gameObject.SetActive(true);
        }
    }

}
