// Stands in for Final IK's IKEffector: pulls a bone toward a target by position and rotation weights.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKEffector
    {
        public Transform bone;
        public Transform target;
        [Range(0f, 1f)] public float positionWeight;
        [Range(0f, 1f)] public float rotationWeight;

        public void apply()
        {
            if (bone == null || target == null) return;
            bone.position = Vector3.Lerp(bone.position, target.position, Mathf.Clamp01(positionWeight));
            bone.rotation = Quaternion.Slerp(bone.rotation, target.rotation, Mathf.Clamp01(rotationWeight));
        }
    }
}
