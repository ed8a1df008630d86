/*
 * Holds one rod setup's installed gear slots, the health of reel, rod and line, and the scene
 * props that show the setup. Gear moves between the slots and the counts in
 * FishingManager.instance.gear_inventory: install_gear and dismantle return displaced items to the
 * counts, and load_loadout draws items from them. After a slot changes, load_props tears down the
 * handle, pole, reel and lure props and rebuilds them from the slots, then refreshes the rope,
 * isEmpty and the reel guide. load_prop_temp swaps in one item's props for preview without
 * changing any slot, while pop_reel, push_reel and update_reel drive the reel prop and the line
 * points on GameManager.instance.rig_fishing.
 */
using UnityEngine;
using System;


[Serializable]
public class fishing_profile
{
    public float drag;

    public bool locked;
    /// <summary>
    /// False only when reel, rod, lure and line are all installed and the reel fits the rod.
    /// update_isEmpty recomputes it, and load_props calls update_isEmpty at its end.
    /// </summary>
    public bool isEmpty;
    public bool troll_enabled;

    public GameObject rod_holder;
    public Transform rod_cylinder;
    public Transform fishing_pivot;
    public Transform trolling_pivot;

    /// <summary>
    /// Each metadata_ field is the item installed in that slot, or null when the slot is empty;
    /// load_props builds the visible props from them.
    /// </summary>
    public metadata_fishing_gear metadata_reel;
    /// <summary>
    /// A health of 1 means fully repaired; get_repair_cost charges (1 - health) times the gear's
    /// cash.
    /// </summary>
    public float reel_health;

    public metadata_fishing_gear metadata_rod;
    public float rod_health;

    public metadata_fishing_gear metadata_line;
    public float line_health;

    public metadata_fishing_gear metadata_floater;

    public metadata_fishing_gear metadata_lure;

    public metadata_fishing_gear metadata_hook;



    public bool trolling;

    /// <summary>
    /// Props currently shown for the rod grip, rod body and reel; load_props, load_prop_temp and
    /// free_props deactivate and replace them.
    /// </summary>
    public handle handle;
    public pole pole;
    public reel reel;

    public bait_type bait_type;

    public depth_profile depth_type;


    /// <summary>
    /// Adds one to the inventory count of the installed reel, rod, line and lure, clears those four
    /// slots and rebuilds the props. Hook and floater slots are left as they are.
    /// </summary>
    public void dismantle()
    {
        if (metadata_reel != null)
        {
            reel.setColor(Color.white);
            FishingManager.instance.gear_inventory[metadata_reel.name]++;
            metadata_reel = null;
        }

        if (metadata_rod != null)
        {
            FishingManager.instance.gear_inventory[metadata_rod.name]++;
            metadata_rod = null;
        }

        if (metadata_line != null)
        {
            FishingManager.instance.gear_inventory[metadata_line.name]++;
            metadata_line = null;
        }

        if (metadata_lure != null)
        {
            FishingManager.instance.gear_inventory[metadata_lure.name]++;
            metadata_lure = null;
        }

        update_isEmpty();

        load_props();
    }

    /// <summary>
    /// Sums the missing health of reel, rod and line, each weighted by that item's cash, then
    /// truncates to int. Example: reel cash 100 at health 0.75 gives 25, rod cash 50 at health 0.5
    /// gives 25 and no line gives 0, so the result is 50; a total of 12.9 would return 12.
    /// </summary>
    public int get_repair_cost()
    {
        float worth = 0;

        if (metadata_reel != null)
            worth += (1 - reel_health) * metadata_reel.cash;

        if (metadata_rod != null)
            worth += (1 - rod_health) * metadata_rod.cash;

        if (metadata_line != null)
            worth += (1 - line_health) * metadata_line.cash;

        return (int)worth;
    }

