/*
 * Runs each newline-separated line through ArabicSupport.ArabicFixer.Fix on its own and rejoins
 * them with "\n", so the fixer never sees a line break.
 */
namespace Velterel.Model {
    public static class ArabicSupportWrapper
    {
        public static string Fix(this string text)
        {
			string result = string.Empty;
			string delimeter = "\n";
            string[] textParts = text.Split(delimeter[0]);
            for (int i = 0; i < textParts.Length; i++)
            {
				result += ArabicSupport.ArabicFixer.Fix(textParts[i]) + (i < textParts.Length - 1 ? delimeter : string.Empty);
			}
			return result;
        }
    }
}
