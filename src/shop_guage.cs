/*
 * Animates a shop stat gauge: load sets the number label and a target fill ratio, and Update eases
 * the image fill toward it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class shop_guage : MonoBehaviour
{

	public TextMeshProUGUI rank;
	public Image fill;
	public float target_fill;

    public void load(int value, float ratio)
    {
        rank.text = value.ToString();
        target_fill = ratio;
    }

	private void Update()
	{
		if (target_fill != fill.fillAmount)
        {
            fill.fillAmount = Mathf.Lerp(fill.fillAmount, target_fill, 2.4f * GameManager.deltaTime);
            // Lerp alone only approaches the target, so the fill snaps to it once within 0.005.
            if (Mathf.Abs(fill.fillAmount - target_fill) < 0.005f)
            {
                fill.fillAmount = target_fill;
            }
        }
	}
}
