/*
 * Holds the selected language enum and a language code stored in PlayerPrefs, which reads "none"
 * until set. Positions in supportedLanguages match the enum values.
 */
using System;
using UnityEngine;

public class ApplicationLanguages
{
    public enum Languages
    {
        ENGLISH = 0,
        CHINESE = 1
    }

    public static Languages language = Languages.ENGLISH;

    public static String[] supportedLanguages = { "en", "cn" };

    public static string  languageCode
    {
        get 
        {
            return PlayerPrefs.GetString("languageCode", "none");
        }
        set { PlayerPrefs.SetString("languageCode", value); }
    }
}