    /// <summary>
    /// Prices one item with the same formula, but only for line, rod or reel, and only when data is
    /// the very item in that slot; any other item returns 0.
    /// </summary>
    public int get_repair_cost(metadata_fishing_gear data)
    {
        float worth = 0;

        switch (data.type)
        {
            case fishing_gear_type.lure:
            case fishing_gear_type.hook:
            case fishing_gear_type.floater:
            case fishing_gear_type.bait:
                break;
            case fishing_gear_type.line:
                if (data == metadata_line)
                    worth += (1 - line_health) * metadata_line.cash;
                break;
            case fishing_gear_type.rod:
                if (data == metadata_rod)
                    worth += (1 - rod_health) * metadata_rod.cash;
                break;
            case fishing_gear_type.reel:
                if (data == metadata_reel)
                    worth += (1 - reel_health) * metadata_reel.cash;
                break;
        }

        return (int)worth;
    }

    /// <summary>
    /// Sets health to 1 for the slot matching data's type, whether or not data is the installed
    /// item; types without health are ignored.
    /// </summary>
    public void repair(metadata_fishing_gear data)
    {
        switch (data.type)
        {
            case fishing_gear_type.lure:
            case fishing_gear_type.hook:
            case fishing_gear_type.floater:
            case fishing_gear_type.bait:
                break;
            case fishing_gear_type.line:
                line_health = 1;
                break;
            case fishing_gear_type.rod:
                rod_health = 1;
                break;
            case fishing_gear_type.reel:
                reel_health = 1;
                break;
        }
    }

    public void repair()
    {
        line_health = rod_health = reel_health = 1;
    }

    /// <summary>
    /// Uses exact equality, so any health below 1 counts as damaged; repair and install_gear assign
    /// exactly 1.
    /// </summary>
    public bool is_repaired()
    {
        if (line_health == 1 && rod_health == 1 && reel_health == 1)
            return true;

        return false;
    }

    /// <summary>
    /// Copies only the reel, rod, lure and line references; inventory counts, health, hook and
    /// floater are left unchanged.
    /// </summary>
    public void save_loadout(fishing_profile profile)
    {
        metadata_reel = profile.metadata_reel;
        metadata_rod = profile.metadata_rod;
        metadata_lure = profile.metadata_lure;
        metadata_line = profile.metadata_line;
    }

    /// <summary>
    /// Applies a saved profile after resetting all health to 1. A slot takes the saved item only
    /// when its inventory count is above 0, and that count drops by one; otherwise, or when the
    /// saved slot is null, the slot is cleared. Example: a saved rod whose count is 0 leaves
    /// metadata_rod null, and isEmpty ends up true.
    /// </summary>
    public void load_loadout(fishing_profile profile)
    {
        repair();

        if (profile.metadata_reel != null)
        {
            if (FishingManager.instance.gear_inventory[profile.metadata_reel.name] > 0)
            {
                metadata_reel = profile.metadata_reel;
                FishingManager.instance.gear_inventory[profile.metadata_reel.name]--;
            }
            else
                metadata_reel = null;
        }
        else
            metadata_reel = null;

        if (profile.metadata_rod != null)
        {
            if (FishingManager.instance.gear_inventory[profile.metadata_rod.name] > 0)
            {
                metadata_rod = profile.metadata_rod;
                FishingManager.instance.gear_inventory[profile.metadata_rod.name]--;
            }
            else
                metadata_rod = null;
        }
        else
            metadata_rod = null;

        if (profile.metadata_lure != null)
        {
            if (FishingManager.instance.gear_inventory[profile.metadata_lure.name] > 0)
            {
                metadata_lure = profile.metadata_lure;
                FishingManager.instance.gear_inventory[profile.metadata_lure.name]--;
            }
            else
                metadata_lure = null;
        }
        else
            metadata_lure = null;

        if (profile.metadata_line != null)
        {
            if (FishingManager.instance.gear_inventory[profile.metadata_line.name] > 0)
            {
                metadata_line = profile.metadata_line;
                FishingManager.instance.gear_inventory[profile.metadata_line.name]--;
            }
            else
                metadata_line = null;
        }
        else
            metadata_line = null;

        update_isEmpty();

        load_props();
    }

