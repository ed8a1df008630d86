/*
 * Shows a callout for one tackle part (line, lure, reel or rod), chosen by type. load_metadata
 * reads the matching entry of a fishing_profile. It then either shows the info panel with a star
 * sprite, title and health percentage, or shows only the exclamation marker and clears target.
 * Each frame, Update projects target into screen space through the map camera, moves circle there
 * and bends the line's second point to it, so the callout follows the part in the 3D rig. Call
 * load_metadata again whenever the profile changes; tracking stops while target is null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class part_info : MonoBehaviour
{

    public RectTransform rt;
    /// <summary>
    /// Selects which profile entry load_metadata reads; a value outside the four handled cases
    /// leaves both info and exclamation hidden.
    /// </summary>
    public tacklebox_menu type;
    public GameObject info;
    public UILineRenderer line;
    public GameObject circle;
    public TextMeshProUGUI title;
    public TextMeshProUGUI percentage;
    public Image star_rating;
    /// <summary>
    /// World transform the callout tracks; while it is null, Update does nothing, leaving circle
    /// and line where they were last placed.
    /// </summary>
    public Transform target;
    public GameObject exclamation;
    public Vector3 position;

    public void load_metadata(fishing_profile profile)
    {

        // Both indicators are hidden first so that, for a handled type, exactly one of them ends
        // up visible.
        info.SetActive(false);
        exclamation.SetActive(false);

        switch (type)
        {
            case tacklebox_menu.line:

                if(profile.metadata_line == null)
                {
                    exclamation.SetActive(true);
                    target = null;
                }
                else
                {
                    info.SetActive(true);
                    star_rating.sprite = ui_hud.instance.get_star(profile.metadata_line.star_rating);
                    title.text = profile.metadata_line.title;
                    // Health is scaled by 100 and rounded down, so 0.876 gives "87%".
                    percentage.text = Mathf.Floor(profile.line_health * 100f) + "%";
                    target = GameManager.instance.rig_fishing.static_lure_pt;
                }

                break;
            case tacklebox_menu.lure:

                if(profile.metadata_lure == null)
                {
                    exclamation.SetActive(true);
                    target = null;
                    // Lures show no health, so the percentage label is hidden whether or not a
                    // lure is equipped.
                    percentage.gameObject.SetActive(false);
                }
                else
                {
                    info.SetActive(true);
                    target = GameManager.instance.rig_fishing.lure_prop_static.transform;
                    star_rating.sprite = ui_hud.instance.get_star(profile.metadata_lure.star_rating);
                    title.text = profile.metadata_lure.title;
                    percentage.gameObject.SetActive(false);
                }

                break;
            case tacklebox_menu.reel:

                if(profile.metadata_reel == null)
                {
                    exclamation.SetActive(true);
                    target = null;
                }

                else if (!profile.check_compatibility(profile.metadata_reel))
                {
                    exclamation.SetActive(true);
                    target = null;
                }
                else
                {
                    info.SetActive(true);
                    target = profile.reel.line_spool;
                    star_rating.sprite = ui_hud.instance.get_star(profile.metadata_reel.star_rating);
                    title.text = profile.metadata_reel.title;
                    percentage.text = Mathf.Floor(profile.reel_health * 100f) + "%";
                }

                break;
            case tacklebox_menu.rod:

                if(profile.metadata_rod == null)
                {
                    exclamation.SetActive(true);
                    target = null;
                }
                else
                {
                    info.SetActive(true);
                    target = GameManager.instance.rig_fishing.fishing_pole_root;
                    star_rating.sprite = ui_hud.instance.get_star(profile.metadata_rod.star_rating);
                    title.text = profile.metadata_rod.title;
                    percentage.text = Mathf.Floor(profile.rod_health * 100f) + "%";
                }

                break;
        }
    }

    public void Update()
    {
        if (target != null)
        {
            position = GameManager.instance.map.camera_map.WorldToScreenPoint(target.position);

            // A negative z means the point lies behind the camera; x and y are then negated before
            // use.
            if(position.z < 0)
            {
                position.x *= -1;
                position.y *= -1;
            }

            // z is dropped so the circle sits on the canvas plane.
            position.z = 0;

            circle.transform.position = position;
            // A null camera converts the point as for a screen-space overlay canvas. The result is
            // written straight into the line's second point, so the renderer is marked dirty next
            // to rebuild its mesh.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, position, null, out line.m_points[1]);
            line.SetAllDirty();
        }
    }
}
