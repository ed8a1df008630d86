// Stand-in for the Unity engine's UnityEngine.UI.Graphic.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;

        // Nothing is drawn here, so there is no mesh or material to rebuild.
        public virtual void SetAllDirty() { }
    }
}