    /// <summary>
    /// Clears one tacklebox category without changing inventory counts; the lure category also
    /// clears the hook. isEmpty is set true here, and load_props then recomputes it from the slots
    /// that remain.
    /// </summary>
    public void uninstall_gear(tacklebox_menu category)
    {
        isEmpty = true;

        switch (category)
        {
            case tacklebox_menu.line:
                metadata_line = null;
                break;
            case tacklebox_menu.lure:
                metadata_lure = metadata_hook = null;
                break;
            case tacklebox_menu.reel:

                if (reel != null)
                    reel.setColor(Color.white);
                else
                    reel = null;

                metadata_reel = null;
                break;
            case tacklebox_menu.rod:
                metadata_rod = null;
                break;
        }

        load_props();
    }

    /// <summary>
    /// Puts data into its type's slot, and the item it replaces gets one added to its inventory
    /// count. Line, rod and reel start at full health, and bait is ignored. The count of data
    /// itself is not changed here.
    /// </summary>
    public void install_gear(metadata_fishing_gear data)
    {
        metadata_fishing_gear replaced = null;

        switch (data.type)
        {
            case fishing_gear_type.bait:
                break;
            case fishing_gear_type.floater:
                if (metadata_floater != null)
                    replaced = metadata_floater;
                metadata_floater = data;
                break;
            case fishing_gear_type.hook:
                if (metadata_hook != null)
                    replaced = metadata_hook;
                metadata_hook = data;
                break;
            case fishing_gear_type.line:
                if (metadata_line != null)
                    replaced = metadata_line;
                metadata_line = data;
                line_health = 1;
                break;
            case fishing_gear_type.lure:
                if (metadata_lure != null)
                    replaced = metadata_lure;
                metadata_lure = data;
                break;
            case fishing_gear_type.rod:
                if (metadata_rod != null)
                    replaced = metadata_rod;
                metadata_rod = data;
                rod_health = 1;
                break;
            case fishing_gear_type.reel:
                if (metadata_reel != null)
                    replaced = metadata_reel;
                metadata_reel = data;
                reel_health = 1;
                break;
        }

        if (replaced != null)
            FishingManager.instance.gear_inventory[replaced.name]++;

        load_props();
    }

    /// <summary>
    /// Only reels and rods are checked, by their flag strings. A reel fits when no rod is
    /// installed, the rod's flag is empty, or the flags match. A rod fits when no reel is
    /// installed, its own flag is empty, or the flags match. Example: a rod flagged "casting" with
    /// a reel flagged "spinning" fails in both directions; every other type fits.
    /// </summary>
    public bool check_compatibility(metadata_fishing_gear data)
    {
        switch (data.type)
        {
            case fishing_gear_type.line:
            case fishing_gear_type.lure:
            case fishing_gear_type.hook:
            case fishing_gear_type.floater:
            case fishing_gear_type.bait:
                return true;
            case fishing_gear_type.reel:
                if (metadata_rod == null)
                    return true;
                if (metadata_rod.flag == string.Empty)
                    return true;
                if (metadata_rod.flag == data.flag)
                    return true;
                return false;
            case fishing_gear_type.rod:
                if (metadata_reel == null)
                    return true;
                if (data.flag == string.Empty)
                    return true;
                if (metadata_reel.flag == data.flag)
                    return true;
                return false;
        }

        return true;
    }

