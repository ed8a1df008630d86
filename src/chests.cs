/*
 * Holds the basic and pro chest timer texts and claim buttons; its load and per-frame methods do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class chests : MonoBehaviour
{
    public TextMeshProUGUI timer_basic;
    public GameObject claim_basic;

    public TextMeshProUGUI timer_pro;
    public GameObject claim_pro;

    public void load_metadata() {}
    // Update is called once per frame
    public void Update() {}
}
