using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One species' show/hide row on the map charts; the toggle shows or hides that species' zones.
/// </summary>
public class tile_visibility : MonoBehaviour
{
    public RectTransform rt;
    public Toggle toggle;
    public Image icon;
    public TextMeshProUGUI title;
    public metadata metadata;

    public void load_metadata(metadata data)
    {
        metadata = data;
        icon.sprite = data.sprite;
        title.text = data.name;

        // A pooled copy may still carry the listener of the tile it was cloned from.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(toggle_visibility);
    }

    public void toggle_visibility(bool value)
    {
        if (value)
        {
            ZoneManager.instance.show_visibility(metadata.id);
        }
        else
        {
            ZoneManager.instance.hide_visibility(metadata.id);
        }
    }
}
