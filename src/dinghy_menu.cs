/*
 * Drives the dinghy panel, which lists the fish held on stored_boat and moves chosen amounts onto
 * the current boat; it also refuels and drops the dinghy. load_metadata uses ui_hud's menu_state
 * to pick the sub-panel, discards the old rows, and lays out pooled fish_tile rows grouped as
 * crustaceans, then fish, then shellfish. The fish_tiles list is shared state: the set-all and
 * transfer handlers act on whatever load_metadata last built, so load_metadata must run before
 * them. After a transfer the rows are rebuilt and the panel returns to its main view or leaves the
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class dinghy_menu : MonoBehaviour
{
    public GameObject transfer;
    public GameObject main_menu;
    public RectTransform content;
    public List<title_tile> title_tiles;
    public List<fish_tile> fish_tiles;

    public void load_metadata()
    {
        if (ui_hud.instance.menu_state == menu_state.dinghy_menu)
        {
            main_menu.SetActive(true);
            transfer.SetActive(false);
        }
        else
        {
            main_menu.SetActive(false);
            transfer.SetActive(true);
        }

        // Previous rows are deactivated and dropped from the list rather than destroyed, so a
        // reload never stacks new rows on old ones.
        int count = title_tiles.Count;

        for(int i = 0; i < count; i++)
        {
            title_tiles[i].gameObject.SetActive(false);
        }
        title_tiles.Clear();

        count = fish_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            fish_tiles[i].gameObject.SetActive(false);
        }
        fish_tiles.Clear();

        // The first row sits 45 units down and each row steps down 105 more. For example, three
        // rows sit at -45, -150 and -255, leaving current_height at -360.
        float current_height = -45f;
        Vector2 position = new Vector2();
        fish_tile new_tile = null;

        // Copies the inventory values into a list so the three passes below can index it. Order
        // within a group follows the order of Values.
        List<fish_data> list = new List<fish_data>(GameManager.instance.current_boat.stored_boat.fish_inventory.Values);
        count = list.Count;
        for
        (
            int crustacean_index = 0;
            crustacean_index < count;
            crustacean_index++
        )
        {
            // Each pass skips every entry not of its type, so entries of any other fish_type get
            // no row.
            fish_type type = list[crustacean_index].metadata.type;
            if (type != fish_type.crustaceans)
                continue;

            new_tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
            new_tile.transform.SetParent(content.transform);
            new_tile.load_metadata(list[crustacean_index]);
            fish_tiles.Add(new_tile);

            position = new_tile.rt.anchoredPosition;
            position.x = 0f;
            position.y = current_height;
            current_height -= 105f;
            new_tile.rt.anchoredPosition = position;
            new_tile.rt.localScale = Vector3.one;
        }

        for
        (
            int fish_index = 0;
            fish_index < count;
            fish_index++
        )
        {
            fish_type type = list[fish_index].metadata.type;
            if (type != fish_type.fish)
                continue;

            new_tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
            new_tile.transform.SetParent(content.transform);

            position = new_tile.rt.anchoredPosition;
            position.x = 0f;
            position.y = current_height;
            current_height -= 105f;
            new_tile.rt.anchoredPosition = position;
            new_tile.rt.localScale = Vector3.one;

            new_tile.load_metadata(list[fish_index]);
            fish_tiles.Add(new_tile);
        }

        for
        (
            int shellfish_index = 0;
            shellfish_index < count;
            shellfish_index++
        )
        {
            fish_type type = list[shellfish_index].metadata.type;
            if (type != fish_type.shellfish)
                continue;

            new_tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
            new_tile.transform.SetParent(content.transform);
            new_tile.load_metadata(list[shellfish_index]);
            fish_tiles.Add(new_tile);
            position = new_tile.rt.anchoredPosition;
            position.x = 0f;
            position.y = current_height;
            current_height -= 105f;
            new_tile.rt.anchoredPosition = position;
            new_tile.rt.localScale = Vector3.one;
        }

        // Content height is the span of the stacked rows, with a floor of 450. Three rows (-360)
        // give 450; five rows (-570) give 570.
        position = content.sizeDelta;
        position.y = Mathf.Max(450f, Mathf.Abs(current_height));
        content.sizeDelta = position;

        position = content.anchoredPosition;
        // Anchored y is minus half of that same height, for example -285 for a height of 570.
        position.y = Mathf.Max(450f, Mathf.Abs(current_height)) / -2f;
        content.anchoredPosition = position;
    }

    /// <summary>
    /// Switches to the transfer panel without rebuilding the rows.
    /// </summary>
    public void toggle_transfer()
    {
        main_menu.SetActive(false);
        transfer.SetActive(true);
    }

    /// <summary>
    /// In the dinghy menu this returns to the main panel. In any other menu state it clears
    /// stored_boat and closes the menu via ui_hud.back().
    /// </summary>
    public void toggle_transfer_back()
    {
        if (ui_hud.instance.menu_state == menu_state.dinghy_menu)
        {
            main_menu.SetActive(true);
            transfer.SetActive(false);
            return;
        }
        GameManager.instance.current_boat.stored_boat = null;
        ui_hud.instance.back();
    }

    /// <summary>
    /// Applies set_zero to every row currently listed.
    /// </summary>
    public void toggle_set_all_zero()
    {
        int count = fish_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            fish_tiles[i].set_zero();
        }
    }

    /// <summary>
    /// Applies toggle_set_max to every row currently listed.
    /// </summary>
    public void toggle_set_all_max()
    {
        int count = fish_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            fish_tiles[i].toggle_set_max();
        }
    }

    /// <summary>
    /// First sums every row's selected amount and stops if the total would not fit, so a failed
    /// check moves nothing.
    /// </summary>
    public void toggle_transfer_continue()
    {
        int count = fish_tiles.Count;
        int num = 0;
        for (int j = 0; j < count; j++)
        {
            num += fish_tiles[j].calculate_total();
        }
        // Example: a fish value of 80 and a capacity of 100 reject a selection of 25 (105 > 100)
        // but accept exactly 20.
        if (GameManager.instance.current_boat.current_fish_value + num > GameManager.instance.current_boat.fish_capacity)
        {
            ui_hud.instance.info_stripe.send_message("Not enough storage on this boat. Reduce the amount of fish you would like to transfer.", null);
            return;
        }
        // For each non-zero amount, the amount is subtracted from the stored entry, and the entry
        // is removed from stored_boat's inventory once its quantity reaches zero.
        for (int i = 0; i < count; i++)
        {
            num = fish_tiles[i].calculate_total();
            if (num != 0)
            {
                fish_tiles[i].f_data.quantity -= num;
                if (fish_tiles[i].f_data.quantity == 0)
                {
                    GameManager.instance.current_boat.stored_boat.fish_inventory.Remove(fish_tiles[i].f_data.metadata.id);
                }
                // The two add_fish calls differ only in the third argument, which is true when the
                // panel was opened as the dinghy menu.
                if (ui_hud.instance.menu_state == menu_state.dinghy_menu)
                    GameManager.instance.current_boat.add_fish(fish_tiles[i].f_data.metadata, num, true);
                else
                    GameManager.instance.current_boat.add_fish(fish_tiles[i].f_data.metadata, num, false);
            }
        }
        // The tiles are rebuilt from the reduced inventory before toggle_transfer_back runs.
        // Outside the dinghy menu that call nulls stored_boat, which load_metadata reads.
        GameManager.instance.current_boat.stored_boat.flush_inventory();
        load_metadata();
        toggle_transfer_back();
    }

    public void toggle_refuel()
    {
        // The cost is the dinghy's missing fuel scaled by the ratio of the two boats' cost_per_km.
        // For example, 0.5/2 = 0.25, and 0.25 times 40 missing gives 10, taken from the current
        // boat's fuel.
        float cost = (
            GameManager.instance.current_boat.stored_boat.cost_per_km /
            GameManager.instance.current_boat.cost_per_km) *
            (GameManager.instance.current_boat.stored_boat.fuel_capacity -
            GameManager.instance.current_boat.stored_boat.current_fuel_capacity);
            
        // The check is strictly greater than zero, so a cost equal to the current boat's remaining
        // fuel is refused.
        if(GameManager.instance.current_boat.current_fuel_capacity - cost > 0f)
        {
            GameManager.instance.current_boat.current_fuel_capacity -= cost;
            AudioManager.instance.Play("fx_refuel", 1f);
            GameManager.instance.current_boat.stored_boat.refuel();
            return;
        }
        ui_hud.instance.info_stripe.send_message("There is not enough fuel on this boat to refuel your dinghy.", null);
    }

    /// <summary>
    /// Hands the drop to the current boat's davit_rig.
    /// </summary>
    public void toggle_drop_boat()
    {
        GameManager.instance.current_boat.davit_rig.drop_boat();
    }
}
