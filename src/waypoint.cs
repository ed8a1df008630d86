/*
 * Moves a marker onto its pin each frame. While tracking, a pin 4000 or more units from the rig
 * camera's target is drawn at 4000 units along the line toward it.
 */
using UnityEngine;

public class waypoint : MonoBehaviour
{
    public int index;
    public pin pin;
    public Color color;
    public MeshRenderer mesh_renderer;

    public Vector3 delta;
    public bool tracking;

    public void set_color(Color c)
    {
        color = c;
        Color tint = c;
        tint.a = 0.5f;
        // The color field keeps the colour as passed, while the shader's _TintColor gets a copy at
        // alpha 0.5 on this renderer's own material instance.
        mesh_renderer.material.SetColor("_TintColor", tint);
    }

    public void Update()
    {
        if (tracking)
        {
            delta = pin.transform.position - GameManager.instance.rig_camera.target.position;
            if (delta.magnitude >= 4000)
            {
                // For example, a pin 10000 units away along x puts the marker 4000 units along x
                // from the target.
                transform.position = GameManager.instance.rig_camera.target.position + delta.normalized * 4000;
            }
            else
            {
                transform.position = pin.transform.position;
            }
        }
        else
        {
            transform.position = pin.transform.position;
        }
    }
}
