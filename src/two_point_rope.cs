/*
 * Draws a line between two rope_point ends every frame while connected. attach sets both ends and
 * marks the rope connected, while snap only clears the flag, so the last drawn line stays as it
 * was. Curved mode samples a quadratic Bézier with sag_pt as its control point and widens the end
 * with the span. Straight mode sets just two positions. delta, direction and current_distance are
 * recomputed each connected frame and kept as public values.
 */
using UnityEngine;

public class two_point_rope : MonoBehaviour
{
    [Header("Settings")]
    public bool is_curved_line;
    public float max_distance;
    public float max_tension;

    [Header("References")]
    public LineRenderer line;
    public rope_point root_controller;
    public rope_point child_controller;
    public Transform projected_point;
    public int bezier_vertex_count;
    public Transform sag_pt;

    [Header("Variables")]
    public bool connected = false;
    public Vector3 delta;
    public Vector3 direction;
    public float current_tension;
    public float current_distance;

    public void snap()
    {
        connected = false;
    }

    public void attach(rope_point root, rope_point child)
    {
        connected = true;
        root_controller = root;
        child_controller = child;
    }

    private Vector3 temp_A;
    private Vector3 temp_B;
    private Vector3 bezierPoint;
    private int vertex_index = 0;
    public void Update()
    {
        if (connected)
        {
            delta = child_controller.end_pt.position - root_controller.end_pt.position;
            direction = delta.normalized;
            current_distance = delta.magnitude;

            if (current_distance > max_distance)
            {
            }

            if (is_curved_line)
            {
                vertex_index = 0;
                // Float steps can drift, so the bound allows half a step over 1 and Lerp clamps the
                // last point to the child end; with 10 vertices 11 points are set, and the
                // LineRenderer must have room for them.
                for (float ratio = 0; ratio <= 1 + 0.5f / bezier_vertex_count; ratio += 1.0f / bezier_vertex_count)
                {
                    // Lerping between the two lerps gives the quadratic Bézier point. With root
                    // (0,0,0), sag (5,-4,0), child (10,0,0) and ratio 0.5, A is (2.5,-2,0), B is
                    // (7.5,-2,0), and the point is (5,-2,0), half the sag depth.
                    temp_A = Vector3.Lerp(root_controller.end_pt.position, sag_pt.position, ratio);
                    temp_B = Vector3.Lerp(sag_pt.position, child_controller.end_pt.position, ratio);
                    bezierPoint = Vector3.Lerp(temp_A, temp_B, ratio);
                    line.SetPosition(vertex_index, bezierPoint);

                    vertex_index++;
                }
                // The end width grows linearly with the span: 35 units gives 0.1 and 70 gives 0.2.
                // The start width is not touched here.
                line.endWidth = 0.1f * (current_distance / 35);
            }
            else
            {
                // Straight mode writes only positions 0 and 1.
                line.SetPosition(0, root_controller.end_pt.position);
                line.SetPosition(1, child_controller.end_pt.position);
            }
        }
    }
}
