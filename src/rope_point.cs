/*
 * Marks a rope end; two_point_rope reads end_pt's position.
 */
using UnityEngine;

public class rope_point : MonoBehaviour
{
    public Transform end_pt;
    public Rigidbody root_rb;
}
