// Stands in for Cinemachine 2's CinemachineVirtualCameraBase: priority, targets and the set of live virtual cameras.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;
        public Transform m_LookAt;
        public Transform m_Follow;

        internal static readonly List<CinemachineVirtualCameraBase> active_cameras = new List<CinemachineVirtualCameraBase>();

        public Transform LookAt { get { return m_LookAt; } set { m_LookAt = value; } }
        public Transform Follow { get { return m_Follow; } set { m_Follow = value; } }
        public int Priority { get { return m_Priority; } set { m_Priority = value; } }

        protected virtual void OnEnable()
        {
            active_cameras.Remove(this);
            active_cameras.Add(this); // last enabled wins among equal priorities
        }

        protected virtual void OnDisable()
        {
            active_cameras.Remove(this);
        }

        /// <summary>Places this virtual camera's transform for the current frame.</summary>
        public abstract void update_state(float delta_time);

        protected void aim_at(Transform target)
        {
            if (target == null) return;
            Vector3 dir = target.position - transform.position;
            if (dir.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }
}
