/*
 * Loads a localization table from JSON into a static map from a 30-character-truncated id to one
 * string per language, then picks the current language from the saved option or the device's
 * system language. The JSON comes from a file in the persistent data path when it exists,
 * otherwise from a Resources text asset. GetStringFor resolves ids against the static
 * CurrentLanguage and hands back the id itself when no entry is found, which is also what happens
 * before Init has loaded anything. SetCurrentLanguage fires OnLanguageChange on every call. All
 * state is static, so every instance shares one table and one current language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Com.Viperstudio.Utils;

namespace Velterel.Model
{
	public class LocalizationModel : ILocalizationModel
	{
		/// <summary>
		/// Starts as an empty delegate so SetCurrentLanguage can invoke it without a null check, as
		/// long as nobody assigns null to it.
		/// </summary>
		public static Action OnLanguageChange = delegate() {};
		
		/// <summary>
		/// Changed only through SetCurrentLanguage, which also raises OnLanguageChange.
		/// </summary>
		public static LocalizationLanguage CurrentLanguage { get; private set; }
		public static string CurrentLocale { get; private set; }
		/// <summary>
		/// Computed on each read, so it tracks CurrentLanguage; it is an empty string for
		/// NotSelected or any language without a case in LocalizationLanguageToLanguageCode.
		/// </summary>
		public static string CurrentLanguageCode {
			get {
				return LocalizationLanguageToLanguageCode(CurrentLanguage);
			}
		}

		/// <summary>
		/// Keys are ids cut to their first 30 characters, the same cut GetStringFor uses, so
		/// lookups match. Two ids that share their first 30 characters land on one key, and the one
		/// loaded later wins.
		/// </summary>
		static Dictionary<string, Dictionary<LocalizationLanguage, string>> LocalizationsByIds = new Dictionary<string, Dictionary<LocalizationLanguage, string>>();

		/// <summary>
		/// Loading comes first so that listeners notified by SetCurrentLanguage inside
		/// InitCurrentLanguage can already resolve strings.
		/// </summary>
		void ILocalizationModel.Init(LocalizationLanguage optionsLanguage)
		{
			LoadLocalization();
			InitCurrentLanguage(optionsLanguage);
		}

		/// <summary>
		/// These codes also name the voice-over folder checked by IsVOPackIntegrated. NotSelected
		/// and any unlisted value give an empty string.
		/// </summary>
		public static string LocalizationLanguageToLanguageCode(LocalizationLanguage language)
        {
            string languageCode = string.Empty;
            switch (language)
            {
                case LocalizationLanguage.English_US:
                    languageCode = "ENG";
                    break;
                    
                case LocalizationLanguage.English_UK:
                    languageCode = "ENG_UK";
                    break;
                    
                case LocalizationLanguage.French:
                    languageCode = "FR";
                    break;
                    
                case LocalizationLanguage.German:
                    languageCode = "GER";
                    break;
                    
                case LocalizationLanguage.Italian:
                    languageCode = "IT";
                    break;
                    
                case LocalizationLanguage.Portuguese:
                    languageCode = "POR";
                    break;
                    
                case LocalizationLanguage.Spanish:
                    languageCode = "SPA";
                    break;
                    
                case LocalizationLanguage.SpanishLatam:
                    languageCode = "SPA_LAT";
                    break;
                    
                case LocalizationLanguage.Arabic:
                    languageCode = "AR";
                    break;
                    
                case LocalizationLanguage.Hindi:
                    languageCode = "HI";
                    break;
                    
                case LocalizationLanguage.Indonesian:
                    languageCode = "ID";
                    break;
                    
                case LocalizationLanguage.Japanese:
                    languageCode = "JA";
                    break;
                    
                case LocalizationLanguage.Malayalam:
                    languageCode = "ML";
                    break;
                    
                case LocalizationLanguage.Russian:
                    languageCode = "RUS";
                    break;
                    
                case LocalizationLanguage.Turkish:
                    languageCode = "TR";
                    break;
                    
                case LocalizationLanguage.Vietnamese:
                    languageCode = "VI";
                    break;
                    
                case LocalizationLanguage.Chinese:
                    languageCode = "ZH";
                    break;
                    
                case LocalizationLanguage.Filipino:
                    languageCode = "FIL";
                    break;
                    
                default:
                    languageCode = string.Empty;
                    break;
            } 
            return languageCode;
        }

		/// <summary>
		/// Fires OnLanguageChange even when the language is unchanged.
		/// </summary>
		public static void SetCurrentLanguage(LocalizationLanguage language)
		{
			CurrentLanguage = language;
			OnLanguageChange();
		}

		/// <summary>
		/// Example: a 45-character id is looked up by its first 30 characters; if that key or the
		/// current language has no entry, the full 45-character id is returned. Stored text may
		/// contain a literal backslash followed by n, which becomes a real newline on every
		/// successful lookup.
		/// </summary>
		public static string GetStringFor(string localizationId)
        {
            // A null id throws here, because its Length is read.
            string shortId = localizationId.Length < 30 ? localizationId : localizationId.Substring(0, 30);
			if (LocalizationsByIds.ContainsKey(shortId) &&
				LocalizationsByIds[shortId].ContainsKey(CurrentLanguage))
			{
				string result = LocalizationsByIds[shortId][CurrentLanguage];
				return result.Replace("\\n", "\n");
			}

            return localizationId;
        }
        
        /// <summary>
        /// Looks for a ParentalGate asset under Sounds/VoiceOver/&lt;code&gt;. A language with an
        /// empty code yields the path Sounds/VoiceOver//ParentalGate.
        /// </summary>
        public static bool IsVOPackIntegrated(LocalizationLanguage language)
        {
            return Resources.Load("Sounds/VoiceOver/" + LocalizationLanguageToLanguageCode(language) + "/ParentalGate") != null;
        }

		void LoadLocalization()
		{
			// A file at this path takes precedence over the built-in resource, so a copy saved on
			// the device replaces the bundled table.
			string path = Application.persistentDataPath + "/localization.json.json";

			string dataAsJson = string.Empty;
            
			if ((File.Exists(path)))
			{
				StreamReader reader = File.OpenText(path);
				dataAsJson = reader.ReadToEnd();
				reader.Close();
			}
			else
			{
				// If no asset exists at this path, jsonFile is null and the ToString call below
				// throws.
				TextAsset jsonFile = (TextAsset)Resources.Load(Velterel.Constants.CommonPathes.Localization);
				dataAsJson = jsonFile.ToString();
			}

			LoadLocalization(dataAsJson);
		}

		/// <summary>
		/// Expects a JSON object with a "localization" array whose items each carry "id" and all
		/// eighteen language keys; an absent key throws on the indexer and stops the rest of the
		/// load.
		/// </summary>
		void LoadLocalization(string data)
		{
			TextReader localizationReader = new StringReader(data);
			
			object json = Json.Deserialize(localizationReader);

            Dictionary<string, object> dict = json as Dictionary<string, object>;

            List<object> localizationList = dict["localization"] as List<object>;

            for (int i = 0; i < localizationList.Count; i++)
            {
                Dictionary<string, object> item = localizationList[i] as Dictionary<string, object>;

                string localizationId = item["id"].ToString ();
				// Uses the same 30-character cut as GetStringFor, so the stored key and the lookup
				// key agree.
				localizationId = localizationId.Length < 30 ? localizationId : localizationId.Substring(0, 30);
				string ENG_US = item["en_us"].ToString ();
				string ENG_UK = item["en_uk"].ToString ();

				string PO = item["po"].ToString();
				string GE = item["ge"].ToString();
				string FR = item["fr"].ToString();
				string SP1 = item["sp_1"].ToString();
				string SP2 = item["sp_2"].ToString();
				string IT = item["it"].ToString();

				string AR = item["ar"].ToString();
				string HI = item["hi"].ToString();
				string ID = item["ind"].ToString();
				string JP = item["jp"].ToString();
				string ML = item["ml"].ToString();
				string RU = item["ru"].ToString();
				string TR = item["tr"].ToString();
				string VI = item["vi"].ToString();
				string ZH = item["zh"].ToString();
				string FIL = item["fil"].ToString();

				// A fresh dictionary replaces any earlier entry under the same truncated id, so
				// the Add calls below cannot hit duplicate keys, and the last duplicate in the
				// file wins.
				LocalizationsByIds[localizationId] = new Dictionary<LocalizationLanguage, string>();
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.English_UK, ENG_UK);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.English_US, ENG_US);

				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Portuguese, PO);
				// "sp_1" feeds Spanish and "sp_2" feeds SpanishLatam, further down.
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Spanish, SP1);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Italian, IT);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.French, FR);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.German, GE);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.SpanishLatam, SP2);

				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Arabic, AR);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Hindi, HI);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Indonesian, ID);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Japanese, JP);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Malayalam, ML);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Russian, RU);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Turkish, TR);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Vietnamese, VI);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Chinese, ZH);
				LocalizationsByIds[localizationId].Add(LocalizationLanguage.Filipino, FIL);
            }
		}

		/// <summary>
		/// A saved option other than NotSelected wins outright; only otherwise is the system
		/// language consulted.
		/// </summary>
		void InitCurrentLanguage(LocalizationLanguage optionsLanguage)
		{
			if (optionsLanguage != LocalizationLanguage.NotSelected)
			{
				SetCurrentLanguage(optionsLanguage);
				return;
			}

			string culture = string.Empty;
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Portuguese:
					SetCurrentLanguage(LocalizationLanguage.Portuguese);
					break;
					
				case SystemLanguage.Spanish:
					// The native culture arrives in underscore form, so only an exact "es_US"
					// selects SpanishLatam, and every other Spanish culture selects Spanish.
					culture = NativeLanguageCultureWrapper.GetCurrentLanguageCulture();
					SetCurrentLanguage(culture == "es_US" ? LocalizationLanguage.SpanishLatam : LocalizationLanguage.Spanish);
					break;

				case SystemLanguage.English:
					culture = NativeLanguageCultureWrapper.GetCurrentLanguageCulture();
				    // Likewise, only an exact "en_GB" selects English_UK; any other English
				    // culture, including the wrapper's "en_US" default, selects English_US.
				    SetCurrentLanguage(culture == "en_GB" ? LocalizationLanguage.English_UK : LocalizationLanguage.English_US);
					break;

				case SystemLanguage.Italian:
					SetCurrentLanguage(LocalizationLanguage.Italian);
					break;
					
				case SystemLanguage.French:
					SetCurrentLanguage(LocalizationLanguage.French);
					break;
					
				case SystemLanguage.German:
					SetCurrentLanguage(LocalizationLanguage.German);
					break;
					
				case SystemLanguage.Arabic:
					SetCurrentLanguage(LocalizationLanguage.Arabic);
					break;
					
				// Simplified, Traditional and plain Chinese all map to the single Chinese column.
				case SystemLanguage.ChineseSimplified:
					SetCurrentLanguage(LocalizationLanguage.Chinese);
					break;
					
				case SystemLanguage.ChineseTraditional:
					SetCurrentLanguage(LocalizationLanguage.Chinese);
					break;
					
				case SystemLanguage.Chinese:
					SetCurrentLanguage(LocalizationLanguage.Chinese);
					break;
					
				case SystemLanguage.Indonesian:
					SetCurrentLanguage(LocalizationLanguage.Indonesian);
					break;
					
				case SystemLanguage.Japanese:
					SetCurrentLanguage(LocalizationLanguage.Japanese);
					break;
					
				case SystemLanguage.Russian:
					SetCurrentLanguage(LocalizationLanguage.Russian);
					break;
					
				case SystemLanguage.Turkish:
					SetCurrentLanguage(LocalizationLanguage.Turkish);
					break;
					
				case SystemLanguage.Vietnamese:
					SetCurrentLanguage(LocalizationLanguage.Vietnamese);
					break;
					
				// Every other system language ends here, Hindi, Malayalam and Filipino included,
				// even though the table has columns for them. No entry is keyed by NotSelected, so
				// GetStringFor then returns raw ids until a language is chosen.
				default:
					SetCurrentLanguage(LocalizationLanguage.NotSelected);
					break;
			}
		}
		
		/// <summary>
		/// Returns hyphenated culture names, unlike the underscore form from
		/// NativeLanguageCultureWrapper. Portuguese maps to pt-BR. SpanishLatam, Hindi, Malayalam,
		/// Filipino and NotSelected have no case and fall back to en-US.
		/// </summary>
		public static string GetCulture()
        {
        	switch (CurrentLanguage)
            {
                case LocalizationLanguage.Spanish:
                    return "es-ES";
                
                case LocalizationLanguage.English_US:
                    return "en-US";
                    
                case LocalizationLanguage.English_UK:
                    return "en-GB";
                    
                case LocalizationLanguage.Portuguese:
                    return "pt-BR";
                    
                case LocalizationLanguage.Italian:
                    return "it-IT";
                    
                case LocalizationLanguage.French:
                    return "fr-FR";
                    
                case LocalizationLanguage.German:
                    return "de-DE";
                    
                case LocalizationLanguage.Arabic:
                    return "ar-SA";
                    
                case LocalizationLanguage.Chinese:
                    return "zh-CN";
                    
                case LocalizationLanguage.Indonesian:
                    return "id-ID";
                    
                case LocalizationLanguage.Japanese:
                    return "ja-JP";
                    
                case LocalizationLanguage.Russian:
                    return "ru-RU";
                    
                case LocalizationLanguage.Turkish:
                    return "tr-TR";
                    
                case LocalizationLanguage.Vietnamese:
                    return "vi-VN";
                
                default:
                    return "en-US";
            }
        }
	}
}