    /// <summary>
    /// First deactivates and drops the handle, pole, reel and lure props, so nothing from the
    /// previous setup is left in use. It then builds the handle from the rod's prop_id and the pole
    /// from its secondary_prop_id, mounts the reel and shows one lure item.
    /// </summary>
    public void load_props()
    {
        if (handle != null)
        {
            handle.gameObject.SetActive(false);
            handle = null;
        }

        if (pole != null)
        {
            pole.gameObject.SetActive(false);
            pole = null;
        }

        if (reel != null)
        {
            reel.gameObject.SetActive(false);
            reel = null;
        }

        // The active and static lure props are always assigned together in this class, so testing
        // the active one covers both.
        if (GameManager.instance.rig_fishing.lure_prop_active != null)
        {
            GameManager.instance.rig_fishing.lure_prop_active.SetActive(false);
            GameManager.instance.rig_fishing.lure_prop_static.SetActive(false);
            GameManager.instance.rig_fishing.lure_prop_static = GameManager.instance.rig_fishing.lure_prop_active = null;
        }


        if (metadata_rod != null)
        {
            if (handle != null)
                handle.gameObject.SetActive(false);

            handle = FishingManager.instance.get_prop(metadata_rod.prop_id).GetComponent<handle>();
            if (handle != null)
            {
                handle.transform.SetParent(GameManager.instance.rig_fishing.fishing_pole_root);
                handle.transform.localPosition = handle.transform.localEulerAngles = Vector3.zero;
            }

            if (pole != null)
                pole.gameObject.SetActive(false);

            pole = FishingManager.instance.get_prop(metadata_rod.secondary_prop_id).GetComponent<pole>();
            if (pole != null)
            {
                pole.load_metadata();
                pole.transform.SetParent(GameManager.instance.rig_fishing.fishing_pole_root);
                pole.transform.localPosition = pole.transform.localEulerAngles = Vector3.zero;

                // With a casting reel the pole is yawed to 180 degrees and keeps its X and Z
                // angles; otherwise it stays at zero rotation.
                if (metadata_reel != null && metadata_reel.flag == "casting")
                    pole.transform.localEulerAngles = new Vector3(pole.transform.localEulerAngles.x, 180, pole.transform.localEulerAngles.z);
            }

        }

        if (metadata_reel != null)
        {
            if (reel != null)
                reel.gameObject.SetActive(false);

            reel = FishingManager.instance.get_prop(metadata_reel.prop_id).GetComponent<reel>();
            if (reel != null)
            {
                // The reel goes onto the handle mount that matches its flag, and it is hidden when
                // that mount is missing. A flag other than casting or spinning leaves it parented
                // as get_prop returned it. With no handle, the reel goes directly under
                // fishing_pole_root.
                if (handle != null)
                {
                    switch (metadata_reel.flag)
                    {
                        case "casting":
                            if (handle.reel_casting != null){
                                reel.transform.SetParent(handle.reel_casting);
                            }
                            else
                                reel.gameObject.SetActive(false);

                            
                            break;
                        case "spinning":
                            if (handle.reel_spinning != null){
                                reel.transform.SetParent(handle.reel_spinning);
                            }
                            else
                                reel.gameObject.SetActive(false);
                            break;
                    }
                    
                }
                else
                    reel.transform.SetParent(GameManager.instance.rig_fishing.fishing_pole_root);

                // Position and rotation are zeroed relative to the chosen parent, and scale is
                // uniform; for example, 0.8 gives (0.8, 0.8, 0.8).
                reel.transform.localPosition = reel.transform.localEulerAngles = Vector3.zero;
                reel.transform.localScale = metadata_reel.scale * Vector3.one;
                
            }
        }

        //load in prop (lure)
        metadata_fishing_gear lure_data = null;

        // Later checks override earlier ones, so the hook wins over the lure and the lure over the
        // floater.
        if (metadata_floater != null)
            lure_data = metadata_floater;

        if (metadata_lure != null)
            lure_data = metadata_lure;

        if (metadata_hook != null)
            lure_data = metadata_hook;

        if (lure_data != null)
        {
            if (GameManager.instance.rig_fishing.lure_prop_active != null)
            {
                GameManager.instance.rig_fishing.lure_prop_active.SetActive(false);
                GameManager.instance.rig_fishing.lure_prop_static.SetActive(false);
                GameManager.instance.rig_fishing.lure_prop_static = GameManager.instance.rig_fishing.lure_prop_active = null;
            }

            // Two separate props with the same id are fetched, one under rb_lure_active and one
            // under rb_lure_static, each zeroed in its parent.
            GameManager.instance.rig_fishing.lure_prop_active = FishingManager.instance.get_prop(lure_data.prop_id);
            GameManager.instance.rig_fishing.lure_prop_static = FishingManager.instance.get_prop(lure_data.prop_id);


            if (GameManager.instance.rig_fishing.lure_prop_active != null)
            {
                GameManager.instance.rig_fishing.lure_prop_active.transform.SetParent(GameManager.instance.rig_fishing.rb_lure_active.transform);
                GameManager.instance.rig_fishing.lure_prop_active.transform.localEulerAngles = GameManager.instance.rig_fishing.lure_prop_active.transform.localPosition = Vector3.zero;

                GameManager.instance.rig_fishing.lure_prop_static.transform.SetParent(GameManager.instance.rig_fishing.rb_lure_static.transform);
                GameManager.instance.rig_fishing.lure_prop_static.transform.localEulerAngles = GameManager.instance.rig_fishing.lure_prop_static.transform.localPosition = Vector3.zero;
            }
        }

        




        GameManager.instance.rig_fishing.update_rope();

        update_isEmpty();

        stop_reel();
    }

