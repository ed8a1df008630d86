/*
 * Shows the rod-slot layout that matches the current boat's number of fishing spots and gives each
 * slot the profile of its spot.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class rod_holder : MonoBehaviour
{
    public GameObject slots_2_root;

    public rod_slot[] slots_2;

    public GameObject slots_4_root;

    public rod_slot[] slots_4;

    public GameObject slots_6_root;

    public rod_slot[] slots_6;

    public void load_metadata()
    {
        gameObject.SetActive(true);

        slots_2_root.SetActive(false);

        slots_4_root.SetActive(false);

        slots_6_root.SetActive(false);

        boat boat = GameManager.instance.current_boat;

        //determine how many slots to load
        int count = boat.fishing_spots.Length;

        // The holder is hidden when the boat has no spots, or when its first spot has no rod
        // cylinder.
        if(count <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        if (boat.fishing_spots[0].rod_cylinder == null)
        {
            gameObject.SetActive(false);
            return;
        }
        rod_slot[] slots = null;

        // Only counts of 2, 4 and 6 have a layout; each one turns on its root object and picks its
        // slot array.
        switch (count)
        {
            case 2: //2 spot boat
                slots_2_root.SetActive(true);
                slots = slots_2;
                break;
            case 4:
                slots_4_root.SetActive(true);
                slots = slots_4;
                break;
            case 6:
                slots_6_root.SetActive(true);
                slots = slots_6;
                break;
        }



        for (int i = 0; i < count; i++)
        {
            // Slot i shows spot i, so the chosen array must hold at least count slots.
            slots[i].load_metadata(boat.fishing_spots[i]);
        }
    }

}
