/*
 * Keeps one persistent localization store that reads a JSON file from StreamingAssets into a
 * string dictionary and answers lookups by key. LoadLocalizationData must run before lookups
 * return real text; until then every key yields the placeholder.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// JsonUtility maps the file shape {"items":[{"key":...,"value":...}]} onto these two classes.
/// </summary>
[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;

    private Dictionary<string, string> localizedText = new Dictionary<string, string>();

    private string missingTextString = "Localization text not found ";


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void LoadLocalizationData(string fileName)
    {
        string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
        if (System.IO.File.Exists(filePath))
        {
            string dataAsJson = System.IO.File.ReadAllText(filePath);
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            // Clearing first makes a second load replace the table instead of merging into it. A
            // missing file skips this step and keeps the old entries.
            localizedText.Clear();
            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a repeated key, which ends the load with only the
                // earlier entries stored.
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }
        }
        else
        {
            Debug.LogError("Cannot find file!");
        }
    }

    public string GetLocalizedValue(string key)
    {
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    /// <summary>
    /// Unlike the single-key version, missing keys stay null here: {"a","b"} with only "a" present
    /// yields {text of a, null}.
    /// </summary>
    public string[] GetLocalizedValue(string[] _key)
    {
        string[] result = new string[_key.Length];

        for (int i = 0; i < result.Length; i++)
        {
            if (localizedText.ContainsKey(_key[i]))
            {
                result[i] = localizedText[_key[i]];
            }
        }

        return result;
    }
}
