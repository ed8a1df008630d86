using UnityEngine;
using TMPro;

/// <summary>
/// A heading row in a pooled list.
/// </summary>
public class title_tile : MonoBehaviour
{
    public RectTransform rt;
    public TextMeshProUGUI title;

    public void load_metadata(string str)
    {
        title.text = str;
    }
}
