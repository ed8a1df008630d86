using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One order of a contract: the species, how much is delivered and a fill bar.
/// </summary>
public class order_tile : MonoBehaviour
{
    public RectTransform rt;
    public Image icon;
    public TextMeshProUGUI title;
    public TextMeshProUGUI quantity;
    public Image bar;

    public void load_metadata(order data)
    {
        icon.sprite = data.metadata.sprite;
        title.text = data.metadata.name;
        quantity.text = data.current_quantity.ToString() + "/" + data.total_quantity.ToString() + " lbs";
        bar.fillAmount = Mathf.Clamp01(data.get_ratio());
    }
}
