/*
 * Static string table for localization. LoadLanguage reads a JSON locale asset from Resources into
 * a shared dictionary, saves the chosen language, then signals readiness through OnReady.
 * GetString looks phrases up in that dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ApplicationGlobalizer 
{
	public delegate void Localized();
	public static Localized OnReady;
	
	public static bool isReady = false;
	private const string LOCALE_PATH_PREFIX    = "Locale/locale_";

	private const string DEFAULT_LANGUAGE      = "DEFAULT_LANGUAGE";
	private static string _defaultLanguage     = "en";
	
	private static ApplicationGlobalizer _instance = null;
	private static Dictionary<string, System.Object> _dictionary = new Dictionary<string, System.Object>();
	
	public static string currentLanguage
	{
		// Stored in PlayerPrefs under the key named by DEFAULT_LANGUAGE; reads fall back to
		// _defaultLanguage when nothing has been saved.
		get { return PlayerPrefs.GetString(DEFAULT_LANGUAGE, _defaultLanguage); }
		set { PlayerPrefs.SetString(DEFAULT_LANGUAGE, value);   }
	}

    public static ApplicationGlobalizer Instance 
    {
        get
        { 
            if (_instance == null) 
            {
                _instance = new ApplicationGlobalizer();
            }
            return _instance; 
        }
    }
  
  	public static string GetString(string pKey)
	{
		// A missing key returns the key upper-cased between slashes, e.g. "Menu/Play" gives
		// "/MENU/PLAY/". The warning is logged only once a table is loaded, so lookups made before
		// loading stay silent.
		if(_dictionary.ContainsKey(pKey))
		  return _dictionary[pKey].ToString();
	    else if(_dictionary.Count > 0)
	    Debug.LogWarning(string.Format("Cannot find localized phrase \"{0}\" in \"{1}{2}\".", pKey, LOCALE_PATH_PREFIX, currentLanguage));
        return "/" + pKey.ToUpper() + "/";
	}

    public void OnEndParsing()
    {
        isReady = true;

        if (OnReady != null)
            OnReady();
    }

	public static void SetDefaultLanguage(string pDefaultLanguage)
	{
		_defaultLanguage = pDefaultLanguage;
	}
		
	public static void LoadLanguage(string pLanguage, Action pOnComplete)
	{
        Debug.Log(String.Format("Load Language {0}", pLanguage));

        Boolean isLocaleFound = false;
		// Falls back to the default language when the requested locale asset is missing.
		// currentLanguage is saved only for the locale that actually loaded.
		TextAsset locale = (TextAsset)Resources.Load(LOCALE_PATH_PREFIX + pLanguage, typeof(TextAsset));
		if(locale == null)
		{
			Debug.LogWarning(string.Format("Cannot find locale \"{0}\". Loading default language: \"{1}\"", LOCALE_PATH_PREFIX + pLanguage, LOCALE_PATH_PREFIX + _defaultLanguage));
						
			locale = (TextAsset)Resources.Load(LOCALE_PATH_PREFIX + _defaultLanguage, typeof(TextAsset));
				
			if(locale == null)
			{
				Debug.LogWarning(string.Format("Cannot find default locale \"{0}\".", LOCALE_PATH_PREFIX + _defaultLanguage));
			}
			else
			{
				currentLanguage = _defaultLanguage;				
			}
			
			isLocaleFound = locale != null;
		}
		else
		{
			currentLanguage = pLanguage;			
			isLocaleFound = true;
		}

		// If neither asset exists, nothing is parsed and neither pOnComplete nor OnReady is
		// called. Otherwise pOnComplete runs before isReady is set and OnReady fires.
		if(isLocaleFound == true)
		{
			_dictionary = JSON.JsonDecode(locale.text) as Dictionary<string, System.Object>;

			if(pOnComplete != null)
				pOnComplete();
				
			Instance.OnEndParsing();
		}
	}
}
