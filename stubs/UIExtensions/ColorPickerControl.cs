// Stands in for UI Extensions' ColorPickerControl: holds the picked colour; setting CurrentColor raises onValueChanged.
namespace UnityEngine.UI.Extensions.ColorPicker
{
    public class ColorPickerControl : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.red;
        public ColorChangedEvent onValueChanged = new ColorChangedEvent();

        public Color CurrentColor
        {
            get { return _color; }
            set
            {
                if (_color == value) return;
                _color = value;
                onValueChanged.Invoke(_color);
            }
        }
    }
}