    /// <summary>
    /// Hook and floater are not required. A missing reel, rod, lure or line, or a reel that fails
    /// check_compatibility against the rod, leaves isEmpty true.
    /// </summary>
    public void update_isEmpty()
    {
        if (metadata_reel != null)
        {
            if (metadata_rod != null)
            {
                if (metadata_lure != null)
                {
                    if (metadata_line != null)
                    {
                        if (check_compatibility(metadata_reel))
                            isEmpty = false;
                        else
                            isEmpty = true;
                    }
                    else
                        isEmpty = true;
                }
                else
                    isEmpty = true;
            }
            else
                isEmpty = true;
        }
        else
            isEmpty = true;
    }

    /// <summary>
    /// Returns true only when data is the exact item in its type's slot. Null returns false, and so
    /// does bait, because it has no slot and check stays null.
    /// </summary>
    public bool check_metadata(metadata_fishing_gear data)
    {
        if (data == null)
            return false;

        metadata_fishing_gear check = null;

        switch (data.type)
        {
            case fishing_gear_type.bait:
                break;
            case fishing_gear_type.floater:
                check = metadata_floater;
                break;
            case fishing_gear_type.hook:
                check = metadata_hook;
                break;
            case fishing_gear_type.line:
                check = metadata_line;
                break;
            case fishing_gear_type.lure:
                check = metadata_lure;
                break;
            case fishing_gear_type.reel:
                check = metadata_reel;
                break;
            case fishing_gear_type.rod:
                check = metadata_rod;
                break;
        }

        if (check == data)
            return true;

        return false;
    }

