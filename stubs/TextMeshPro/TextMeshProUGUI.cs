// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI (UI text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text { }
}
