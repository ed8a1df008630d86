// Stands in for UI Extensions' KnobFloatValueEvent: the event a UI_Knob raises with its new value.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    [Serializable]
    public class KnobFloatValueEvent : UnityEvent<float> { }
}
