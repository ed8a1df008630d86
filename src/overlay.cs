using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Screen layer above the HUD: passing captions, the black flash, discovery titles, the tally of a
/// pulled trap's catch, map pop-ups and lines, the loading clock and the tackle box buttons.
/// </summary>
public class overlay : MonoBehaviour
{
    public RectTransform pop_up;
    public RectTransform lines;
    public Animator clock;

    [Header("Tacklebox")]
    public GameObject tacklebox_menu;
    public tacklebox_toggle tacklebox_toggle_repair;
    public tacklebox_toggle tacklebox_toggle_trash;

    [Header("Captions")]
    public GameObject caption;
    public TextMeshProUGUI caption_text;
    public GameObject strike;
    public TextMeshProUGUI strike_text;
    public GameObject flash;

    [Header("Title")]
    public GameObject title;
    public TextMeshProUGUI title_header;
    public TextMeshProUGUI title_text;
    public TextMeshProUGUI title_exp;

    [Header("Payout")]
    public GameObject payout_window;
    public TextMeshProUGUI payout_text;

    public float caption_time = 1.618f;
    public float flash_time = 0.25f;
    public float title_time = 3f;

    // Catch counted since the last payout, in the order it came up.
    List<metadata> payout_species;
    List<int> payout_amounts;

    Coroutine caption_routine, strike_routine, flash_routine, title_routine, payout_routine;

    public void fade(string str)
    {
        caption_text.text = str;
        caption_routine = show(caption, caption_time, caption_routine);
    }

    public void explode(string str)
    {
        strike_text.text = str;
        strike_routine = show(strike, caption_time, strike_routine);
    }

    public void black_flash()
    {
        flash_routine = show(flash, flash_time, flash_routine);
    }

    public void show_title(string header, string str, int exp)
    {
        title_header.text = header;
        title_text.text = str;
        title_exp.text = "+" + exp.ToString() + " XP";
        title_exp.gameObject.SetActive(exp > 0);
        title_routine = show(title, title_time, title_routine);
    }

    /// <summary>
    /// Adds a species to the next payout; the same species twice is summed.
    /// </summary>
    public void queue(metadata data, int amount)
    {
        if (payout_species == null)
        {
            payout_species = new List<metadata>();
            payout_amounts = new List<int>();
        }

        int index = payout_species.IndexOf(data);
        if (index < 0)
        {
            payout_species.Add(data);
            payout_amounts.Add(amount);
        }
        else
        {
            payout_amounts[index] += amount;
        }
    }

    /// <summary>
    /// Shows the queued catch, one line per species, and clears the queue. Nothing queued shows
    /// nothing.
    /// </summary>
    public void payout()
    {
        if (payout_species == null || payout_species.Count == 0)
        {
            return;
        }

        string str = string.Empty;
        int count = payout_species.Count;
        for (int i = 0; i < count; i++)
        {
            if (i > 0)
            {
                str += "\n";
            }
            str += "+" + payout_amounts[i].ToString() + " lbs " + payout_species[i].name;
        }
        payout_text.text = str;

        payout_species.Clear();
        payout_amounts.Clear();

        payout_routine = show(payout_window, title_time, payout_routine);
    }

    public void open_tacklebox_menu()
    {
        tacklebox_menu.SetActive(true);
        tacklebox_toggle_repair.Reset();
        tacklebox_toggle_trash.Reset();
    }

    /// <summary>
    /// Shows the target and hides it after time, restarting the timer if it is already showing.
    /// </summary>
    Coroutine show(GameObject target, float time, Coroutine routine)
    {
        target.SetActive(true);

        if (routine != null)
        {
            StopCoroutine(routine);
        }

        // A coroutine cannot start while the overlay is hidden, so the target then stays shown.
        if (!gameObject.activeInHierarchy)
        {
            return null;
        }
        return StartCoroutine(hide_after(target, time));
    }

    IEnumerator hide_after(GameObject target, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        target.SetActive(false);
    }
}
