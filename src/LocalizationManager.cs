/*
 * Loads a translation file for the chosen language from Resources into a shared key-to-text table
 * and answers text lookups from it. The chosen language is saved through PlayerPrefsManager each
 * time it is set, and LoadSavedLanguage reads it back later, or falls back to the system language.
 * A language must be loaded before GetText returns real text. Until then, and for any unknown key,
 * GetText returns the key wrapped in "@" signs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class LocalizationManager
{
    /// <summary>
    /// Stores key strings mapped to value strings. It stays null until the first successful
    /// LoadLanguage, and IsLanguageLoaded tests exactly that.
    /// </summary>
    private static Hashtable textTable;
    private static LanguageType currentLanguage;

    public static LanguageType CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
        set
        {
            currentLanguage = value;
            SaveCurrentLanguage();
        }
    }

    public static void LoadSavedLanguage()
    {
        LanguageType language = LoadCurrentLanguage();
        LoadLanguage(language);
    }

    /// <summary>
    /// The language is assigned and saved before the file is looked up, so it stays saved even when
    /// the file is missing and false is returned. In that case the previous table is left
    /// untouched.
    /// </summary>
    public static bool LoadLanguage(LanguageType language)
    {
        CurrentLanguage = language;
        string fileName = LanguagesData.GetDictionaryFileName(language);
        string path = "Localization/" + fileName;
        TextAsset asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        if (asset == null)
        {
            Debug.LogError(path + " file not found.");
            return false;
        }

        if (textTable == null)
        {
            textTable = new Hashtable();
        }
        // Clearing the table here makes keys from a previously loaded language disappear instead
        // of mixing with the new ones.
        textTable.Clear();

        using (var reader = new StringReader(asset.text))
        {
            string line;
            int lineIndex = 0;
            while ((line = reader.ReadLine()) != null)
            {
                // Counting starts at 1 and includes skipped "//" lines, so the number in a parse
                // error matches the line in the file.
                lineIndex++;
                if (!line.StartsWith("//"))
                {
                    parseLine(line, lineIndex);
                }
            }
        }

        return true;
    }

    private static void parseLine(string line, int lineIndex)
    {
        if (line == null || line.Length == 0)
        {
            return;
        }

        // Escape sequences in the line become real characters before splitting, so an escaped
        // newline in a value becomes an actual line break.
        line = Regex.Unescape(line);
        string[] separators = new string[] { "\",\"" };
        string[] parts = line.Split(separators, StringSplitOptions.None);
        if (parts.Length < 2)
        {
            Debug.LogError("Error while parsing translation line #" + lineIndex + ": " + line);
            return;
        }

        // For a line like "HELLO","Hi there" the split gives "HELLO (with its opening quote) and
        // Hi there" (with its closing quote). The opening quote is cut here, and the closing quote
        // is cut below, leaving HELLO mapped to Hi there.
        string key = parts[0].Substring(1, parts[0].Length - 1);
        string value = parts[1];
        // When the line splits into more than two parts, only the second part is kept, and its
        // last character is not removed.
        if (parts.Length == 2)
        {
            value = value.Substring(0, value.Length - 1);
        }

        // A repeated key keeps the value from its last line.
        textTable[key] = value;
    }

    public static bool IsLanguageLoaded()
    {
        return textTable != null;
    }

    public static string GetText(string key)
    {
        // An empty key, or any key while testing, comes back unchanged without touching the table.
        if (key == string.Empty || GalvoviaSettings.IsTesting)
        {
            return key;
        }

        if (!IsLanguageLoaded())
        {
            Debug.LogError("Cannot return localized string, language not loaded yet!");
            return "@" + key + "@";
        }

        if (textTable.ContainsKey(key))
        {
            return (string)textTable[key];
        }

        return "@" + key + "@";
    }

    public static bool DoesKeyExist(string key)
    {
        if (textTable == null || key == null)
        {
            return false;
        }

        return textTable.ContainsKey(key);
    }

    public static string[] GetAllLocalizationKeys()
    {
        if (textTable == null)
        {
            // Calling this before anything is loaded loads English, which also makes English the
            // saved current language.
            LoadLanguage(LanguageType.English);
        }

        string[] keys = new string[textTable.Count];
        int index = 0;
        foreach (object key in textTable.Keys)
        {
            keys[index++] = (string)key;
        }

        return keys;
    }

    /// <summary>
    /// Returns one dash for each character, so "abc" gives "---".
    /// </summary>
    private static string MakeTextIntoDashes(string text)
    {
        var builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            builder.Append("-");
        }

        return builder.ToString();
    }

    /// <summary>
    /// Returns null, after logging an error, when the tutorial id is unknown or frameId falls
    /// outside 0 to frame count minus one.
    /// </summary>
    public static string GetTutorialTextKey(int tutorialId, int frameId)
    {
        Dictionary<int, List<string>> tutorialKeys = LocalizationKeys.TutorialKeys;
        if (tutorialKeys.ContainsKey(tutorialId))
        {
            List<string> frames = tutorialKeys[tutorialId];
            if (frameId >= 0 && frameId < frames.Count)
            {
                return frames[frameId];
            }
        }

        Debug.LogError(string.Format("Couldn't find localization key for tutorial {0}, frame {1}", tutorialId, frameId));
        return null;
    }

    public static string GetCurrentLanguageCode()
    {
        return LanguagesData.GetLanguageCode(CurrentLanguage);
    }

    /// <summary>
    /// A saved language code wins. Only when none is stored does the device's system language
    /// decide.
    /// </summary>
    private static LanguageType LoadCurrentLanguage()
    {
        string code = PlayerPrefsManager.GetLanguage();
        if (code != null)
        {
            return LanguagesData.GetLanguageFromCode(code);
        }

        return LanguagesData.GetSystemLanguageType();
    }

    private static void SaveCurrentLanguage()
    {
        string code = LanguagesData.GetLanguageCode(CurrentLanguage);
        PlayerPrefsManager.SetLanguage(code);
    }
}
