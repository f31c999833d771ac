/*
 * Holds localized text read from CSV files in a folder and answers lookups through UniLocalization
 * using the current language. Read finds the files and parses them. Initialize parses the stored
 * file list again into a fresh UniLocalization.
 */
using UnityEngine;

public class TextData : DataScriptableObject
{
    public string language;
    public string localizationPath;
    public UniLocalization localization;
    public string[] csv;

    public bool readData = true;

    public void Initialize()
    {
        localization = new UniLocalization();

        // ReadCSV
        localization.ReadCSV(csv);
    }


    /// <summary>
    /// Only changes the key used by later lookups; nothing checks it.
    /// </summary>
    public void SetLanguage(string language)
    {
        this.language = language;
    }

    public bool ContainsKey(string key)
    {
        return localization.ContainsKey(language, key);
    }

    public override void Read()
    {
        if (readData == false)
            return;

        localization = new UniLocalization();
        // Keeps what GetFiles returned so Initialize can parse the same set later.
        csv = localization.GetFiles(UnityEngine.Application.dataPath + "/" + localizationPath, "*.csv");

        // ReadCSV
        localization.ReadCSV(csv);
    }

    public string GetText(string key)
    {
        return localization.GetText(language, key);
    }

    public string[] GetTexts()
    {
        return localization.GetTexts(language);
    }

    public string[] GetKeys()
    {
        return localization.GetKeys(language);
    }
}
