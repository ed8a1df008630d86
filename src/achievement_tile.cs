/*
 * Fills an achievement tile in two steps. load_metadata stores the metadata and writes the parts
 * that never change (stars, title, short description, rewards), then calls refresh. refresh reads
 * the metric value and the unlock flag from CareerManager and redraws the progress text, the bar
 * and the completed marker. refresh may be called again on its own, but only after load_metadata
 * has set data, since it reads data's ids.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One achievement on the career page: its goal, the progress of its metric and its rewards.
/// </summary>
public class achievement_tile : MonoBehaviour
{
    public RectTransform rt;
    public metadata_achievement data;

    public Image stars;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI progress;
    public Image bar;
    public GameObject completed;

    public TextMeshProUGUI reward_cash;
    public TextMeshProUGUI reward_gold;
    public TextMeshProUGUI reward_exp;

    public void load_metadata(metadata_achievement d)
    {
        data = d;
        stars.sprite = ui_hud.instance.get_star(d.star_rating);
        title.text = d.title;
        description.text = d.description_short;
        reward_cash.text = d.reward_cash.ToString();
        reward_gold.text = d.reward_gold.ToString();
        reward_exp.text = d.reward_exp.ToString();

        refresh();
    }

    /// <summary>
    /// An unlocked achievement shows full; a metric that does not exist counts as 0.
    /// </summary>
    public void refresh()
    {
        float value = 0f;
        metric m = null;
        if (CareerManager.instance.metric_dictionary.TryGetValue(data.metric_id, out m))
        {
            value = m.value;
        }

        bool unlocked = false;
        CareerManager.instance.achievement_dictionary.TryGetValue(data.achievement_id, out unlocked);
        if (unlocked)
        {
            value = Mathf.Max(value, data.metric_goal_value);
        }

        // Capping after the unlock raise keeps the text and bar at the goal: with goal 100, a
        // metric of 250 shows 100/100, and so does an unlocked achievement whose metric is 30.
        value = Mathf.Min(value, data.metric_goal_value);
        progress.text = string.Format("{0:n0}", value) + "/" + string.Format("{0:n0}", data.metric_goal_value);
        // A goal of 0 shows a full bar instead of dividing by zero.
        bar.fillAmount = data.metric_goal_value > 0 ? value / data.metric_goal_value : 1f;
        completed.SetActive(unlocked);
    }
}
