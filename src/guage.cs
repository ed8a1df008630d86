/*
 * Animates a fill bar toward a target ratio. set_target shows bar_secondary as a red loss or green
 * gain preview and starts the lerp. Update then eases current_ratio toward the target and snaps
 * once within 0.01. snap_target jumps straight to a value with no preview.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class guage : MonoBehaviour
{
  // members
  public TextMeshProUGUI title;
  public Image bar;
  public Image bar_secondary;
  public GameObject flash_red;
  public TextMeshProUGUI guage_ratio;
  public float target_ratio;
  public float current_ratio;
  public bool guage_lerp;
  public float delta;

  // Start is called before the first frame update
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
    if(guage_lerp)
    {
      // Each frame closes about 6.18 × deltaTime of the remaining gap. At a deltaTime of 0.016
      // that is roughly 10% per frame.
      current_ratio = Mathf.Lerp(current_ratio, target_ratio, GameManager.deltaTime * 6.18f);

      delta = Mathf.Abs(target_ratio - current_ratio);

      // Within 0.01 the bar snaps exactly to the target and the preview hides, so the lerp never
      // crawls forever.
      if(delta <= 0.01f)
      {
        current_ratio = target_ratio;
        bar.fillAmount = target_ratio;
        bar_secondary.gameObject.SetActive(false);
        guage_lerp = false;
      }
      else if(target_ratio < current_ratio)
      {
        // When falling, the main bar already sits at the target and the red preview shrinks down
        // to it.
        bar_secondary.fillAmount = current_ratio;
      }
      else if(target_ratio > current_ratio)
      {
        // When rising, the green preview already sits at the target and the main bar grows up to
        // it.
        bar.fillAmount = current_ratio;
      }
    }
  } // Update

  //////////////////////////////////////////////////
  // set_target
  //////////////////////////////////////////////////
  public void set_target(float value)
  {
    target_ratio = value;

    // Setting the value it already shows leaves the bar untouched and does not start the lerp.
    if(current_ratio != target_ratio)
    {
      bar_secondary.gameObject.SetActive(true);
      if(target_ratio < current_ratio)
      {
        bar_secondary.color = Color.red;
        bar_secondary.fillAmount = current_ratio;
        bar.fillAmount = target_ratio;
        guage_lerp = true;
      }
      else if(target_ratio > current_ratio)
      {
        bar_secondary.color = Color.green;
        bar_secondary.fillAmount = target_ratio;
        bar.fillAmount = current_ratio;
        guage_lerp = true;
      }
    }

  } // set_target

  //////////////////////////////////////////////////
  // snap_target
  //////////////////////////////////////////////////
  public void snap_target(float value)
  {
    current_ratio = value;
    bar.fillAmount = current_ratio;
    bar_secondary.gameObject.SetActive(false);
    guage_lerp = false;
  }

  //////////////////////////////////////////////////
  // flash
  //////////////////////////////////////////////////
  public void flash()
  {
    flash_red.gameObject.SetActive(true);
  }

} // guage
