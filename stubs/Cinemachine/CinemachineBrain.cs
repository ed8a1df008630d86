// Stands in for Cinemachine 2's CinemachineBrain: puts its camera where the live virtual camera is, blending on a change.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);

        private CinemachineVirtualCameraBase live;
        private Vector3 blend_from_position;
        private Quaternion blend_from_rotation;
        private float blend_elapsed;
        private float blend_time;

        /// <summary>The enabled virtual camera of highest priority; the last enabled among equals.</summary>
        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase best = null;
                foreach (CinemachineVirtualCameraBase c in CinemachineVirtualCameraBase.active_cameras)
                    if (c != null && c.isActiveAndEnabled && (best == null || c.m_Priority >= best.m_Priority)) best = c;
                return best;
            }
        }

        void LateUpdate()
        {
            CinemachineVirtualCameraBase cam = ActiveVirtualCamera;
            if (cam == null) { live = null; return; }
            if (cam != live)
            {
                blend_from_position = transform.position;
                blend_from_rotation = transform.rotation;
                blend_time = live == null || m_DefaultBlend.m_Style == CinemachineBlendDefinition.Style.Cut ? 0f : m_DefaultBlend.m_Time;
                blend_elapsed = 0f;
                live = cam;
            }
            cam.update_state(Time.deltaTime);
            blend_elapsed += Time.deltaTime;
            // The blend is linear for every style but Cut; Cinemachine eases an EaseInOut blend
            // along a curve rather than moving at constant speed.
            float t = blend_time > 0f ? Mathf.Clamp01(blend_elapsed / blend_time) : 1f;
            transform.position = Vector3.Lerp(blend_from_position, cam.transform.position, t);
            transform.rotation = Quaternion.Slerp(blend_from_rotation, cam.transform.rotation, t);
        }
    }
}
