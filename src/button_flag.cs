/*
 * Fills a flag button from a material_flag and, when clicked, applies that flag to the current
 * boat. load_metadata must run first, because toggle_flag reads the stored flag_material.
 */
using UnityEngine;
using UnityEngine.UI;

public class button_flag : MonoBehaviour
{
    public RectTransform rt;
    public RawImage texture;
    public Image icon_gold;
    public material_flag flag_material;

    public void load_metadata(material_flag flag)
    {
        flag_material = flag;
        texture.texture = flag_material.texture;
        // The gold icon shows only for flags that are not unlocked; unlocked flags hide it and
        // return early.
        if (flag_material.unlocked)
        {
            icon_gold.gameObject.SetActive(false);
            return;
        }
        icon_gold.gameObject.SetActive(true);
    }

    public void toggle_flag()
    {
        AudioManager.instance.Play("fx_flag", 1f);
        GameManager.instance.current_boat.material_flag = this.flag_material;
        GameManager.instance.flag.load(this.flag_material);
    }
}
