/*
 * Keeps a fixed table of supported languages, each with a text key for its display name, a short
 * language code and a localization file name, and answers lookups by language, by code or from the
 * device's system language. Lookups by language go through GetLanguageSpecs, so a language missing
 * from the table is treated as English; lookups by code or system language also fall back to
 * English when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguagesData
{
	// make sure that it lines up EXACLTY with LanguageType enum in utils
	private static Dictionary<LanguageType, LanguageSpecs> DefinedLanguages = new Dictionary<LanguageType, LanguageSpecs>()
	{
		{ LanguageType.French,            new LanguageSpecs("LANGUAGE_NAME_FRENCH",              "fr",    "french_csv") },
		{ LanguageType.German,            new LanguageSpecs("LANGUAGE_NAME_GERMAN",              "de",    "german_csv") },
		{ LanguageType.Italian,           new LanguageSpecs("LANGUAGE_NAME_ITALIAN",             "it",    "italian_csv") },
		{ LanguageType.Spanish,           new LanguageSpecs("LANGUAGE_NAME_SPANISH",             "es",    "spanish_csv") },
		{ LanguageType.Russian,           new LanguageSpecs("LANGUAGE_NAME_RUSSIAN",             "ru",    "russian_csv") },
		{ LanguageType.ChineseSimplified, new LanguageSpecs("LANGUAGE_NAME_CHINESE_SIMPLIFIED",  "zh_hans","simplified_chinese_csv") },
		{ LanguageType.English,           new LanguageSpecs("LANGUAGE_NAME_ENGLISH",             "en",    "english_csv") },
		{ LanguageType.Portuguese,        new LanguageSpecs("LANGUAGE_NAME_BRAZILIAN_PORTUGESE", "pt_BR", "brazilian_portugese_csv") },
		{ LanguageType.Indonesian,        new LanguageSpecs("LANGUAGE_NAME_INDONESIAN",          "id",    "indonesian_csv") },
		{ LanguageType.Japanese,          new LanguageSpecs("LANGUAGE_NAME_JAPANESE",            "ja",    "japanese_csv") },
		{ LanguageType.Korean,            new LanguageSpecs("LANGUAGE_NAME_KOREAN",              "ko",    "korean_csv") }
	};

	/// <summary>
	/// Plain holder for one table row; the constructor's third argument becomes
	/// LocalizationFileName.
	/// </summary>
	public class LanguageSpecs
	{
		public string LanguageName;
		public string LanguageCode;
		public string LocalizationFileName;

		public LanguageSpecs(string languageName, string languageCode, string dictionaryFileName)
		{
			LanguageName = languageName;
			LanguageCode = languageCode;
			LocalizationFileName = dictionaryFileName;
		}
	}

	/// <summary>
	/// Falls back to the English row, so callers always get specs for some defined language.
	/// </summary>
	static private LanguageSpecs GetLanguageSpecs(LanguageType language)
	{
		if (DefinedLanguages.ContainsKey(language))
		{
			return DefinedLanguages[language];
		}

		// The table must contain English, since every fallback indexes it.
		return DefinedLanguages[LanguageType.English];
	}

	static public string GetDictionaryFileName(LanguageType language)
	{
		LanguageSpecs spec = GetLanguageSpecs(language);
		return spec.LocalizationFileName;
	}

	static public string GetLanguageLocalizedName(LanguageType language)
	{
		LanguageSpecs spec = GetLanguageSpecs(language);
		// LanguageName holds a text key such as LANGUAGE_NAME_FRENCH, not display text, so the
		// shown name comes from LocalizationManager.
		string localizedName = LocalizationManager.GetText(spec.LanguageName);
		return localizedName;
	}

	static public string GetLanguageCode(LanguageType language)
	{
		LanguageSpecs spec = GetLanguageSpecs(language);
		return spec.LanguageCode;
	}

	/// <summary>
	/// Scans the table and returns the first language whose code matches exactly, case included;
	/// pt_BR gives Portuguese, while pt, PT_BR or null give English.
	/// </summary>
	static public LanguageType GetLanguageFromCode(string langCode)
	{
		if (langCode != null)
		{
			foreach (var language in DefinedLanguages)
			{
				string compare = language.Value.LanguageCode;
				if(string.Compare(compare, langCode) == 0) // just enough
				{
					return language.Key;
				}
			}
		}		 
		return LanguageType.English;
	}

	/// <summary>
	/// Maps Unity's SystemLanguage to a supported language; both Chinese and ChineseSimplified map
	/// to ChineseSimplified, and every other value, English included, returns English.
	/// </summary>
	static public LanguageType GetSystemLanguageType()
	{
		SystemLanguage systemLang = Application.systemLanguage;

		if (systemLang == SystemLanguage.German)
		{
			return LanguageType.German;
		}
		else if (systemLang == SystemLanguage.Spanish)
		{
			return LanguageType.Spanish;
		}
		else if (systemLang == SystemLanguage.French)
		{
			return LanguageType.French;
		}
		else if (systemLang == SystemLanguage.Italian)
		{
			return LanguageType.Italian;
		}
		else if (systemLang == SystemLanguage.Russian)
		{
			return LanguageType.Russian;
		}
		else if (systemLang == SystemLanguage.ChineseSimplified || systemLang == SystemLanguage.Chinese)
		{
			return LanguageType.ChineseSimplified;
		}
		else if (systemLang == SystemLanguage.Portuguese)
		{
			return LanguageType.Portuguese;
		}
		else if (systemLang == SystemLanguage.Indonesian)
		{
			return LanguageType.Indonesian;
		}
		else if (systemLang == SystemLanguage.Japanese)
		{
			return LanguageType.Japanese;
		}
		else if (systemLang == SystemLanguage.Korean)
		{
			return LanguageType.Korean;
		}
		else //english and the other unsupported are defaults
		{
			return LanguageType.English;
		}
	}
}
