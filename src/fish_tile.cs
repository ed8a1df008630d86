using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One species' row on the sale and dinghy screens. The slider picks the share of the stock, from 0
/// to 1, and the row prices it at the current marina.
/// </summary>
public class fish_tile : MonoBehaviour
{
    public RectTransform rt;
    public fish_data f_data;
    public float price_value;

    public Image icon;
    public TextMeshProUGUI title;
    public TextMeshProUGUI price;
    public TextMeshProUGUI quantity;
    public TextMeshProUGUI total;
    public Slider slider;

    /// <summary>
    /// A reused tile starts again at zero. A species the marina does not buy prices at 0.
    /// </summary>
    public void load_metadata(fish_data data)
    {
        load_metadata(data, GameManager.instance.current_marina);
    }

    /// <summary>
    /// Market price list: the species priced at the given marina.
    /// </summary>
    public void load_metadata(fish_data data, marina location)
    {
        f_data = data;
        icon.sprite = data.metadata.sprite;
        title.text = data.metadata.name;

        price_value = 0f;
        if (location != null)
        {
            price_value = location.get_market_price(data.metadata.id);
        }
        price.text = "$" + string.Format("{0:0.00}", price_value) + "/lb";

        // A pooled copy may still carry the listener of the tile it was cloned from.
        slider.onValueChanged.RemoveAllListeners();
        slider.value = 0f;
        slider.onValueChanged.AddListener(update_labels);
        update_labels(slider.value);
    }

    public void update_labels(float value)
    {
        quantity.text = calculate_total().ToString() + "/" + f_data.quantity.ToString() + " lbs";
        total.text = "$" + string.Format("{0:0.00}", calculate_price_total());
    }

    public void toggle_set_max()
    {
        slider.value = 1f;
        update_labels(slider.value);
    }

    public void set_zero()
    {
        slider.value = 0f;
        update_labels(slider.value);
    }

    /// <summary>
    /// The chosen pounds, rounded to the nearest whole pound and never more than the stock.
    /// </summary>
    public int calculate_total()
    {
        int amount = Mathf.RoundToInt(slider.value * f_data.quantity);
        return Mathf.Clamp(amount, 0, f_data.quantity);
    }

    public float calculate_price_total()
    {
        return calculate_total() * price_value;
    }

    /// <summary>
    /// A receipt line for the chosen amount, taken from the pool; results places it.
    /// </summary>
    public receipt_entry print_receipt()
    {
        receipt_entry entry = ObjectManager.instance.receipt_entry.GetPooledObject().GetComponent<receipt_entry>();
        entry.label.text = f_data.metadata.name;
        entry.lbs.text = calculate_total().ToString() + " lbs";
        entry.cash.text = "$" + string.Format("{0:0.00}", calculate_price_total());
        return entry;
    }
}
