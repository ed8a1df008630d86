using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A marina's card: logo, flags, name, location, description and perk.
/// </summary>
public class marina_tile : MonoBehaviour
{
    public marina marina;

    public Image logo;
    public RawImage flag_nation;
    public RawImage flag_state;
    public TextMeshProUGUI title;
    public TextMeshProUGUI location;
    public TextMeshProUGUI description;
    public TextMeshProUGUI description_perk;

    /// <summary>
    /// Shows the marina set in marina; a flag id with no flag hides that flag.
    /// </summary>
    public void load_metadata()
    {
        logo.sprite = marina.logo;
        title.text = marina.title;
        location.text = marina.location;
        description.text = marina.description;
        description_perk.text = marina.description_perk;

        material_flag flag = ui_hud.instance.get_flag(marina.flag_country_id);
        flag_nation.gameObject.SetActive(flag != null);
        if (flag != null)
        {
            flag_nation.texture = flag.texture;
        }

        flag = ui_hud.instance.get_flag(marina.flag_state_id);
        flag_state.gameObject.SetActive(flag != null);
        if (flag != null)
        {
            flag_state.texture = flag.texture;
        }
    }
}
