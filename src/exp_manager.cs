/*
 * Runs levelling: it holds the level, tier and upgrade tables, exposes itself through a static
 * instance set in Awake, and animates experience gains across every registered exp_bar. add_exp
 * starts a coroutine that adds the gain in small steps, one per fixed update, and repaints the
 * bars and the tone pitch as it goes. It calls level_up each time the running total reaches the
 * cap, and it writes the final total to GameManager only when the animation ends. level_up raises
 * the level, grants a basic chest and refreshes the tier and labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class exp_manager : MonoBehaviour
{
    public static exp_manager instance;

    [Header("Tables")]
    public List<int> level_table;

    public List<float> upgrade_table;

    public List<tier> tier_table;

    [Header("References")]
    public exp_bar[] exp_bars;

    public TextMeshProUGUI current_level;

    public TextMeshProUGUI current_title;

    public AudioSource fx_mechanical;

    public AudioSource fx_tone;

    [Header("Variables")]
    public int current_tier_index;

    public bool leveled_up;

    public void Awake()
    {
        instance = this;
    }

    public void flush_exp()
    {
        update_tier_index();
        int count = exp_bars.Length;
        for (int i = 0; i < count; i++)
        {
            exp_bars[i].flush();
        }
    }

    public void add_exp(int value)
    {
        leveled_up = false;
        int exp = value;
        if (GameManager.instance.membership_active)
        {
            // Members get three times the gain, and the bars show the tripled amount.
            exp = value * 3;
        }
        StartCoroutine(update_exp_bars(exp));
    }

    public IEnumerator update_exp_bars(int exp)
    {
        int exp_cap = get_exp_cap();
        int count = exp_bars.Length;

        float current_exp = GameManager.instance.exp;
        float exp_delta = 0;
        float remaining_exp = exp;
        // The gain is split into 97 equal steps: a gain of 97 moves one point per step, and a gain
        // of 0 skips the loop entirely.
        float exp_rate = (float)exp / 97;

        for (int i = 0; i < count; i++)
        {
            exp_bars[i].flush();
            exp_bars[i].update_exp_total(exp);
        }

        yield return new WaitForSeconds(.5f);
        fx_mechanical.Play();
        fx_tone.Play();

        while (remaining_exp > exp_rate / 2)
        { 
            exp_delta += exp_rate;
            remaining_exp -= exp_rate;
            current_exp += exp_rate;
            float ratio = current_exp / exp_cap;
            // Tone pitch follows the bar, from 0.25 when empty to 1 when full.
            fx_tone.pitch = .25f + (.75f * ratio);
            for (int i = 0; i < count; i++)
            {
                exp_bars[i].bar.fillAmount = ratio;
                exp_bars[i].update_exp_ratio(Mathf.RoundToInt(current_exp));
                exp_bars[i].update_exp_total(Mathf.RoundToInt(exp_delta));
            }


            // Stops at the last step before the level check, so a gain ending exactly on the cap
            // leaves the bar full without levelling; one ending past it levels. Float drift can
            // leave a sliver of the last step, so under half a step counts as none.
            if (remaining_exp < exp_rate / 2 && Mathf.RoundToInt(current_exp) <= exp_cap)
            {
                break;
            }

            if (current_exp >= exp_cap)
            {
                // Carries the overflow into the next level, then re-reads the cap for the new
                // level. Example: with a cap of 100, 90 held and a gain of 97, the total reaches
                // 100 after ten steps, levels up, restarts from 0 and ends at 87.
                current_exp -= get_exp_cap();
                level_up();
                exp_cap = get_exp_cap();
            }

            yield return new WaitForFixedUpdate();
        }

        // Rounds to the nearest point so float drift from the repeated steps neither loses nor
        // adds one.
        GameManager.instance.exp = Mathf.RoundToInt(current_exp);

        fx_mechanical.Stop();
        fx_tone.Stop();

        if (leveled_up) //show info stripe to let user know they've got a chest
        {
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_chest, "You've earned a chest! Claim your reward at the \"+\" menu.", null, false);
        }
    }

    public void level_up()
    {
        leveled_up = true;

        AudioManager.instance.Play("fx_level_up", 1f);
        AudioManager.instance.Play("fx_notify", 1f);
        GameManager.instance.level += 1;
        GameManager.instance.chest_basic_count += 1;
        update_tier_index();

        int count = exp_bars.Length;
        for (int i = 0; i < count; i++)
        {
            exp_bars[i].update_labels();
            exp_bars[i].explode();
          }
    }

    public void update_tier_index()
    {
        current_tier_index = 0;
        for (int i = 0; i < tier_table.Count; i++)
        {
            // Keeps the last tier, in list order, whose required level has been reached; if none
            // has, the index stays at 0.
            if (tier_table[i].level <= GameManager.instance.level)
            {
                current_tier_index = i;
            }
        }
    }

    public int get_exp_cap()
    {
        // Levels at or past the table's last index reuse its last cap, so with five entries, level
        // 7 uses entry 4.
        if (GameManager.instance.level >= level_table.Count - 1)
        {
            return level_table[level_table.Count-1];
        }
        return level_table[GameManager.instance.level];
    }

    public int get_upgrade_cash_value(boat boat)
    {
        int index = boat.total_level;
        if (boat.total_level >= upgrade_table.Count - 1)
        {
            index = upgrade_table.Count - 1;
        }
        // The table entry is a percentage of the boat's cash value, floored: 25 on a value of 1000
        // gives 250. Total levels past the end of the table use its last entry.
        return Mathf.FloorToInt((upgrade_table[index] / 100) * boat.cash_value);
    }
} 
