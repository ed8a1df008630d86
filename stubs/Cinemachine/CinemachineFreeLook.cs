// Stands in for Cinemachine 2's CinemachineFreeLook: orbits its Follow target on three rigs driven by two input axes.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        [Serializable]
        public struct Orbit
        {
            public float m_Height;
            public float m_Radius;
            public Orbit(float h, float r) { m_Height = h; m_Radius = r; }
        }

        public LensSettings m_Lens = LensSettings.Default;
        /// <summary>Heading around the target, in degrees.</summary>
        public AxisState m_XAxis = new AxisState(-180f, 180f, true, 300f, "Mouse X");
        /// <summary>0 = bottom rig, 0.5 = middle rig, 1 = top rig.</summary>
        public AxisState m_YAxis = new AxisState(0f, 1f, false, 2f, "Mouse Y");
        /// <summary>Top, middle and bottom rigs.</summary>
        public Orbit[] m_Orbits = { new Orbit(4.5f, 1.75f), new Orbit(2.5f, 3f), new Orbit(0.4f, 1.3f) };

        public override void update_state(float delta_time)
        {
            m_XAxis.Update(delta_time);
            m_YAxis.Update(delta_time);
            if (m_Follow == null || m_Orbits.Length < 3) return;
            float y = m_YAxis.Value;
            Orbit a = y >= 0.5f ? m_Orbits[1] : m_Orbits[2];
            Orbit b = y >= 0.5f ? m_Orbits[0] : m_Orbits[1];
            float t = y >= 0.5f ? (y - 0.5f) * 2f : y * 2f;
            float height = Mathf.Lerp(a.m_Height, b.m_Height, t);
            float radius = Mathf.Lerp(a.m_Radius, b.m_Radius, t);
            transform.position = m_Follow.position + Quaternion.Euler(0f, m_XAxis.Value, 0f) * new Vector3(0f, height, -radius);
            aim_at(m_LookAt != null ? m_LookAt : m_Follow);
        }
    }
}
