using UnityEngine;
using TMPro;

/// <summary>
/// Main menu home page; shows the tip of the day, which GameManager moves on at each daily reset.
/// </summary>
public class home : MonoBehaviour
{
    [TextArea]
    public string[] tips;
    public TextMeshProUGUI tip;

    public void load_metadata()
    {
        // A saved index past the end of the list wraps around; no tips shows an empty line.
        if (tips.Length == 0)
        {
            tip.text = string.Empty;
            return;
        }
        tip.text = tips[GameManager.instance.tip_index % tips.Length];
    }

    // Both pages return here on back.
    public void toggle_market_prices()
    {
        ui_hud.instance.switch_menu(menu_state.main_menu_market_prices);
    }

    public void toggle_help()
    {
        ui_hud.instance.switch_menu(menu_state.help_menu);
    }
}
