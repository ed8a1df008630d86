// Stand-in for TextMeshPro's TMPro.TextMeshPro (text in the 3D world).
namespace TMPro
{
    public class TextMeshPro : TMP_Text { }
}
