// Stands in for UI Extensions' UI_Knob: a rotary knob whose value the game sets; a new value raises OnValueChanged.
namespace UnityEngine.UI.Extensions
{
    public class UI_Knob : Selectable
    {
        public float knobValue;
        public KnobFloatValueEvent OnValueChanged = new KnobFloatValueEvent();

        public void SetValue(float value)
        {
            knobValue = value;
            OnValueChanged.Invoke(knobValue);
        }
    }
}
