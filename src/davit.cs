/*
 * Lets a parent boat carry a smaller boat on its davit. A trigger offers storage when the player's
 * current boat enters; load_boat parents that boat under projection_point and hands control to the
 * parent, and drop_boat reverses this. Update pins the stored boat in place each frame and snaps
 * the lower hooks to its front and rear davit points. The lower hooks hang from the spring tips
 * when the davit is empty and from this transform while it carries a boat, and each change is
 * saved for both boats.
 */
using UnityEngine;
using DG.Tweening;

public class davit : MonoBehaviour
{
    public bool super;
    public boat parent_boat;
    public rig rig;
    public LineRenderer line;
    public Animator davit_left_anim, davit_right_anim;
    public Transform line_pt_left_upper, line_pt_left_lower, line_pt_right_upper, line_pt_right_lower;
    public Transform davit_hook_left_upper, davit_hook_left_lower, davit_hook_right_upper, davit_hook_right_lower;
    public GameObject vcam_davit;
    public Transform root;
    public bool primed;
    public Transform center_point, projection_point;
    public GameObject beam;
    public Springy spring_joint;
    public Vector3 delta;
    public FloatingObject obj;
    public Springy left_spring_joint;
    public Transform left_spring_tip;
    public Springy right_spring_joint;
    public Transform right_spring_tip;
    
    public void Reset()
    {
        spring_joint.Reset();
        left_spring_joint.Reset();
        right_spring_joint.Reset();
    }

    public void OnTriggerEnter(Collider other)
    {
        obj = other.GetComponent<FloatingObject>();
        // Only the player's current boat counts; this davit is registered with the boat controls
        // before the store prompt is shown.
        if(obj != null && obj == GameManager.instance.current_boat.floatingObject)
        {
            ui_hud.instance.boat_controls.davit_rig = this;
            ui_hud.instance.boat_controls.open_notification(notification_type.dinghy, "Tap to store this boat.");
        }
    }
    public void OnTriggerExit(Collider other)
    {
        // Any collider leaving closes the notification, whichever one opened it.
        ui_hud.instance.boat_controls.close_notification();
    }

    /// <summary>
    /// Restores a stored boat on load with the same parenting and flags as load_boat, but without
    /// switching control or menus, playing effects or saving.
    /// </summary>
    public void load_boat_from_save(boat boat)
    {
        boat.gameObject.SetActive(true);
        boat.stop_engine();
        parent_boat.stored_boat = boat;
        parent_boat.stored_boat.stored = true;
        parent_boat.stored_boat.deployed = false;
        boat.disable_collision();
        boat.transform.SetParent(projection_point);
        boat.transform.localPosition = Vector3.zero;
        boat.transform.localEulerAngles = Vector3.zero;
        davit_hook_right_lower.SetParent(transform);
        davit_hook_left_lower.SetParent(transform);


    }

    public void load_boat(boat boat)
    {
        boat.stop_engine();
        beam.SetActive(false);
        parent_boat.stored_boat = boat;
        parent_boat.stored_boat.stored = true;
        parent_boat.stored_boat.deployed = false;
        boat.parent_sale_index = parent_boat.sale_index;
        boat.disable_collision();
        GameManager.instance.set_current_boat(parent_boat);
        parent_boat.driving = true;
        ui_hud.instance.switch_menu(menu_state.dinghy_menu);
        boat.transform.SetParent(projection_point);
        boat.transform.localPosition = Vector3.zero;
        boat.transform.localEulerAngles = Vector3.zero;

        davit_hook_right_lower.SetParent(transform);
        davit_hook_left_lower.SetParent(transform);
        // The single spark system is moved to each hook in turn and played at both.
        ObjectManager.instance.sparkFX.transform.localScale = Vector3.one * 3.0f;
        ObjectManager.instance.sparkFX.transform.position = davit_hook_right_lower.position;
        ObjectManager.instance.sparkFX.Play();
        ObjectManager.instance.sparkFX.transform.position = davit_hook_left_lower.position;
        ObjectManager.instance.sparkFX.Play();
        AudioManager.instance.Play("fx_metal", 0.9f);
        // Both boats are saved: the carried boat with stored set, and the parent with its
        // stored_boat reference.
        SaveManager.instance.save_boat(parent_boat.stored_boat);
        SaveManager.instance.save_boat(parent_boat);
    }
    public void drop_boat()
    {
        beam.SetActive(true);
        parent_boat.stored_boat.enable_collision();
        GameManager.instance.set_current_boat(parent_boat.stored_boat);
        parent_boat.stored_boat.last_location = parent_boat.stored_boat.transform.position;
        parent_boat.stored_boat.driving = true;
        parent_boat.stored_boat.transform.SetParent(GameManager.instance.boat_group.transform);
        vcam_davit.gameObject.SetActive(false);
        ui_hud.instance.switch_menu(menu_state.boat);
        parent_boat.stored_boat.deployed = true;
        parent_boat.stored_boat.stored = false;
        // The carried boat is saved before stored_boat is cleared, since that reference is needed
        // for the save; the parent is then saved with no stored boat.
        SaveManager.instance.save_boat(parent_boat.stored_boat);
        parent_boat.stored_boat = null;
        SaveManager.instance.save_boat(parent_boat);
        // The hooks go back to the spring tips and are zeroed so they hang from the springs again.
        davit_hook_right_lower.SetParent(right_spring_tip);
        davit_hook_left_lower.SetParent(left_spring_tip);
        davit_hook_right_lower.localPosition = Vector3.zero;
        davit_hook_right_lower.localEulerAngles = Vector3.zero;
        davit_hook_left_lower.localPosition = Vector3.zero;
        davit_hook_left_lower.localEulerAngles = Vector3.zero;
        ObjectManager.instance.sparkFX.transform.localScale = Vector3.one * 3.0f;
        ObjectManager.instance.sparkFX.transform.position = davit_hook_right_lower.position;
        ObjectManager.instance.sparkFX.Play();
        ObjectManager.instance.sparkFX.transform.position = davit_hook_left_lower.position;
        ObjectManager.instance.sparkFX.Play();
        AudioManager.instance.Play("fx_metal", 1.1f);
    }
    public void Update()
    {
        line.SetPosition(0, line_pt_left_lower.position);
        line.SetPosition(1, line_pt_left_upper.position);
        line.SetPosition(2, line_pt_right_upper.position);
        line.SetPosition(3, line_pt_right_lower.position);
        // projection_point follows center_point every frame, carrying the stored boat that is
        // parented under it.
        projection_point.position = center_point.position;

        if (parent_boat.stored_boat != null)
        {
            // The stored boat is reset to local zero each frame so it stays fixed to the
            // projection point.
            parent_boat.stored_boat.transform.localPosition = Vector3.zero;
            parent_boat.stored_boat.transform.localEulerAngles = Vector3.zero;

            davit_hook_right_lower.position = parent_boat.stored_boat.davit_rear.transform.position;
            davit_hook_left_lower.position = parent_boat.stored_boat.davit_front.transform.position;
            // The lower hooks sit on the boat's davit points, then turn toward their upper hooks.
            davit_hook_right_lower.LookAt(davit_hook_right_upper);
            davit_hook_left_lower.LookAt(davit_hook_left_upper);
        }
    }
}
