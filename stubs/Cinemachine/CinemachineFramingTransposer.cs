// Stands in for Cinemachine 2's CinemachineFramingTransposer: keeps its Follow target at a distance in front of the camera.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_CameraDistance = 10f;
        [Range(-0.5f, 1.5f)] public float m_ScreenX = 0.5f;
        [Range(-0.5f, 1.5f)] public float m_ScreenY = 0.5f;

        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Body;

        /// <summary>Backs the camera away from the target along its view direction.</summary>
        public override void apply(Transform cam, Transform follow, Transform look_at)
        {
            if (follow == null) return;
            cam.position = follow.position - cam.rotation * Vector3.forward * m_CameraDistance;
        }
    }
}
