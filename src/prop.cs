/*
 * Represents a hangable model. load shows it under a given transform, places it at that
 * transform's origin and scales it uniformly. unload hides it together with its optional secondary
 * copy, and set_color tints every listed renderer.
 */
using UnityEngine;
using Obi;

public class prop : MonoBehaviour
{
    public bool independent;
    public prop secondary;
    public MeshRenderer[] mesh_renderers;

    public void load(Transform t, float scale)
    {
        gameObject.SetActive(true);
        transform.SetParent(t);

        // The chained assignment zeroes local position and local rotation together, so the prop
        // sits exactly on the attach point.
        transform.localPosition = transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one * scale;
    }

    public void generate_secondary()
    {
        if (secondary == null)
        {
            // Clones this whole GameObject only once. Later calls keep the existing copy.
            secondary = Instantiate(gameObject).GetComponent<prop>();

        }
    }

    public void unload()
    {
        gameObject.SetActive(false);

        if (secondary != null)
        {
            secondary.gameObject.SetActive(false);
        }
    }

    public void set_color(Color c)
    {
        for (int i = 0; i < mesh_renderers.Length; i++)
        {
            mesh_renderers[i].material.color = c;
            mesh_renderers[i].material.SetColor("_AlbedoColor", c);
            // The color is written to the main color and both named shader properties, with
            // emission at a quarter of the color.
            mesh_renderers[i].material.SetColor("_EmissionColor", c * 0.25f);
        }
    }
}
