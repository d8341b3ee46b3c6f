/*
 * Prepares localized strings for right-to-left display on uGUI Text, TextMeshPro and TextMesh.
 * Each SetFor overload first turns left anchors into their right counterparts. For Text and
 * TMP_Text it then lays the raw string out once, finds the shortest line the component produced,
 * re-wraps the string at spaces to that width with explicit newlines, and applies the Fix
 * extension before assigning. TextMesh gets only the anchor change and Fix, with no re-wrapping.
 * SetSimpleOrArab takes this path only when the current language is Arabic.
 */
using Velterel.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Components
{
    public static class ArabicLabelsUtil
    {
        #region API
        /// <summary>
        /// For other languages the string is assigned unchanged and the alignment is left alone.
        /// </summary>
        public static void SetSimpleOrArab(this Text text, string localized)
        {
            if (LocalizationModel.CurrentLanguage == LocalizationLanguage.Arabic)
            {
                SetFor(text, localized);
            }
            else
            {
                text.text = localized;
            }
        }

        /// <summary>
        /// Applies right-to-left processing whatever the current language is.
        /// </summary>
        public static void SetFor(Text text, string localized)
        {
            SetForImpl(text, localized);
        }

        public static void SetFor(TMP_Text tmpText, string localized)
        {
            SetForImpl(tmpText, localized);
        }

        public static void SetFor(TextMesh textMesh, string localized)
        {
            SetForImpl(textMesh, localized);
        }
        #endregion

        #region Private / implementation
        private static void SetForImpl(Text text, string localized)
        {
            ChangeAlignmentIfNeed(text);
            var color = text.color;
            // Hides the text while the raw string is laid out for measuring; the original color is
            // put back once the wrapped text is set.
            text.color = Color.clear;

            text.text = localized;
            // Forces a layout pass so cachedTextGenerator holds the lines of the raw string.
            Canvas.ForceUpdateCanvases();
            var gen = text.cachedTextGenerator;
            int length = localized.Length;
            var lines = gen.GetLinesArray();
            // Keeps the smallest character count of every line except the last, taken from
            // differences of start indexes. Lines starting at 0, 12 and 22 give min(length, 12,
            // 10) = 10. A single line leaves the full length, and Wrap then adds no breaks.
            for (int i = 0; i < lines.Length - 1; i++)
            {
                length = Mathf.Min(length, lines[i + 1].startCharIdx - lines[i].startCharIdx);
            }

            var wrapped = Wrap(localized, length);
            // Wrapping is done on the raw string before Fix, so the break positions come from the
            // measured raw lines.
            text.text = wrapped.Fix();
            text.color = color;
        }

        private static void SetForImpl(TMP_Text tmpText, string localized)
        {
            ChangeAlignmentIfNeed(tmpText);
            TMP_TextInfo textInfo = tmpText.GetTextInfo(localized);

            int count = localized.Length;
            // Same rule as for Text, using each line's characterCount and skipping the last line.
            for (int i = 0; i < textInfo.lineInfo.Length - 1; i++)
            {
                count = Mathf.Min(count, textInfo.lineInfo[i].characterCount);
            }

            var wrapped = Wrap(localized, count);
            tmpText.text = wrapped.Fix();
        }

        private static void SetForImpl(TextMesh textMesh, string localized)
        {
            ChangeAlignmentIfNeed(textMesh);
            textMesh.text = localized.Fix();
        }

        /// <summary>
        /// Greedy word wrap over words split on single spaces. Every word except the last keeps a
        /// trailing space. When the running count passes minCharacters, a newline goes before the
        /// word and the count restarts from it. With limit 6, "ab cd ef" builds "ab " (3), then "cd
        /// " (6), then "ef" makes 8, which is over 6, giving "ab cd \nef". A first word longer than
        /// the limit gets a leading newline.
        /// </summary>
        private static string Wrap(string text, int minCharacters)
        {
            var result = string.Empty;

            var words = text.Split(' ');
            var length = 0;
            for (var i = 0; i < words.Length; i++)
            {
                var word = words[i];
                var isEnding = i == words.Length - 1;
                var space = isEnding ? string.Empty : " ";
                length += (word.Length + space.Length);
                if (length > minCharacters)
                {
                    result += "\n" + word + space;
                    length = (word.Length + space.Length);
                }
                else
                {
                    result += word + space;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the three left anchors are mirrored; center, right and any other anchor stay as
        /// they are.
        /// </summary>
        private static void ChangeAlignmentIfNeed(Text text)
        {
            text.alignment = text.alignment == TextAnchor.LowerLeft ? TextAnchor.LowerRight
                : text.alignment == TextAnchor.MiddleLeft ? TextAnchor.MiddleRight
                : text.alignment == TextAnchor.UpperLeft ? TextAnchor.UpperRight
                : text.alignment;
        }

        /// <summary>
        /// The six left-aligned TMP options map to their right versions; every other option is
        /// kept.
        /// </summary>
        private static void ChangeAlignmentIfNeed(TMP_Text tmpText)
        {
            tmpText.alignment = tmpText.alignment == TextAlignmentOptions.BaselineLeft ? TextAlignmentOptions.BaselineRight
                : tmpText.alignment == TextAlignmentOptions.BottomLeft ? TextAlignmentOptions.BottomRight
                : tmpText.alignment == TextAlignmentOptions.CaplineLeft ? TextAlignmentOptions.CaplineRight
                : tmpText.alignment == TextAlignmentOptions.Left ? TextAlignmentOptions.Right
                : tmpText.alignment == TextAlignmentOptions.MidlineLeft ? TextAlignmentOptions.MidlineRight
                : tmpText.alignment == TextAlignmentOptions.TopLeft ? TextAlignmentOptions.TopRight
                : tmpText.alignment;
        }

        private static void ChangeAlignmentIfNeed(TextMesh textMesh)
        {
            textMesh.anchor = textMesh.anchor == TextAnchor.LowerLeft ? TextAnchor.LowerRight
                : textMesh.anchor == TextAnchor.MiddleLeft ? TextAnchor.MiddleRight
                : textMesh.anchor == TextAnchor.UpperLeft ? TextAnchor.UpperRight
                : textMesh.anchor;
        }
        #endregion
    }
}
