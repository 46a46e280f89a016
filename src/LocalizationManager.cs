/*
 * Persistent singleton that loads a JSON table of keys and texts for one language from Resources
 * and returns formatted strings. The language comes from PlayerPrefs, else from the system culture
 * when Unity Localization has a matching locale, else "en". SetLanguage saves a new choice, swaps
 * the table and raises OnLanguageChanged so listeners refresh their text. Each loaded table is
 * cached by language code, so switching back costs no reload.
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;
    public event System.Action OnLanguageChanged;

    private Dictionary<string, string> localizedTexts;
    private string currentLanguage;
    /// <summary>
    /// Filled by LoadLocalizationFile. The fallback load caches under "en" only, so a language with
    /// no file is retried from Resources each time it is requested.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> languageCache = new Dictionary<string, Dictionary<string, string>>();
    private string fallbackLanguage = "en";

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            
            // currentLanguage is still null here, so with no saved value GetString returns null
            // and system detection runs.
            currentLanguage = PlayerPrefs.GetString("language", currentLanguage);
            
            if (string.IsNullOrEmpty(currentLanguage))
            {
                DetectSystemLanguage();
            }

            LoadLocalizationFile(currentLanguage);
            OnLanguageChanged?.Invoke();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // With nothing saved, GetString returns the language chosen in Awake, so this reload is a
        // cache hit.
        currentLanguage = PlayerPrefs.GetString("language", currentLanguage);
        LoadLocalizationFile(currentLanguage);
    }

    private void DetectSystemLanguage()
    {
        // Passes the full culture name, such as "pt-BR", to GetLocale. If no locale matches, the
        // code falls back to "en".
        string systemLanguage = CultureInfo.CurrentCulture.Name;
        var locale = LocalizationSettings.AvailableLocales.GetLocale(systemLanguage);
        
        if (locale != null)
        {
            currentLanguage = locale.Identifier.Code;
        }
        else
        {
            currentLanguage = fallbackLanguage;
        }
    }

    private void LoadLocalizationFile(string language)
    {
        if (languageCache.ContainsKey(language))
        {
            localizedTexts = languageCache[language];
            return;
        }

        // For "pt" this loads the file Resources/Localization/strings_pt as a TextAsset.
        TextAsset file = Resources.Load<TextAsset>($"Localization/strings_{language}");
        if (file != null)
        {
            localizedTexts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
            languageCache[language] = localizedTexts;
        }
        else if (language != fallbackLanguage)  // Evita loop infinito
        {
            // Recurses at most once. If the "en" file is also missing, localizedTexts keeps its
            // previous table, which is null before the first successful load.
            LoadLocalizationFile(fallbackLanguage);
        }   
    }

    /// <summary>
    /// Returns the key itself when no table is loaded or the key is missing. The stored text is a
    /// composite format string, so "Level {0}" with args 3 gives "Level 3". A placeholder with no
    /// matching argument throws FormatException.
    /// </summary>
    public string GetLocalizedValue(string key, params object[] args)
    {
        if (localizedTexts != null && localizedTexts.ContainsKey(key))
        {
            return string.Format(localizedTexts[key], args);
        }
        return key;
    }

    public void SetLanguage(string language)
    {
        // Choosing the current language again saves nothing and raises no event.
        if (language != currentLanguage)
        {
            currentLanguage = language;
            PlayerPrefs.SetString("language", language);
            LoadLocalizationFile(currentLanguage);
            OnLanguageChanged?.Invoke();
        }
    }

    public string GetCurrentLanguage()
    {
        return currentLanguage;
    }
}
