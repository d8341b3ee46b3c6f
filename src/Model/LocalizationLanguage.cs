namespace Velterel.Model
{
    // Stored as int in PlayerPrefs; 0 is the default (no language chosen yet), the flags of LanguagesPanel start at 1.
    public enum LocalizationLanguage
    {
        NotSelected,
        English_US,
        English_UK,
        French,
        German,
        Italian,
        Portuguese,
        Spanish,
        SpanishLatam,
        Arabic,
        Hindi,
        Indonesian,
        Japanese,
        Malayalam,
        Russian,
        Turkish,
        Vietnamese,
        Chinese,
        Filipino
    }
}
