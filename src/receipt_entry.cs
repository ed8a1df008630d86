/*
 * References to one receipt row's transform and its label, cash and lbs texts.
 */
using UnityEngine;
using TMPro;


public class receipt_entry : MonoBehaviour
{
    public RectTransform rt;
    public TextMeshProUGUI label;
    public TextMeshProUGUI cash;
    public TextMeshProUGUI lbs;
}
