/*
 * Holds the language, music, sound and purchase settings in one static Options object shared by
 * every OptionsModel instance, with Load and Save moving it to and from PlayerPrefs. The static
 * getters and GetOptionsInstance read that same object, so edits made through the returned
 * instance show up in the getters at once and are persisted on the next Save.
 */
using UnityEngine;

namespace Velterel.Model
{
public class Options
{
    public LocalizationLanguage LocalizationLanguage { get; set; }
    public bool MusicEnabled { get; set; }
    public bool SoundEnabled { get; set; }
    public bool PurchasesEnabled { get; set; }
}

public class OptionsModel : IOptionsModel
{
    private const string LanguageKey = "language";
    private const string MusicKey = "music";
    private const string SoundKey = "sound";
    private const string PurchasesKey = "OptionsModel_Purchases";

    /// <summary>
    /// Until Load runs, this object holds type defaults: every flag is false and the language is
    /// the enum value 0.
    /// </summary>
    private static Options OptionsInstance = new Options();

    void IOptionsModel.Load()
    {
        OptionsInstance.LocalizationLanguage = (LocalizationLanguage)PlayerPrefs.GetInt(LanguageKey, 0);
        // Absent keys leave music, sound and purchases enabled and the language at enum value 0.
        OptionsInstance.MusicEnabled = PlayerPrefs.GetInt(MusicKey, 1) == 1;
        OptionsInstance.SoundEnabled = PlayerPrefs.GetInt(SoundKey, 1) == 1;
        OptionsInstance.PurchasesEnabled = PlayerPrefs.GetInt(PurchasesKey, 1) == 1;
    }

    void IOptionsModel.Save()
    {
        PlayerPrefs.SetInt(LanguageKey, (int)OptionsInstance.LocalizationLanguage);
        PlayerPrefs.SetInt(MusicKey, OptionsInstance.MusicEnabled ? 1 : 0);
        PlayerPrefs.SetInt(SoundKey, OptionsInstance.SoundEnabled ? 1 : 0);
        PlayerPrefs.SetInt(PurchasesKey, OptionsInstance.PurchasesEnabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static LocalizationLanguage LocalizationLanguage { get { return OptionsInstance.LocalizationLanguage; } }
    public static bool MusicEnabled { get { return OptionsInstance.MusicEnabled; } }
    public static bool SoundEnabled { get { return OptionsInstance.SoundEnabled; } }
    public static bool PurchasesEnabled { get { return OptionsInstance.PurchasesEnabled; } }

    Options IOptionsModel.GetOptionsInstance()
    {
        return OptionsInstance;
    }
}
}
