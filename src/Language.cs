using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Codes of the languages the game knows, each with a table; an unknown code falls back to EN.
/// </summary>
public enum LanguageCode
{
    EN,
    PH,
    CA
}

/// <summary>
/// Texts by key in the current language. Each table is a text file in Resources/Languages named
/// after its code, one "KEY=text" a line; a key with no text comes back as the key itself.
/// </summary>
public static class Language
{
    private static LanguageCode _currentLanguage = LanguageCode.EN;
    private static Dictionary<string, string> _texts = new Dictionary<string, string>();

    /// <summary>
    /// Loads the table of the code, stores the code in PlayerPrefs "LanguageCode" and tells the
    /// listening labels through OnLanguageChanged.
    /// </summary>
    public static void SwitchLanguage(string code)
    {
        LanguageCode language;
        if (!Enum.TryParse(code, out language))
            language = LanguageCode.EN;

        TextAsset table = Resources.Load<TextAsset>("Languages/" + language);
        if (table == null)
        {
            language = LanguageCode.EN;
            table = Resources.Load<TextAsset>("Languages/" + language);
        }

        _currentLanguage = language;
        _texts = new Dictionary<string, string>();
        foreach (string line in table.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
                _texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r');
        }

        PlayerPrefs.SetString("LanguageCode", language.ToString());
        QuickCall<OnLanguageChanged>.Invoke(new OnLanguageChanged(language));
    }

    public static string Get(string key)
    {
        string text;
        return key != null && _texts.TryGetValue(key, out text) ? text : key;
    }

    public static LanguageCode CurrentLanguage()
    {
        return _currentLanguage;
    }
}
