// Stand-in for TextMeshPro's TMPro.TMP_Text.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Sizes come from fixed per-character and per-line em ratios; TextMeshPro measures the
        /// font's actual glyphs, kerning and line metrics.
        /// </summary>
        const float char_width_em = 0.5f, line_height_em = 1.2f;
        static readonly Regex tags = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }

        string[] plain_lines() => string.IsNullOrEmpty(m_text) ? new string[0] : tags.Replace(m_text, "").Split('\n');

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in plain_lines()) longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
                return longest * char_width_em * m_fontSize;
            }
        }

        public float preferredHeight => plain_lines().Length * line_height_em * m_fontSize;
    }
}
