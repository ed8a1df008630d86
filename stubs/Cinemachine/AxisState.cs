// Stands in for Cinemachine 2's AxisState: an input-driven axis value (free-look orbit angle and height).
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct AxisState
    {
        public float Value;
        public float m_MaxSpeed;
        public string m_InputAxisName;
        public float m_InputAxisValue;
        public float m_MinValue;
        public float m_MaxValue;
        public bool m_Wrap;

        public AxisState(float min, float max, bool wrap, float max_speed, string axis_name)
        {
            Value = 0f; m_MinValue = min; m_MaxValue = max; m_Wrap = wrap;
            m_MaxSpeed = max_speed; m_InputAxisName = axis_name; m_InputAxisValue = 0f;
        }

        /// <summary>Reads the named input through CinemachineCore.GetInputAxis and moves the value; no name, no input.</summary>
        public void Update(float delta_time)
        {
            if (!string.IsNullOrEmpty(m_InputAxisName) && CinemachineCore.GetInputAxis != null)
            {
                m_InputAxisValue = CinemachineCore.GetInputAxis(m_InputAxisName);
                Value += m_InputAxisValue * m_MaxSpeed * delta_time;
            }
            float range = m_MaxValue - m_MinValue;
            if (m_Wrap && range > 0f)
            {
                while (Value > m_MaxValue) Value -= range;
                while (Value < m_MinValue) Value += range;
            }
            else Value = Mathf.Clamp(Value, m_MinValue, m_MaxValue);
        }
    }
}
