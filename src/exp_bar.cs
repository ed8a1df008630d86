/*
 * Displays one experience bar and its labels from the level and experience values held by
 * GameManager and exp_manager. exp_manager drives it: flush redraws from the stored values and
 * hides the level-up effects, explode shows them, and the update methods repaint single parts
 * during an animated gain. Every label and effect except the bar is null-checked, so a bar can
 * leave them out.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class exp_bar : MonoBehaviour
{
    public TextMeshProUGUI level_current;

    public TextMeshProUGUI title;

    public TextMeshProUGUI level_upper;

    public TextMeshProUGUI level_lower;

    public TextMeshProUGUI exp_total;

    public TextMeshProUGUI ratio;

    public Image bar;

    public GameObject bar_explode;

    public GameObject level_up;

    public void flush()
    {
        update_labels();

        // Fill is current experience over the current level's cap, so 40 of 100 gives 0.4.
        bar.fillAmount = (float)GameManager.instance.exp / (float)exp_manager.instance.get_exp_cap();
        if (bar_explode != null)
        {
            bar_explode.SetActive(false);
        }
        if (level_up != null)
        {
            level_up.SetActive(false);
        }
    }

    public void explode()
    {
        if (bar_explode != null)
        {
            bar_explode.SetActive(true);
        }
        if (level_up != null)
        {
            level_up.SetActive(true);
        }
        
    }

    public void update_bar(float ratio)
    {
        bar.fillAmount = ratio;
    }

    public void update_exp_total(int exp)
    {
        if(exp_total != null)
        {
            exp_total.text = "+" + exp.ToString() + " xp";
        }
    }

    public void update_exp_ratio(int exp)
    {
        if(ratio != null)
        {
            ratio.text = exp.ToString() + "/" + exp_manager.instance.get_exp_cap();
        }
    }

    public void update_labels()
    {
        //Text
        if (level_current != null)
        {
            // Pads to two digits, so level 7 reads 07.
            level_current.text = string.Format("{0:00}", GameManager.instance.level);
        }
        if (title != null)
        {
            // Reads the tier index as last set by exp_manager.update_tier_index.
            title.text = exp_manager.instance.tier_table[exp_manager.instance.current_tier_index].title;
        }
        if (level_lower != null)
        {
            level_lower.text = GameManager.instance.level.ToString();
        }
        if (level_upper != null)
        {
            level_upper.text = (GameManager.instance.level + 1).ToString();
        }
        
    }

}
