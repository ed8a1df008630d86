/*
 * Fills a paint swatch button from a material_selection. When clicked, it assigns that material to
 * the paint layer currently chosen in the dock's customize panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class button_material : MonoBehaviour
{
    public RectTransform rt;
    public material_selection material;
    public RawImage texture;
    public TextMeshProUGUI label;

    public void load_metadata(material_selection mat)
    {
        material = mat;
        // The preview is read from the decal material's _Albedo texture property.
        texture.texture = material.material_decal.GetTexture("_Albedo");
        label.text = material.name;
    }

    public void toggle_material()
    {
        AudioManager.instance.Random("fx_metal");
        // Only the group at paint_layer_index changes, and load() is called on that group after
        // its material_index is set.
        GameManager.instance.current_boat.material_groups[ui_hud.instance.dock.customize.paint_layer_index].material_index = material.index;
        GameManager.instance.current_boat.material_groups[ui_hud.instance.dock.customize.paint_layer_index].load();
    }
}
