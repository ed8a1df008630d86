using UnityEngine;
using TMPro;

/// <summary>
/// The repair, retrieve and check mini-games opened from the boat controls. Finishing one does
/// what its type stands for on the current boat, then returns to the boat.
/// </summary>
public class minigame_menu : MonoBehaviour
{
    public minigame_type minigame_type;

    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public GameObject repair;
    public GameObject retrieve;
    public GameObject check;

    public void load_metadata()
    {
        repair.SetActive(false);
        retrieve.SetActive(false);
        check.SetActive(false);

        switch (minigame_type)
        {
            case minigame_type.repair:
                repair.SetActive(true);
                title.text = "ENGINE REPAIR";
                description.text = "Fix the engine to get under way again.";
                break;
            case minigame_type.retrieve:
                retrieve.SetActive(true);
                title.text = "RETRIEVE GEAR";
                description.text = "Haul the gear back on board.";
                break;
            case minigame_type.check:
                check.SetActive(true);
                title.text = "CHECK GEAR";
                description.text = "Take the catch and leave the gear soaking.";
                break;
        }
    }

    /// <summary>
    /// Retrieve pulls the gear pin whole; check empties it and leaves it in the water.
    /// </summary>
    public void toggle_complete()
    {
        boat boat = GameManager.instance.current_boat;
        pin pin = ui_hud.instance.boat_controls.gear_pin;

        switch (minigame_type)
        {
            case minigame_type.repair:
                boat.repair_engine();
                break;
            case minigame_type.retrieve:
                boat.pick_up_pin(pin, pin.calculate_payout_modifier(), true);
                boat.pickup_sensor.queue_next_pin();
                break;
            case minigame_type.check:
                boat.pick_up_pin(pin, pin.calculate_payout_modifier(), false);
                ui_hud.instance.boat_controls.update_gear_display();
                break;
        }

        ui_hud.instance.switch_menu(menu_state.boat);
    }

    /// <summary>
    /// Leaves without doing anything.
    /// </summary>
    public void toggle_cancel()
    {
        ui_hud.instance.back();
    }
}
