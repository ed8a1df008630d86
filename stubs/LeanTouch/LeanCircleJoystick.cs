// Stands in for Lean Touch's LeanCircleJoystick: a knob dragged inside a circle; ScaledValue is its offset over the radius.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lean.Touch
{
    public class LeanCircleJoystick : MonoBehaviour
    {
        /// <summary>The knob that moves with the finger.</summary>
        [SerializeField] private RectTransform targetTransform;
        /// <summary>How far from the centre, in local units, the knob can go.</summary>
        public float Radius = 100f;
        [SerializeField] private Vector2 scaledValue;

        public RectTransform TargetTransform { get { return targetTransform; } set { targetTransform = value; } }
        /// <summary>Knob offset divided by Radius: each axis in -1..1.</summary>
        public Vector2 ScaledValue => scaledValue;

        /// <summary>Moves the knob under the pointer, kept inside the circle, and refreshes ScaledValue.</summary>
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, null, out local)) return;
            if (targetTransform != null) targetTransform.anchoredPosition = Vector2.ClampMagnitude(local, Radius);
            UpdateScaledValue();
        }

        /// <summary>Recomputes ScaledValue from where the knob is now.</summary>
        public void UpdateScaledValue()
        {
            scaledValue = targetTransform != null && Radius > 0f
                ? Vector2.ClampMagnitude(targetTransform.anchoredPosition / Radius, 1f) : Vector2.zero;
        }
    }
}
