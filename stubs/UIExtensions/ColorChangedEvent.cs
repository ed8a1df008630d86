// Stands in for UI Extensions' ColorChangedEvent: the event a colour picker raises with its new colour.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }
}
