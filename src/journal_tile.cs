/*
 * Fills one tile with a month/day date and its log lines, then resizes the tile and log box to fit
 * the text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class journal_tile : MonoBehaviour
{
    public RectTransform rt;

    public TextMeshProUGUI date;

    public RectTransform log_rt;
    public TextMeshProUGUI log;

    public void load_metadata(DateTime dateTime, List<string> logs)
    {
        date.text = dateTime.Month.ToString() + "/" + dateTime.Day.ToString();

        log.text = string.Empty;
        int count = logs.Count;
        for (int i = 0; i < count; i++)
        {
            // Each entry is followed by a blank line.
            log.text += logs[i] + "\n\n";
        }

        float y = log.preferredHeight;

        Vector2 newPos = rt.sizeDelta;
        // The extra 50 leaves 25 above and below the log box. A preferredHeight of 200 gives a 250
        // tile.
        newPos.y = y + 50;
        rt.sizeDelta = newPos;

        newPos = log_rt.sizeDelta;
        newPos.y = y;
        log_rt.sizeDelta = newPos;

        newPos = log_rt.anchoredPosition;
        // This centers the log 25 below the tile top, at -125 when the height is 200.
        newPos.y = -25 - y / 2;
        log_rt.anchoredPosition = newPos;
    }
}
