// Stand-in for TextMeshPro: a text graphic with a font asset, a style and a plain line layout
// (lines split at newlines; no wrapping by width), which is what ForceMeshUpdate reports.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum FontStyles { Normal = 0, Bold = 1 }

    public class TMP_FontAsset : Object
    {
        public TMP_FontAsset(string name) { this.name = name; }
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int characterCount;
    }

    public class TMP_TextInfo
    {
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
    }

    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string m_text = "";
        public TMP_FontAsset font;
        public FontStyles fontStyle;
        public bool enableWordWrapping = true;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text { get => m_text; set => m_text = value ?? ""; }

        public void ForceMeshUpdate()
        {
            var lines = new List<TMP_LineInfo>();
            int start = 0;
            foreach (var line in m_text.Split('\n'))
            {
                lines.Add(new TMP_LineInfo { firstCharacterIndex = start, characterCount = line.Length });
                start += line.Length + 1;
            }
            textInfo.lineInfo = lines.ToArray();
        }
    }
}
