/*
 * Lazily created shared manager that owns one localization service, records the requested language
 * and loads a YAML translation file from the languages directory under the persistent data path.
 * GetInstance, Instance, Localizer and GetSharedInstance all return the same static instance.
 * GetService, Localization and GetLocalization each create the service through LocalizationFactory
 * on first use. IsReady and GetIsReady read the service without creating it, so one of those
 * accessors or a load call must run first.
 */
using System.IO;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager instance;

    private LocalizationService service;

    private string currentLanguage;

    private readonly string languagesFolder = "Languages/";

    public static LanguageManager GetInstance()
    {
        if (instance == null)
        {
            instance = new LanguageManager();
        }
        return instance;
    }

    public void SetLanguage(string language)
    {
        // Language names missing from the code table fall back to the code "en", but
        // CurrentLanguage still records the name as it was passed.
        if (!Localization.LanguageCodes.TryGetValue(language, out var value))
        {
            value = "en";
        }

        CurrentLanguage = language;
        // The resolved code is used as the file name and for both following arguments, so "en"
        // loads languages/en.yaml.
        Localization.LoadFile<TranslationRecord>(Path.Combine(Application.persistentDataPath, "languages", value + ".yaml"), value, value, null, false);
    }

    public LocalizationService GetService()
    {
        if (service == null)
        {
            service = LocalizationFactory.Create();
        }
        return service;
    }

    public LocalizationService Localization
    {
        get
        {
            if (service == null)
            {
                service = LocalizationFactory.Create();
            }
            return service;
        }
    }

    public string CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
        private set
        {
            currentLanguage = value;
        }
    }

    public LocalizationService GetLocalization()
    {
        if (service == null)
        {
            service = LocalizationFactory.Create();
        }
        return service;
    }

    public string Translate(string key)
    {
        return Localization.Translate(key, null);
    }

    public bool IsReady => service.IsReady;

    public string GetTranslation(string key)
    {
        return Localization.GetTranslation(key, null);
    }

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LanguageManager();
            }
            return instance;
        }
    }

    public static LanguageManager Localizer => Instance;

    public string GetCurrentLanguage()
    {
        return currentLanguage;
    }

    public bool GetIsReady()
    {
        return service.IsReady;
    }

    public static LanguageManager GetSharedInstance()
    {
        if (instance == null)
        {
            instance = new LanguageManager();
        }
        return instance;
    }

    public string ReadLanguage()
    {
        return currentLanguage;
    }

    public void LoadCharter(string language)
    {
        // Resolves the file name through the service's charter name table and defaults to
        // "charter"; like SetLanguage, this overwrites CurrentLanguage with the requested name.
        if (!GetService().GetCharterNames().TryGetValue(language, out var value))
        {
            value = "charter";
        }

        CurrentLanguage = language;

        string outputPath = Path.Combine(Application.persistentDataPath, "languages", value + ".yaml");
        GetLocalization().LoadFile<TranslationRecord>(outputPath, value, value, null, true);
    }
}
