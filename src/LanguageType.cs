/// <summary>
/// Lines up with LanguagesData.DefinedLanguages.
/// </summary>
public enum LanguageType
{
    French,
    German,
    Italian,
    Spanish,
    Russian,
    ChineseSimplified,
    English,
    Portuguese,
    Indonesian,
    Japanese,
    Korean
}