    /// <summary>
    /// Previews one item's props without changing any slot. Lure, hook and floater replace both
    /// lure props, while reel and rod swap their props in place. Line and bait change no prop.
    /// </summary>
    public void load_prop_temp(metadata_fishing_gear data)
    {
        if (data == null)
            return;

        switch (data.type)
        {
            case fishing_gear_type.bait:
                break;
            case fishing_gear_type.floater:
            case fishing_gear_type.lure:
            case fishing_gear_type.hook:
                if (GameManager.instance.rig_fishing.lure_prop_active != null)
                {
                    GameManager.instance.rig_fishing.lure_prop_active.SetActive(false);
                    GameManager.instance.rig_fishing.lure_prop_static.SetActive(false);
                    GameManager.instance.rig_fishing.lure_prop_static = GameManager.instance.rig_fishing.lure_prop_active = null;
                }

                GameManager.instance.rig_fishing.lure_prop_active = FishingManager.instance.get_prop(data.prop_id);
                GameManager.instance.rig_fishing.lure_prop_static = FishingManager.instance.get_prop(data.prop_id);

                if (GameManager.instance.rig_fishing.lure_prop_active != null)
                {
                    GameManager.instance.rig_fishing.lure_prop_active.transform.SetParent(GameManager.instance.rig_fishing.rb_lure_active.transform);
                    GameManager.instance.rig_fishing.lure_prop_active.transform.localEulerAngles = GameManager.instance.rig_fishing.lure_prop_active.transform.localPosition = Vector3.zero;

                    GameManager.instance.rig_fishing.lure_prop_static.transform.SetParent(GameManager.instance.rig_fishing.rb_lure_static.transform);
                    GameManager.instance.rig_fishing.lure_prop_static.transform.localEulerAngles = GameManager.instance.rig_fishing.lure_prop_static.transform.localPosition = Vector3.zero;
                }

                break;
            case fishing_gear_type.line:
                break;
            case fishing_gear_type.reel:
                if (reel != null)
                    reel.gameObject.SetActive(false);

                reel = FishingManager.instance.get_prop(data.prop_id).GetComponent<reel>();
                if (reel != null)
                {
                    if (handle != null)
                    {
                        // Unlike load_props, the preview mounts the reel by its own flag and also
                        // sets the pole's yaw: 180 degrees for casting, and all angles zero for
                        // spinning.
                        switch (data.flag)
                        {
                            case "casting":
                                if (handle.reel_casting != null)
                                {
                                    reel.gameObject.SetActive(true);
                                    reel.transform.SetParent(handle.reel_casting);
                                    pole.transform.localEulerAngles = new Vector3(pole.transform.localEulerAngles.x, 180, pole.transform.localEulerAngles.z);
                                }
                                else
                                    reel.gameObject.SetActive(false);

                                break;
                            case "spinning":
                                if (handle.reel_spinning != null)
                                {
                                    reel.transform.SetParent(handle.reel_spinning);
                                    reel.gameObject.SetActive(true);
                                    pole.transform.localEulerAngles = Vector3.zero;
                                }
                                else
                                    reel.gameObject.SetActive(false);
                                break;
                        }

                    }
                    else
                        reel.transform.SetParent(GameManager.instance.rig_fishing.fishing_pole_root);

                    reel.transform.localPosition = reel.transform.localEulerAngles = Vector3.zero;
                    reel.transform.localScale = data.scale * Vector3.one;

                }
                break;
            case fishing_gear_type.rod:

                // The pole's yaw here still follows the installed reel, not a previewed one.
                if (handle != null)
                    handle.gameObject.SetActive(false);

                handle = FishingManager.instance.get_prop(data.prop_id).GetComponent<handle>();
                if (handle != null)
                {
                    handle.transform.SetParent(GameManager.instance.rig_fishing.fishing_pole_root);
                    handle.transform.localPosition = handle.transform.localEulerAngles = Vector3.zero;

                    if (reel != null && metadata_reel != null)
                    {
                        // Re-mounting an existing reel on a new handle reads metadata_reel, so only
                        // an installed reel is moved; a reel that is only previewed stays as it is.
                        switch (metadata_reel.flag)
                        {
                            case "casting":
                                if (handle.reel_casting != null){
                                    reel.transform.SetParent(handle.reel_casting);
                                    reel.gameObject.SetActive(true);
                                    reel.transform.localPosition = reel.transform.localEulerAngles = Vector3.zero;
                                }
                                else
                                    reel.gameObject.SetActive(false);
                                
                                break;
                            case "spinning":
                                if (handle.reel_spinning != null){
                                    reel.transform.SetParent(handle.reel_spinning);
                                    reel.gameObject.SetActive(true);
                                    reel.transform.localPosition = reel.transform.localEulerAngles = Vector3.zero;
                                }
                                else
                                    reel.gameObject.SetActive(false);
                                break;
                        }
                    }
                        
                }

                if (pole != null)
                    pole.gameObject.SetActive(false);

                pole = FishingManager.instance.get_prop(data.secondary_prop_id).GetComponent<pole>();
                if (pole != null)
                {
                    pole.transform.SetParent(GameManager.instance.rig_fishing.fishing_pole_root);
                    pole.transform.localPosition = pole.transform.localEulerAngles = Vector3.zero;

                    if (metadata_reel != null && metadata_reel.flag == "casting")
                        pole.transform.localEulerAngles = new Vector3(pole.transform.localEulerAngles.x, 180, pole.transform.localEulerAngles.z);
                }
                break;
        }

        // Compatibility is tested for the tacklebox's current_gear on the current profile, not for
        // data, so the rope is disabled or refreshed according to that selection.
        if (!GameManager.instance.current_fishing_profile.check_compatibility(ui_hud.instance.tacklebox.current_gear))
        {
            GameManager.instance.rig_fishing.disable_rope();
        }
        else
        {
            GameManager.instance.rig_fishing.update_rope();
        }

        stop_reel();
    }

