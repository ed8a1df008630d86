/*
 * Holds a storage row's title, ratio text and bar; load_metadata is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class tile_storage : MonoBehaviour
{
    public RectTransform rt;
    public TextMeshProUGUI title;
    public TextMeshProUGUI ratio;
    public Image bar;

    public void load_metadata()
    {

    }
}
