/*
 * Shows one help slide at a time, with arrows to step through them; each arrow moves the index by
 * one, clamps it to the slide range and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class help_menu : MonoBehaviour
{
    public int index;

    public GameObject[] slides;

    public GameObject arrow_left;

    public GameObject arrow_right;

    public void load_metadata()
    {
        arrow_left.gameObject.SetActive(true);
        arrow_right.gameObject.SetActive(true);

        int count = slides.Length;

        for(int i = 0; i < count; i++)
        {
            slides[i].gameObject.SetActive(false);
            if(i == index)
            {
                slides[i].gameObject.SetActive(true);
            }
        }

        // Arrows hide at either end, so with a single slide both are hidden.
        if(index == 0)
        {
            arrow_left.gameObject.SetActive(false);
        }

        if(index == (count-1))
        {
            arrow_right.gameObject.SetActive(false);
        }
    }

    public void toggle_left()
    {
        index--;
        if(index < 0)
        {
            index = 0;
        }

        load_metadata();
    }

    public void toggle_right()
    {
        index++;
        if (index > (slides.Length-1))
        {
            index = slides.Length-1;
        }

        load_metadata();
    }
}