    /// <summary>
    /// Animates the reel prop for one frame. The handle turns about its local X axis by (360 + 1080
    /// × reel_speed) × GameManager.deltaTime degrees, which is 360 times deltaTime at speed 0 and
    /// 1440 times deltaTime at speed 1. The spinner turns negatively about Y by (720 + 2160 ×
    /// reel_speed) × deltaTime degrees. The guide runs at reel_speed + 0.25, so it is 0.25 at speed
    /// 0. The reel field is not null-checked, so a reel prop must be loaded first.
    /// </summary>
    public void update_reel(float reel_speed)
    {
        if (reel.handle != null)
            reel.handle.Rotate(Vector3.right, GameManager.deltaTime * (360 + 360 * 3 * reel_speed));

        if (reel.spinner != null)
            reel.spinner.Rotate(Vector3.up, -GameManager.deltaTime * (360 * 2 + 360 * 6 * reel_speed));

        if (reel.guide != null)
            reel.guide.speed = reel_speed + 0.25f;
    }

    /// <summary>
    /// Only the guide is stopped; handle and spinner stop when update_reel is no longer called.
    /// Nothing happens without a reel prop.
    /// </summary>
    public void stop_reel()
    {
        if (reel != null)
        {
            if (reel.guide != null)
                reel.guide.speed = 0;
        }

    }

    /// <summary>
    /// Plays "popped", shows cast_spin and rebuilds the line as cast_spin_line_pt followed by the
    /// pole's points. positionCount matches the list, and fishing_end_pt is its last entry.
    /// Example: a pole with 5 points gives 6 positions, ending at the pole's last point.
    /// </summary>
    public void pop_reel()
    {
        if (reel != null)
        {
            if (reel.arc != null)
                reel.arc.Play("popped");

            if (reel.cast_spin_line_pt != null)
            {
                reel.cast_spin.gameObject.SetActive(true);

                GameManager.instance.rig_fishing.fishing_line_pts.Clear();
                GameManager.instance.rig_fishing.fishing_line_pts.Add(reel.cast_spin_line_pt);
                for (int i = 0; i < pole.line_pts.Length; i++)
                    GameManager.instance.rig_fishing.fishing_line_pts.Add(pole.line_pts[i]);

                GameManager.instance.rig_fishing.fishing_line.positionCount = GameManager.instance.rig_fishing.fishing_line_pts.Count;
                GameManager.instance.rig_fishing.fishing_end_pt = GameManager.instance.rig_fishing.fishing_line_pts[GameManager.instance.rig_fishing.fishing_line_pts.Count - 1];
            }
        }
    }

    /// <summary>
    /// Plays "lock", hides cast_spin and rebuilds the line from the reel's points followed by the
    /// pole's points. Example: 3 reel points and 5 pole points give 8 positions.
    /// </summary>
    public void push_reel()
    {
        if (reel != null)
        {
            if (reel.arc != null)
                reel.arc.Play("lock");

            if (reel.cast_spin_line_pt != null)
            {
                reel.cast_spin.gameObject.SetActive(false);

                GameManager.instance.rig_fishing.fishing_line_pts.Clear();
                for (int i = 0; i < reel.line_pts.Length; i++)
                    GameManager.instance.rig_fishing.fishing_line_pts.Add(reel.line_pts[i]);
                for (int i = 0; i < pole.line_pts.Length; i++)
                    GameManager.instance.rig_fishing.fishing_line_pts.Add(pole.line_pts[i]);

                GameManager.instance.rig_fishing.fishing_line.positionCount = GameManager.instance.rig_fishing.fishing_line_pts.Count;
                GameManager.instance.rig_fishing.fishing_end_pt = GameManager.instance.rig_fishing.fishing_line_pts[GameManager.instance.rig_fishing.fishing_line_pts.Count - 1];
            }
        }
    }

    /// <summary>
    /// Deactivates and drops the handle, pole and reel props without rebuilding anything; the lure
    /// props and the slots are left unchanged.
    /// </summary>
    public void free_props()
    {
        if (handle != null)
        {
            handle.gameObject.SetActive(false);
            handle = null;
        }

        if (pole != null)
        {
            pole.gameObject.SetActive(false);
            pole = null;
        }

        if (reel != null)
        {
            reel.gameObject.SetActive(false);
            reel = null;
        }
    }
}
