/*
 * Settles a catch on the results screen. load_receipt lays out one receipt row per fish tile from
 * the transfer screen. load_metadata takes the crew cut from grand_total_price, pays the rest as
 * cash, awards experience from grand_total and plays the dollar effect above the boat.
 * toggle_continue closes the screen, returns to the dock and saves the boat, the daily metrics and
 * the user data.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class results : MonoBehaviour {
    public TextMeshProUGUI total;
    public TextMeshProUGUI contract_progress;
    public List<receipt_entry> receipt_entries;
    public TextMeshProUGUI receipt_total;

    public GameObject crew_cut;
    public TextMeshProUGUI crew_cut_total;
    public TextMeshProUGUI crew_cut_label;    
    public RectTransform content_receipt;

    /// <summary>
    /// grand_total feeds experience and grand_total_price feeds cash; both must be set before
    /// load_metadata, which lowers grand_total_price in place by the crew cut.
    /// </summary>
    public int grand_total;
    public float grand_total_price;
    public float crew_cut_price;

    public void load_metadata()
    {
        float slide = 0f;
        if (GameManager.instance.current_boat.crew_enabled)
        {
            // Crew levels 0-10 take a cut; at level 10 the slide is forced to 0%.
            if (GameManager.instance.current_boat.crew_level <= 10)
            {
                // std slide is 0-35%, we want 10%-35%
                slide = 0.1f + 0.25f * (1f - GameManager.instance.current_boat.crew_level / 9f);

                // max level:
                if (GameManager.instance.current_boat.crew_level == 10)
                {
                    slide = 0f; //  0% cut
                }

                // Crew level 0 gives 0.1 + 0.25 = 35%, level 5 gives about 0.211 and shows as 21%,
                // level 9 gives 10%, and level 10 is overridden to 0%. On a $1000 total at level 5
                // the cut is $211.11.
                crew_cut_price = grand_total_price * slide;
                crew_cut.SetActive(true);
                crew_cut_total.text = "-$" + string.Format("{0:0.00}", crew_cut_price);
                // The cut is taken from grand_total_price itself, so a second call on the same
                // value would deduct it again.
                grand_total_price = grand_total_price - crew_cut_price;
                crew_cut_label.text = "Crew Cut (" + (int)(slide * 100) + "%)";
            }
            else
            {
                crew_cut_price = 0f;
                crew_cut.SetActive(false);
            }
        }
        else
        {
            crew_cut_price = 0f;
            crew_cut.SetActive(false);
        }

        total.text = receipt_total.text = "$" + string.Format("{0:0.00}", grand_total_price);
        // Experience is grand_total scaled by the boat's exp rate, floored to a whole number.
        exp_manager.instance.add_exp(Mathf.FloorToInt(grand_total * GameManager.instance.current_boat.get_exp_rate()));

        GameManager.instance.apply_cash_profit(grand_total_price, true);
        
        
        
        // The effect rises 5, 7, 10 or 14 units above the boat depending on its size; a size not
        // listed leaves it at the boat's position.
        int height = 0;
        switch (GameManager.instance.current_boat.boat_size)
        {
            
            case boat_size.small:
                height = 5;
            break;

            case boat_size.medium:
                height = 7;
            break;

            case boat_size.large:
                height = 10;
            break;

            case boat_size.extra_large:
                height = 14;
            break;
        }

        Vector3 place = GameManager.instance.current_boat.transform.position + new Vector3(0, height, 0);
        ObjectManager.instance.dollarFX.transform.position = place;
        var main = ObjectManager.instance.dollarFX.main;
        // Effect duration grows by one second per million and is clamped to 1–5 seconds:
        // $2,500,000 plays for 2.5 seconds, and anything under a million plays for 1.
        main.duration = Mathf.Max(1, Mathf.Min(5, grand_total_price / 1000000));
        ObjectManager.instance.dollarFX.Play();
    }

    
    /// <summary>
    /// Previous rows are switched off and dropped, then each fish tile prints a row placed 55 units
    /// below the last, starting at y -30. With three tiles the rows sit at -30, -85 and -140, pos
    /// ends at -195, and the content gets a height of 195 and an anchored y of -195.
    /// </summary>
    public void load_receipt()
    {
        for (int i = 0; i < receipt_entries.Count; i++)
        {
            receipt_entries[i].gameObject.SetActive(false);
        }

        receipt_entries.Clear();
        int count = ui_hud.instance.transfer.fish_tiles.Count;
        receipt_entry entry;
        float pos = -30;
        Vector2 place = new Vector2();
        for (int i = 0; i < count; i++)
        {
            entry = ui_hud.instance.transfer.fish_tiles[i].print_receipt();
            entry.transform.SetParent(content_receipt.transform);
            receipt_entries.Add(entry);
            place = entry.rt.anchoredPosition;
            place.x = 0;
            place.y = pos;
            pos -= 55f;
            entry.rt.anchoredPosition = place;
            entry.rt.localScale = Vector3.one;

        }

        place = content_receipt.sizeDelta;
        place.y = Mathf.Abs(pos);
        content_receipt.sizeDelta = place;

        place = content_receipt.anchoredPosition;
        place.y = pos;
        content_receipt.anchoredPosition = place;
    
    }

    public void toggle_continue()
    {
        this.gameObject.SetActive(false);

        ui_hud.instance.switch_menu(menu_state.dock);

        SaveManager.instance.save_boat(GameManager.instance.current_boat);
        SaveManager.instance.save_daily_metrics();
        SaveManager.instance.save_user_data();
    }

}
