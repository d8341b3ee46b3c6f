// Stand-in for TextMeshPro (TMPro, Unity's text package): TMP_Text and its two components as holders of their values. Written for this project from its callers.
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, TopRight = 260, Left = 513, Right = 516, BottomLeft = 1025, BottomRight = 1028,
        BaselineLeft = 2049, BaselineRight = 2052, MidlineLeft = 4097, MidlineRight = 4100, CaplineLeft = 8193, CaplineRight = 8196
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        public float alpha
        {
            get { return color.a; }
            set { var c = color; c.a = value; color = c; }
        }

        // Without font metrics there is no line breaking: the text makes one line.
        public TMP_TextInfo GetTextInfo(string text) { return new TMP_TextInfo { lineInfo = new[] { new TMP_LineInfo { characterCount = text.Length } } }; }
    }

    public class TMP_TextInfo
    {
        public TMP_LineInfo[] lineInfo;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
