// Stand-in for ArabicSupport (the Unity plugin that reshapes Arabic text): written for this project from its callers.
// No served package reshapes Arabic, so Fix hands the text back unchanged.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str)
        {
            return str;
        }
    }
}
