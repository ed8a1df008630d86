// Stand-in for TextMeshPro's TMPro.TMP_FontAsset.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }
}
