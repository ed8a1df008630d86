/*
 * Places a cloth flag on a target's pose and scale at load time, then copies the target's rotation
 * and position each frame until detach. Both load overloads reset the cloth, and they change the
 * texture only when a material_flag is given.
 */
using UnityEngine;

public class flag : MonoBehaviour
{
    public SkinnedMeshRenderer mesh_renderer;
    public Cloth cloth;
    public Transform target;

    public void load(Transform t, material_flag material_flag)
    {
        gameObject.SetActive(true);

        target = t;
        transform.eulerAngles = target.eulerAngles;
        transform.position = target.position;
        transform.localScale = target.lossyScale;

        load(material_flag);
    }

    public void load(material_flag material_flag)
    {
        // The cloth is switched off and its object deactivated and reactivated before the cloth is
        // enabled again at the new pose.
        cloth.enabled = false;
        cloth.gameObject.SetActive(false);
        cloth.gameObject.SetActive(true);
        cloth.enabled = true;

        if (material_flag != null)
        {
            // Using material rather than sharedMaterial makes the texture change apply to this
            // renderer only.
            mesh_renderer.material.mainTexture = material_flag.texture;
        }
    }

    public void detach() { target = null; }

    public void Update()
    {
        if (target != null)
        {
            transform.eulerAngles = target.eulerAngles;
            transform.position = target.position;
        }
    }
}
