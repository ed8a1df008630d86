// Stands in for Cinemachine 2's CinemachineTransposer: keeps the camera at an offset from its Follow target.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);

        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Body;

        /// <summary>The offset turns with the target's heading.</summary>
        public override void apply(Transform cam, Transform follow, Transform look_at)
        {
            if (follow == null) return;
            cam.position = follow.position + Quaternion.Euler(0f, follow.eulerAngles.y, 0f) * m_FollowOffset;
        }
    }
}
