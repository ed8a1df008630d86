using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Main menu career page: the achievements with the progress of their metrics, the weekly chest
/// count and the three contract slots.
/// </summary>
public class career : MonoBehaviour
{
    public RectTransform content;
    public List<achievement_tile> achievement_tiles;

    public TextMeshProUGUI weekly_reward;

    [Header("Contracts")]
    public GameObject contract_A;
    public TextMeshProUGUI contract_A_text;
    public GameObject contract_B;
    public TextMeshProUGUI contract_B_text;
    public GameObject contract_C;
    public TextMeshProUGUI contract_C_text;
    public GameObject contracts_empty;

    /// <summary>
    /// Lays out one pooled tile per achievement, in CareerManager's order.
    /// </summary>
    public void load_achievements()
    {
        if (achievement_tiles == null)
        {
            achievement_tiles = new List<achievement_tile>();
        }

        int count = achievement_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            achievement_tiles[i].gameObject.SetActive(false);
        }
        achievement_tiles.Clear();

        float y = 0f;
        Vector2 pos = new Vector2();
        achievement_tile tile = null;

        count = CareerManager.instance.achievement_list.Count;
        for (int i = 0; i < count; i++)
        {
            tile = ObjectManager.instance.achievement_tile.GetPooledObject().GetComponent<achievement_tile>();
            tile.transform.SetParent(content.transform);
            tile.load_metadata(CareerManager.instance.achievement_list[i]);
            achievement_tiles.Add(tile);

            // Tiles stack down from the top, each one its own height below the last.
            pos = tile.rt.anchoredPosition;
            pos.x = 0f;
            pos.y = y - tile.rt.sizeDelta.y / 2f;
            y -= tile.rt.sizeDelta.y;
            tile.rt.anchoredPosition = pos;
            tile.rt.localScale = Vector3.one;
        }

        pos = content.sizeDelta;
        pos.y = Mathf.Abs(y);
        content.sizeDelta = pos;
    }

    /// <summary>
    /// Refreshes the progress on every tile, the weekly chest count and the contract slots.
    /// </summary>
    public void load_metadata()
    {
        int count = achievement_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            achievement_tiles[i].refresh();
        }

        weekly_reward.text = CareerManager.instance.weekly_reward_count.ToString() + "/9";

        load_contract(contract_A, contract_A_text, CareerManager.instance.contract_A);
        load_contract(contract_B, contract_B_text, CareerManager.instance.contract_B);
        load_contract(contract_C, contract_C_text, CareerManager.instance.contract_C);

        contracts_empty.SetActive(CareerManager.instance.contract_A == null
            && CareerManager.instance.contract_B == null
            && CareerManager.instance.contract_C == null);
    }

    /// <summary>
    /// An empty slot is hidden. A filled one shows its marina and how much of it is delivered.
    /// </summary>
    void load_contract(GameObject slot, TextMeshProUGUI text, contract data)
    {
        if (data == null)
        {
            slot.SetActive(false);
            return;
        }
        slot.SetActive(true);

        int current = 0, total = 0;
        if (data.order_dictionary != null)
        {
            foreach (order o in data.order_dictionary.Values)
            {
                current += o.current_quantity;
                total += o.total_quantity;
            }
        }
        text.text = data.marina.title + " " + current.ToString() + "/" + total.ToString() + " lbs";
    }

    // A slot's button opens its contract, where it can be cancelled.
    public void toggle_contract_A()
    {
        if (CareerManager.instance.contract_A == null)
        {
            return;
        }
        ui_hud.instance.info_stripe.open_contract_dialog_full(CareerManager.instance.contract_A);
    }

    public void toggle_contract_B()
    {
        if (CareerManager.instance.contract_B == null)
        {
            return;
        }
        ui_hud.instance.info_stripe.open_contract_dialog_full(CareerManager.instance.contract_B);
    }

    public void toggle_contract_C()
    {
        if (CareerManager.instance.contract_C == null)
        {
            return;
        }
        ui_hud.instance.info_stripe.open_contract_dialog_full(CareerManager.instance.contract_C);
    }

    // The aquarium returns here on back.
    public void toggle_aquarium()
    {
        ui_hud.instance.switch_menu(menu_state.aquarium);
    }
}
