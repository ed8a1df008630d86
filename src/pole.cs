/*
 * Bends a jointed rod model toward a physics-driven bend target. load_metadata() records each
 * joint's rest position, its distance from the rod origin and a bend weight. Each call to
 * update_deflection() then offsets every joint by the world gap between the bent and straight
 * reference rods, scaled by that weight. It keeps each joint at its rest distance and aims the
 * joints along the chain. load_metadata() must run before update_deflection(), which also needs at
 * least two joints.
 */
using System.Collections.Generic;
using UnityEngine;

public class pole : MonoBehaviour {

    //Constant
    public int length;
    public float rope_length;

    //Rod
    public Transform[] line_pts;
    public Transform[] joints;

    //Runtime
    public Vector3 rod_delta;
    /// <summary>
    /// Rest local positions, rest distances from the rod origin and bend weights, one entry per
    /// joint, all built by load_metadata().
    /// </summary>
    public List<Vector3> original_positions;
    public List<float> original_radius;
    public List<float> rod_w_ratio;
    public float calculated_length;
    public float precomp_A;
    public float precomp_B;
    public int count;

    //optimization
    public Vector3 temp;
    public Vector3 temp_2;

    public void load_metadata() {

        // Runs only once: a non-empty weight list means the data is already built, so later calls
        // change nothing.
        if (rod_w_ratio == null || rod_w_ratio.Count == 0) {
            // Rod length is taken as the tip joint's distance from the rod origin.
            calculated_length = joints[joints.Length - 1].localPosition.magnitude;
            
            //optimization
            precomp_A = 3f * calculated_length;
            precomp_B = 2f * (calculated_length * calculated_length * calculated_length);
            
            rod_w_ratio = new List<float>();
            original_radius = new List<float>();
            original_positions = new List<Vector3>();
            
            float radius = 0f;
            
            count = joints.Length;

            for (int i = 0; i < count; i++) {
                original_positions.Add(joints[i].localPosition);

                radius = joints[i].localPosition.magnitude;
                original_radius.Add(radius);

                // The weight r²(3L − r)/(2L³) rises from 0 at the origin to 1 at the tip. With r =
                // L/2 it is 0.3125, so a mid joint moves about a third as far as the tip.
                rod_w_ratio.Add((radius * radius) * (precomp_A - radius) / precomp_B);
            }
        }
    }

    public void update_deflection() {

        // Only lengths 6, 9 and 12 pick a reference pair; any other length keeps the rod_delta
        // from the previous call.
        switch (length) {
            case 6:
            rod_delta = GameManager.instance.rig_fishing.bend_rb_pole_6.transform.position - GameManager.instance.rig_fishing.normal_pole_6.transform.position;
            break;
            case 9:
            rod_delta = GameManager.instance.rig_fishing.bend_rb_pole_9.transform.position - GameManager.instance.rig_fishing.normal_pole_9.transform.position;
            break;
            case 12:
            rod_delta = GameManager.instance.rig_fishing.bend_rb_pole_12.transform.position - GameManager.instance.rig_fishing.normal_pole_12.transform.position;
            break;
        }

        
        // Up vector passed to LookAt below.
        temp = -transform.forward;
        
        // Each joint is reset to rest, pushed in world space by its weighted share of rod_delta,
        // then rescaled so its distance from the rod origin stays at the rest radius. This bends
        // the rod without stretching it. Each joint after the first makes the previous one look at
        // it.
        for (int i = 0; i < count; i++) {

            //unroll
            joints[i].localPosition = original_positions[i];

            //apply deformation
            joints[i].position += rod_delta * rod_w_ratio[i];
            
            //normalize
            joints[i].localPosition = joints[i].localPosition.normalized * original_radius[i];

            //look
            if (i - 1 >= 0)
                joints[i - 1].LookAt(joints[i], temp);
        }

        // The tip has no next joint to look at, so it copies the rotation of the joint before it.
        joints[count - 1].localEulerAngles = joints[count - 2].localEulerAngles;

    }
}
