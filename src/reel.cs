/*
 * Exposes the reel's part references for other code to drive, and tints the line on the spool.
 */
using UnityEngine;

public class reel : MonoBehaviour {
    public Transform handle,spinner;
    public Animator guide,arc;

    public Transform spool;
    public Transform drag;
    public Transform line_spool;
    public Transform cast_spin;
    public Transform cast_spin_line_pt;
    public Transform[] line_pts;

    public MeshRenderer line_spool_renderer;

    public void setColor(Color c) {
        // Setting .material gives this renderer its own material copy, so other renderers sharing
        // the material keep their colour.
        line_spool_renderer.material.color=c;
    }
}
