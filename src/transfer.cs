/*
 * Builds the sale screen at the current marina. It lists the boat's catch as pooled fish tiles
 * grouped in the order crustaceans, fish, shellfish, and lets the player pick amounts per tile.
 * toggle_continue then sells the chosen amounts. load_auto_soak_results instead merges the catch
 * of every auto soak pin and sells all of it without input. Both sale paths feed contracts through
 * CareerManager.fill_contracts, log a receipt and add to the "money_made" stat. Either path goes
 * to the results menu if any pounds were sold, or back to the dock if none were.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class transfer : MonoBehaviour
{
    public Image icon;
    public RawImage flag_nation;
    public RawImage flag_state;
    public RectTransform content;
    public List<title_tile> title_tiles;
    public List<fish_tile> fish_tiles;

    public void load_metadata(){
        icon.sprite = GameManager.instance.current_marina.logo;
        // The state flag is optional: when get_flag returns null its image is hidden.
        flag_nation.texture = ui_hud.instance.get_flag(GameManager.instance.current_marina.flag_country_id).texture;
        material_flag flag = ui_hud.instance.get_flag(GameManager.instance.current_marina.flag_state_id);
        if(flag != null){
            flag_state.gameObject.SetActive(true);
            flag_state.texture = flag.texture;
        }else{
            flag_state.gameObject.SetActive(false);
        }
        

        // Tiles from the previous showing are deactivated and the lists emptied before new ones
        // are taken from the pool.
        int total = title_tiles.Count;
        for(int i = 0; i < total; i++){
            title_tiles[i].gameObject.SetActive(false);
        }
        title_tiles.Clear();
        total = fish_tiles.Count;
        for(int i = 0; i < total; i++){
            fish_tiles[i].gameObject.SetActive(false);
        }
        fish_tiles.Clear();

        // The first tile sits at y -45 and each following one 105 lower.
        float pos_y = -45f;
        Vector2 position = new Vector2();
        fish_tile tile = null;
        List<fish_data> fish_data = new List<fish_data>(GameManager.instance.current_boat.fish_inventory.Values);

        total = fish_data.Count;

        // Three passes over the same list, each filtering one type, produce the group order; catch
        // of any other type gets no tile.
        for(int i = 0;i < total;i++){
            if(fish_data[i].metadata.type == fish_type.crustaceans){
                tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
                tile.transform.SetParent(content.transform);
                tile.load_metadata(fish_data[i]);
                fish_tiles.Add(tile);

                position = tile.rt.anchoredPosition;
                position.x = 0;
                position.y = pos_y;
                pos_y -= 105;
                tile.rt.anchoredPosition = position;
                tile.rt.localScale = Vector3.one;
            }
        }

        for(int i = 0;i < total;i++){
            if(fish_data[i].metadata.type == fish_type.fish){
                tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
                tile.transform.SetParent(content.transform);

                position = tile.rt.anchoredPosition;
                position.x = 0;
                position.y = pos_y;
                pos_y -= 105;
                tile.rt.anchoredPosition = position;
                tile.rt.localScale = Vector3.one;
                tile.load_metadata(fish_data[i]);
                fish_tiles.Add(tile);
            }
        }

        for(int i = 0;i < total;i++){
            if(fish_data[i].metadata.type == fish_type.shellfish){
                tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
                tile.transform.SetParent(content.transform);
                tile.load_metadata(fish_data[i]);
                fish_tiles.Add(tile);

                position = tile.rt.anchoredPosition;
                position.x = 0;
                position.y = pos_y;
                pos_y -= 105;
                tile.rt.anchoredPosition = position;
                tile.rt.localScale = Vector3.one;
            }
        }
        // Content height is the larger of 450 and the distance laid out: five tiles end at pos_y
        // -570, giving height 570 and anchored y -285.
        position = content.sizeDelta;
        position.y = Mathf.Max(450,Mathf.Abs(pos_y));
        content.sizeDelta = position;
        position = content.anchoredPosition;
        position.y = Mathf.Max(450,Mathf.Abs(pos_y))/-2f;
        content.anchoredPosition = position;
    }

    /// <summary>
    /// Each tile applies its own maximum.
    /// </summary>
    public void toggle_set_max(){
        int total = fish_tiles.Count;
        for(int i = 0; i < total; i++){
            fish_tiles[i].toggle_set_max();
        }
    }

    /// <summary>
    /// Resets every tile's amount to zero.
    /// </summary>
    public void toggle_set_zero(){
        int total = fish_tiles.Count;
        for(int i = 0; i < total; i++){
            fish_tiles[i].set_zero();
        }
    }

    /// <summary>
    /// Each tile reports the pounds chosen and their price. The pounds are subtracted from the
    /// boat's fish_data, and a species that reaches exactly zero is removed from the inventory by
    /// its metadata id.
    /// </summary>
    public void toggle_continue(){      
        int grand_total = 0;
        float grand_total_price = 0;
        ui_hud.instance.results.load_receipt();
        string receipt = GameManager.instance.current_boat.boat_name+"- Sold ";
        int total = fish_tiles.Count;
        int qty = 0;
        for(int i = 0; i < total; i++){
            qty = fish_tiles[i].calculate_total();
            grand_total += qty;
            grand_total_price += fish_tiles[i].calculate_price_total();
            receipt += qty.ToString()+" lbs of "+fish_tiles[i].f_data.metadata.name+ ", ";
            CareerManager.instance.fill_contracts(fish_tiles[i].f_data.metadata, qty);
            fish_tiles[i].f_data.quantity -= qty;
            if(fish_tiles[i].f_data.quantity == 0){
                GameManager.instance.current_boat.fish_inventory.Remove(fish_tiles[i].f_data.metadata.id);
            }
        }
        // Substring trims the trailing ", " so the receipt reads like "Boat- Sold 10 lbs of X, 5
        // lbs of Y for $42 @ Marina". The boat's current_fish_value drops by the pounds sold.
        if(grand_total > 0){
            ui_hud.instance.results.grand_total = grand_total;
            ui_hud.instance.results.grand_total_price = grand_total_price;
            ui_hud.instance.switch_menu(menu_state.results);
            GameManager.instance.current_boat.current_fish_value -= grand_total;
            receipt = receipt.Substring(0,receipt.Length-2);
            receipt += " for $"+((int)grand_total_price).ToString()+" @ "+GameManager.instance.current_marina.title;
            CareerManager.instance.add_log(receipt);
            CareerManager.instance.add("money_made", grand_total_price);
        }else{
            ui_hud.instance.switch_menu(menu_state.dock);
        }
    }

    /// <summary>
    /// Merges every auto soak pin's catch by species name into new fish_data entries, so two pins
    /// with 8 and 12 lbs of one species make a single 20 lb tile.
    /// </summary>
    public void load_auto_soak_results(){
        int total = title_tiles.Count;
        for(int i = 0; i < total; i++){
            title_tiles[i].gameObject.SetActive(false);
        }
        title_tiles.Clear();
        total = fish_tiles.Count;
        for(int i = 0; i < total; i++){
            fish_tiles[i].gameObject.SetActive(false);
        }
        fish_tiles.Clear();

        Dictionary<string, fish_data> data = new Dictionary<string, fish_data>();
        List<pin> pins = ui_hud.instance.map_menu.auto_soak_pins;
        total = pins.Count;
        int length = 0;
        for(int i = 0; i < total; i++){
            List<fish_data> fish_data = new List<fish_data>(pins[i].fish_inventory.Values);
            length = fish_data.Count;
            for(int e = 0; e < length; e++){
                if(data.ContainsKey(fish_data[e].metadata.name)){
                    data[fish_data[e].metadata.name].quantity += fish_data[e].quantity;
                }else{
                    data.Add(fish_data[e].metadata.name, new fish_data(fish_data[e].metadata, fish_data[e].quantity));
                }
            }
        }


        fish_tile tile = null;
        List<fish_data> fish_data_list = new List<fish_data>(data.Values);

        total = fish_data_list.Count;

        for(int i = 0;i < total;i++){
            if(fish_data_list[i].metadata.type == fish_type.crustaceans){
                tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
                tile.transform.SetParent(content.transform);
                tile.load_metadata(fish_data_list[i]);
                // The slider is set to 1, and the sale below uses the full quantity.
                tile.slider.value = 1;
                fish_tiles.Add(tile);
            }
        }

        for(int i = 0;i < total;i++){
            if(fish_data_list[i].metadata.type == fish_type.fish){
                tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
                tile.transform.SetParent(content.transform);
                tile.load_metadata(fish_data_list[i]);
                tile.slider.value = 1;
                fish_tiles.Add(tile);
            }
        }

        for(int i = 0;i < total;i++){
            if(fish_data_list[i].metadata.type == fish_type.shellfish){
                tile = ObjectManager.instance.fish_tile_full.GetPooledObject().GetComponent<fish_tile>();
                tile.transform.SetParent(content.transform);
                tile.load_metadata(fish_data_list[i]);
                tile.slider.value = 1;
                fish_tiles.Add(tile);
            }
        }

        int grand_total = 0;
        float grand_total_price = 0;
        ui_hud.instance.results.load_receipt();
        string receipt = GameManager.instance.current_boat.boat_name+"- Sold ";
        total = fish_tiles.Count;
        int qty = 0;
        for(int i = 0; i < total; i++){
            // Everything is sold at the tile's price_value: 20 lbs at 3.5 adds 70 to the total.
            qty = fish_tiles[i].f_data.quantity;
            grand_total += qty;
            grand_total_price += fish_tiles[i].f_data.quantity * fish_tiles[i].price_value;
            receipt += qty.ToString()+" lbs of "+fish_tiles[i].f_data.metadata.name+ ", ";
            CareerManager.instance.fill_contracts(fish_tiles[i].f_data.metadata, qty);
            fish_tiles[i].f_data.quantity -= qty;
        }
        if(grand_total > 0){
            ui_hud.instance.results.grand_total = grand_total;
            ui_hud.instance.results.grand_total_price = grand_total_price;
            ui_hud.instance.switch_menu(menu_state.results);
            receipt = receipt.Substring(0,receipt.Length-2);
            // Unlike toggle_continue, this receipt ends with a period.
            receipt += " for $"+((int)grand_total_price).ToString()+" @ "+GameManager.instance.current_marina.title+".";
            CareerManager.instance.add_log(receipt);
            CareerManager.instance.add("money_made", grand_total_price);
        }else{
            ui_hud.instance.switch_menu(menu_state.dock);
        }
        data.Clear();
    }
}
