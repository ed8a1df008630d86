/*
 * Builds the market page as one vertical stack of pooled tiles under content. load_metadata first
 * hides the tiles of the previous build and empties both lists, then walks every marina and then
 * every port. For each unlocked one, load_location adds a title tile, and load_species adds a fish
 * tile for each crustacean, fish and shellfish. A running y starts at 0 and grows more negative as
 * it passes through these methods and place, each of which returns the new bottom edge. The final
 * value sets content's height.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main menu market page: each open marina and port with today's price of every species it buys.
/// </summary>
public class market_prices : MonoBehaviour
{
    public RectTransform content;
    public List<title_tile> title_tiles;
    public List<fish_tile> fish_tiles;

    /// <summary>
    /// Rebuilds the list; locked locations are left out. Prices change at each daily reset.
    /// </summary>
    public void load_metadata()
    {
        if (title_tiles == null)
        {
            title_tiles = new List<title_tile>();
        }
        if (fish_tiles == null)
        {
            fish_tiles = new List<fish_tile>();
        }

        int count = title_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            // Old tiles are only deactivated, not destroyed, and the lists are cleared so each
            // build tracks just the tiles it took.
            title_tiles[i].gameObject.SetActive(false);
        }
        title_tiles.Clear();

        count = fish_tiles.Count;
        for (int i = 0; i < count; i++)
        {
            fish_tiles[i].gameObject.SetActive(false);
        }
        fish_tiles.Clear();

        float y = 0f;
        count = DataManager.instance.marina_list.Length;
        for (int i = 0; i < count; i++)
        {
            y = load_location(DataManager.instance.marina_list[i], y);
        }
        count = DataManager.instance.port_list.Length;
        for (int i = 0; i < count; i++)
        {
            y = load_location(DataManager.instance.port_list[i], y);
        }

        Vector2 size = content.sizeDelta;
        // y ends negative because tiles stack downward, so its absolute value is the total height:
        // tiles 60 and 80 high leave y at -140.
        size.y = Mathf.Abs(y);
        content.sizeDelta = size;
    }

    /// <summary>
    /// A heading, then crustaceans, fish and shellfish, stacked down from y. Returns the new
    /// bottom.
    /// </summary>
    float load_location(marina location, float y)
    {
        if (location.locked)
        {
            return y;
        }

        title_tile title = ObjectManager.instance.title_tile.GetPooledObject().GetComponent<title_tile>();
        title.transform.SetParent(content.transform);
        title.load_metadata(location.title);
        title_tiles.Add(title);
        y = place(title.rt, y);

        y = load_species(location, location.crustaceans, y);
        y = load_species(location, location.fish, y);
        y = load_species(location, location.shellfish, y);
        return y;
    }

    float load_species(marina location, List<metadata> list, float y)
    {
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            fish_tile tile = ObjectManager.instance.fish_tile.GetPooledObject().GetComponent<fish_tile>();
            tile.transform.SetParent(content.transform);
            tile.load_metadata(new fish_data(list[i], 0), location);
            fish_tiles.Add(tile);
            y = place(tile.rt, y);
        }
        return y;
    }

    float place(RectTransform rt, float y)
    {
        Vector2 pos = rt.anchoredPosition;
        pos.x = 0f;
        // Sets the tile's position half its height below y: at y = -60 a tile 80 high gets -100,
        // and the next tile starts at -140.
        pos.y = y - rt.sizeDelta.y / 2f;
        rt.anchoredPosition = pos;
        rt.localScale = Vector3.one;
        return y - rt.sizeDelta.y;
    }
}
