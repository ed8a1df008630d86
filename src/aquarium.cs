/*
 * Drives an aquarium viewer. load_data fills a scrolling list with pooled tiles and aims the fish
 * camera at a screen point. load_metadata resets the panels and the tile locks. load_window shows
 * one catch record and swaps in a pooled 3D fish model that moves from start_target to
 * center_target. current_fish and current_fish_prop are shared between these calls, and
 * load_window sends the previous prop toward away_target before replacing it. load_data must run
 * before load_window, because load_window uses the framingTransposer that load_data fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using TMPro;
using System.Collections.Generic;

public class aquarium : MonoBehaviour
{
    public RectTransform content;
    public List<aquarium_tile> aquarium_tiles;

    public GameObject window;

    public Image star_rating;

    public TextMeshProUGUI title;
    public TextMeshProUGUI description;

    public GameObject fish_data;

    public Image trophy;
    public GameObject legend;

    public TextMeshProUGUI weight;
    public TextMeshProUGUI length;

    public TextMeshProUGUI reel;
    public TextMeshProUGUI rod;
    public TextMeshProUGUI lure;
    public TextMeshProUGUI line;
    public TextMeshProUGUI date;

    public aquarium_data current_fish;

    public RectTransform center;

    public aquarium_fish current_fish_prop;

    public Transform start_target;
    public Transform center_target;
    public Transform away_target;

    public Transform camera_target;

    public CinemachineVirtualCamera vcam;
    public CinemachineVirtualCamera vcam_fish;

    public CinemachineFramingTransposer framingTransposer;

    public void load_data()
    {
        gameObject.SetActive(true); //Due to accessing a child

        if (aquarium_tiles == null) { aquarium_tiles = new List<aquarium_tile>(); }

        // Tiles start 37.5 down and step 73 down; three tiles leave tile_y at -256.5.
        float tile_y = -37.5f;
        Vector2 pos = new Vector2();
        aquarium_tile tile = null;

        // The ids come from FishingManager's fish_dictionary, but a tile is kept only when
        // DataManager's fish_dictionary also has the id, and its record is read from
        // aquarium_dictionary, whose indexer throws if that key is absent.
        List<string> fish_ids = new List<string>(FishingManager.instance.fish_dictionary.Keys);

        for (int i = fish_ids.Count, j = 0; j < i; j++)
        {
            // A pooled tile is taken for every id, and the ones that are not kept are deactivated
            // again straight away.
            tile = ObjectManager.instance.tile_aquarium.GetPooledObject().GetComponent<aquarium_tile>();

            if (DataManager.instance.fish_dictionary.ContainsKey(fish_ids[j]))
            {
                tile.transform.SetParent(content.transform);
                tile.load_metadata(FishingManager.instance.aquarium_dictionary[fish_ids[j]]);
                pos = tile.rt.anchoredPosition;
                pos.x = 0;
                pos.y = tile_y;
                tile_y -= 73;
                tile.rt.anchoredPosition = pos;
                tile.rt.localScale = Vector3.one;
                aquarium_tiles.Add(tile);
            }
            else
            {
                tile.gameObject.SetActive(false);
            }
        }

        // The content height becomes the absolute value of the final tile_y, and its anchored y is
        // set to that same negative offset.
        pos = content.sizeDelta;
        pos.y = Mathf.Abs(tile_y);
        content.sizeDelta = pos;

        pos = content.anchoredPosition;
        pos.y = tile_y;
        content.anchoredPosition = pos;

        // With a null camera the center's world position is used directly as a screen point.
        // Dividing by the screen size gives fractions, and y is flipped to measure from the top.
        // For example, (960, 270) on a 1920x1080 screen gives ScreenX 0.5 and ScreenY 0.75.
        Vector3 screen_point = RectTransformUtility.WorldToScreenPoint(null, center.position);
        float viewport_x = screen_point.x / Screen.width;
        float viewport_y = 1 - screen_point.y / Screen.height;

        framingTransposer = vcam_fish.GetCinemachineComponent<CinemachineFramingTransposer>();
        framingTransposer.m_ScreenX = viewport_x;
        framingTransposer.m_ScreenY = viewport_y;

        gameObject.SetActive(false); //Done with hack
    }

    public void load_metadata()
    {
        // Hides the shown prop and its fish model before dropping the reference.
        if (current_fish_prop != null)
        {
            current_fish_prop.gameObject.SetActive(false);
            current_fish_prop.fish.gameObject.SetActive(false);
            current_fish_prop = null;
        }
        current_fish = null;

        // Switches back from the fish close-up camera to the overview camera.
        vcam.gameObject.SetActive(true);
        vcam_fish.gameObject.SetActive(false);

        trophy.gameObject.SetActive(false);
        legend.SetActive(false);
        fish_data.SetActive(false);
        window.SetActive(false);

        // refresh can only unlock a tile whose record has since been discovered. It never locks
        // one again.
        for (int i = aquarium_tiles.Count, j = 0; j < i; j++)
        {
            aquarium_tiles[j].refresh();
        }

        load_window(current_fish);
    }

    public void load_window(aquarium_data data)
    {
        // Selecting the record that is already shown does nothing, and so does passing null when
        // nothing is shown.
        if (data == current_fish)
        {
            return;
        }

        if (current_fish_prop != null)
        {
            current_fish_prop.set_target(away_target, true);
        }

        current_fish = data;

        // Every optional panel is hidden first, then re-shown according to the record's flags.
        trophy.gameObject.SetActive(false);
        legend.SetActive(false);
        fish_data.SetActive(false);
        window.SetActive(false);

        if (current_fish != null)
        {
            window.SetActive(true);

            if (data.trophy)
            {
                trophy.gameObject.SetActive(true);
            }

            if (data.legend)
            {
                legend.SetActive(true);
            }

            try
            {
                // If the date does not convert, the label is left empty. Otherwise it shows
                // month/day/year without zero padding.
                System.DateTime catch_date = System.Convert.ToDateTime(data.date);
                date.text = catch_date.Month.ToString() + "/" + catch_date.Day.ToString() + "/" + catch_date.Year.ToString();
            }
            catch
            {
                date.text = string.Empty;
            }

            // Any exception in this block, such as an id missing from fish_dictionary, is
            // swallowed, so the panel may be only partly filled. The stats below still run.
            try
            {
                metadata fish_metadata = DataManager.instance.fish_dictionary[data.fish_id];
                title.text = fish_metadata.name;
                description.text = fish_metadata.description;
                star_rating.sprite = ui_hud.instance.get_star(fish_metadata.star_rating);

                current_fish_prop = ObjectManager.instance.aquarium_fish.GetPooledObject().GetComponent<aquarium_fish>();
                current_fish_prop.transform.SetParent(GameManager.instance.aquarium_scene.transform);

                fish fish_model = FishingManager.instance.get_fish(data.fish_id);
                fish_model.gameObject.SetActive(true);
                fish_model.transform.SetParent(current_fish_prop.transform);
                // The chained assignment zeroes both the local position and the local rotation.
                fish_model.transform.localPosition = fish_model.transform.localEulerAngles = Vector3.zero;

                current_fish_prop.transform.position = start_target.transform.position;

                // A discovered fish is white and scaled by length/36, so an 18-inch fish appears
                // at half scale. An undiscovered fish is a black silhouette at unit scale. The
                // color goes on sharedMaterial, so every renderer using that material changes with
                // it.
                if (current_fish.discovered)
                {
                    fish_model.mesh_renderer.sharedMaterial.color = Color.white;
                    fish_model.transform.localScale = Vector3.one * (data.length / 36);
                }
                else
                {
                    fish_model.mesh_renderer.sharedMaterial.color = Color.black;
                    fish_model.transform.localScale = Vector3.one;
                }

                // camera_target is parented to the prop to get the center bone's offset in prop
                // space, then moved under center_target with the same local offset.
                camera_target.transform.SetParent(current_fish_prop.transform);
                camera_target.transform.position = fish_model.center_bone.position;
                Vector3 pos = camera_target.transform.localPosition;
                camera_target.transform.SetParent(center_target);
                camera_target.transform.localPosition = pos;

                current_fish_prop.set_target(center_target, false);
                current_fish_prop.fish = fish_model;
                // Distance is 0.618 times the length of the scale vector. At unit scale the
                // magnitude is about 1.732, which gives about 1.07.
                framingTransposer.m_CameraDistance = Mathf.Max(0.0f, 0.618f * fish_model.transform.localScale.magnitude);
            }
            catch { }

            // Weight, length and gear are shown only for discovered records.
            if (current_fish.discovered)
            {
                fish_data.SetActive(true);

                // For example, a weight of 12.5 shows as "12.500 lbs".
                weight.text = string.Format("{0:0.000} lbs", data.weight);
                length.text = string.Format("{0:0.000} inches", data.length);

                // Each gear label falls back to "-" when its id is not in gear_dictionary or when
                // the lookup throws.
                try { if (FishingManager.instance.gear_dictionary.ContainsKey(data.reel_id)) { reel.text = FishingManager.instance.gear_dictionary[data.reel_id].title; } else { reel.text = "-"; }} catch { reel.text = "-"; }
                try { if (FishingManager.instance.gear_dictionary.ContainsKey(data.rod_id)) { rod.text = FishingManager.instance.gear_dictionary[data.rod_id].title; } else { rod.text = "-"; }} catch { rod.text = "-"; }
                try { if (FishingManager.instance.gear_dictionary.ContainsKey(data.lure_id)) { lure.text = FishingManager.instance.gear_dictionary[data.lure_id].title; } else { lure.text = "-"; }} catch { lure.text = "-"; }
                try { if (FishingManager.instance.gear_dictionary.ContainsKey(data.line_id)) { line.text = FishingManager.instance.gear_dictionary[data.line_id].title; } else { line.text = "-"; }} catch { line.text = "-"; }
            }
        }
    }
}
