/*
 * Builds a vertical stack of journal tiles inside a scroll content rect, one pooled tile per
 * CareerManager journal entry. load_metadata hides the previous tiles, fills each new tile so it
 * sizes itself from its logs, then places tiles top to bottom by their heights. It enlarges the
 * content rect when the stack is taller, and shows the empty placeholder when there are no
 * entries.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class journal : MonoBehaviour
{
    public RectTransform content_rt;

    public GameObject empty;

    public List<journal_tile> journal_tiles;

    public void load_metadata()
    {
        empty.SetActive(false);

        if (journal_tiles == null)
        {
            journal_tiles = new List<journal_tile>();
        }

        int count = journal_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            // Old tiles are only deactivated so the pool can hand them out again; the list is then
            // cleared.
            journal_tiles[i].gameObject.SetActive(false);
        }
        journal_tiles.Clear();

        float y = 0;
        Vector2 newPos = new Vector2();

        journal_tile newJournalTile = null;

        count = CareerManager.instance.journal_list.Count;
        if (count == 0)
        {
            empty.SetActive(true);

            return;
        }
        for (int i = 0; i < count; i++)
        {
            newJournalTile = ObjectManager.instance.journal_tile.GetPooledObject().GetComponent<journal_tile>();
            
            // The tile must be filled before positioning, because its height comes from its log
            // text.
            newJournalTile.load_metadata(CareerManager.instance.journal_list[i].date, CareerManager.instance.journal_list[i].logs);

            newJournalTile.transform.SetParent(content_rt.transform);

            journal_tiles.Add(newJournalTile);
            if (i == 0)
            {
                y -= newJournalTile.rt.sizeDelta.y / 2;
            }
            else
            {
                // Center-to-center spacing is half the previous height plus half the new one. With
                // heights 100 and 60, y goes to -50, then -130.
                y -= journal_tiles[i - 1].rt.sizeDelta.y / 2 + newJournalTile.rt.sizeDelta.y / 2;
            }

            newPos.x = 0;
            newPos.y = y;
            newJournalTile.rt.anchoredPosition = newPos;

            newJournalTile.rt.localScale = Vector3.one;
        }

        // Adding the last tile's lower half makes |y| the full stack height (-130 - 30 = -160).
        // The tile is non-null here because count is above zero.
        y -= newJournalTile.rt.sizeDelta.y / 2;

        // The content rect only grows here; it is never shrunk to fit.
        if (Mathf.Abs(y) > content_rt.sizeDelta.y)
        {
            newPos = content_rt.sizeDelta;
            newPos.y = Mathf.Abs(y);
            content_rt.sizeDelta = newPos;

            newPos = content_rt.anchoredPosition;
            newPos.y = y;
            content_rt.anchoredPosition = newPos;
        }
    }
}
