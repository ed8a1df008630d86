// Stands in for Final IK's IKSolverLookAt: turns a head bone toward a target by a weight.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverLookAt
    {
        public Transform head;
        public Transform target;
        [Range(0f, 1f)] public float IKPositionWeight = 1f;

        public void update()
        {
            if (head == null || target == null) return;
            Vector3 dir = target.position - head.position;
            if (dir.sqrMagnitude < 1e-8f) return;
            head.rotation = Quaternion.Slerp(head.rotation, Quaternion.LookRotation(dir, Vector3.up), Mathf.Clamp01(IKPositionWeight));
        }
    }
}
