/*
 * Holds one marina's setup and runtime data: its boat slots, the catch species sold there with
 * randomly drawn market prices, and its culling sensor and map marker. load_data fills the fish,
 * crustacean and shellfish lists from DataManager's master list. It matches each entry's marina
 * ids against this GameObject's name and prices each match as it is found. load_metadata numbers
 * and initialises the boat slots and then applies culling. enable_dock_sensors and
 * disable_dock_sensors switch the slots' dock triggers as a group.
 */
using System.Collections.Generic;
using UnityEngine;

public class marina : MonoBehaviour
{
    public bool locked;
    public bool port;
    public bool oil_derrick;
    public bool freezer_trawler;
    public Color color;
    public Sprite logo;
    public string title;
    public string location;
    [TextArea]
    public string description;
    public string flag_country_id;
    public string flag_state_id;
    public bool flag_repair_bonus;
    [TextArea]
    public string description_perk;
    public string promo_link;


    public bool custom_price;
    public int cash_value;

    public boat_point[] boat_points;

    public List<metadata> fish;
    public List<metadata> crustaceans;
    public List<metadata> shellfish;

    public Dictionary<string, float> market_prices;

    public List<SpriteRenderer> logos;

    public Transform chest_points;
    public GameObject cull_sensor;
    public GameObject marker;

    /// <summary>
    /// The lists are appended to without being cleared, so each call adds the matching species
    /// again. Their prices are simply overwritten.
    /// </summary>
    public void load_data()
    {
        // Initialize our market price dict
        if (market_prices == null)
        {
            market_prices = new Dictionary<string, float>();
        }

        if (fish == null)
        {
            fish = new List<metadata>();
        }

        if (crustaceans == null)
        {
            crustaceans = new List<metadata>();
        }

        if (shellfish == null)
        {
            shellfish = new List<metadata>();
        }

        // First we loop through the marina IDs of all fish pulling the fish
        // from the master list that are available at this marina
        int n = DataManager.instance.fish_list.Count;
        for (int i = 0; i < n; i++)
        {
            // The match is against the GameObject name, not title. The break after a match stops a
            // species that lists this marina twice from being added twice.
            for (int j = 0; j < DataManager.instance.fish_list[i].marina_ids.Length; j++)
            {
                if (DataManager.instance.fish_list[i].marina_ids[j] == name)
                {
                    // A type outside these three cases is still priced but goes into no list, so
                    // regenerate_market_prices never refreshes it.
                    switch (DataManager.instance.fish_list[i].type)
                    {
                        case fish_type.fish:
                            fish.Add(DataManager.instance.fish_list[i]);
                            break;
                        case fish_type.crustaceans:
                            crustaceans.Add(DataManager.instance.fish_list[i]);
                            break;
                        case fish_type.shellfish:
                            shellfish.Add(DataManager.instance.fish_list[i]);
                            break;
                    }

                    generate_market_price(DataManager.instance.fish_list[i]);

                    break;
                }
            }
        }

        // Every listed sprite renderer shows this marina's logo.
        n = logos.Count;
        for (int i = 0; i < n; i++)
        {
            logos[i].sprite = logo;
        }

        // Set parent of cull_sensors
        if (cull_sensor != null)
        {
            cull_sensor.transform.SetParent(GameManager.instance.cull_sensors.transform);
        }

        if (marker != null)
        {
            marker.transform.SetParent(GameManager.instance.locations.transform);
        }
    }

    public void update_culling()
    {
        // Only ports are culled. A locked port deactivates its whole GameObject and its sensor,
        // and an unlocked port turns its sensor on. Other marinas are left as they are.
        if (port)
        {
            if (cull_sensor == null)
            {
                Debug.Log("update_culling error: " + title + " does not have a cull sensor assigned");
            }

            if (locked)
            {
                gameObject.SetActive(false);
                if (cull_sensor != null)
                    cull_sensor.SetActive(false);
            }
            else if (cull_sensor != null)
            {
                cull_sensor.SetActive(true);
            }
        }
    }

    public void regenerate_market_prices()
    {
        int n = fish.Count;
        for (int i = 0; i < n; i++)
        {
            generate_market_price(fish[i]);
        }

        n = shellfish.Count;
        for (int i = 0; i < n; i++)
        {
            generate_market_price(shellfish[i]);
        }

        n = crustaceans.Count;
        for (int i = 0; i < n; i++)
        {
            generate_market_price(crustaceans[i]);
        }
    }

    public void generate_market_price(metadata data)
    {
        // Generate a random number between 0 and 1
        float r = UnityEngine.Random.Range(0f, 1f);
        int s = 0;
        int d = 1;

        // The price falls in bands of standard deviations from the average. About 61.8% of draws
        // land within one deviation, about 28.2% between one and two, and 10% between two and
        // three. Each is roughly equally likely to be above or below the average.
        if (r < 0.618f)
        {
            s = 1;
        }
        else if (r < 0.90f)
        {
            s = 2;
        }
        else
        {
            s = 3;
        }

        r = UnityEngine.Random.Range(0f, 1f);

        if (r <= 0.5f)
        {
            d = -1;
        }

        // Example: with average 10, std 2, s 2 and d -1, the offset is drawn from 2 to 4, giving a
        // price between 6 and 8.
        float price = data.market_price_average + d * UnityEngine.Random.Range((s - 1) * data.market_price_std, s * data.market_price_std);

        if (!market_prices.ContainsKey(data.id))
        {
            market_prices.Add(data.id, price);
        }
        else
        {
            market_prices[data.id] = price;
        }
    }

    public float get_market_price(string id)
    {
        if (market_prices.ContainsKey(id))
        {
            return market_prices[id];
        }

        // An id with no price at this marina reads as 0 rather than throwing.
        return 0;
    }

    public void spawn_chest()
    {
        int child_count = chest_points.childCount;

        // The integer Range excludes its upper bound, so the pick is one of the existing chest
        // point children.
        int n = UnityEngine.Random.Range(0, child_count);

        GameManager.instance.chest.transform.position = chest_points.GetChild(n).position;
        GameManager.instance.chest.SetActive(true);
    
        // SetParent keeps the world position by default, so the chest stays at the chosen point
        // after moving under pins.
        GameManager.instance.chest.transform.SetParent(GameManager.instance.pins.transform);
    }

    public void show_info()
    {
        ui_hud.instance.info_stripe.send_message(logo, description, null, false);
    }

    public void load_metadata()
    {
        for (int i = 0; i < boat_points.Length; i++)
        {
            boat_points[i].marina = this;
            // Slot indices follow array order. Each slot's load_metadata runs right after its
            // marina and index are set.
            boat_points[i].index = i;
            boat_points[i].load_metadata();
        }

        update_culling();
    }

    public void enable_dock_sensors()
    {
        for (int i = 0; i < boat_points.Length; i++)
        {
            // Only empty, unlocked slots at an unlocked marina get their trigger. The marina check
            // reads through the slot, so load_metadata must already have set slot.marina.
            if (boat_points[i].boat == null && boat_points[i].locked == false && boat_points[i].marina.locked == false)
            {
                boat_points[i].sensor_dock.gameObject.SetActive(true);
            }
        }
    }

    public void disable_dock_sensors()
    {
        for (int i = 0; i < boat_points.Length; i++)
        {
            // Turns off every slot's trigger, occupied or not.
            boat_points[i].sensor_dock.gameObject.SetActive(false);
        }
    }
}
