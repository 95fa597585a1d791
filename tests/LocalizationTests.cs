/*
 * Writes JSON language files into streamingAssetsPath and checks what LocalizationManager loads
 * and what LocalizedText shows after its Start. Each load replaces the whole table, and a missing
 * file leaves the previous table in place.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    static void Write(string file, string json)
    {
        // The streaming assets folder may not exist yet in a test run.
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, file), json);
    }

    /// <summary>A Text with its LocalizedText, as a scene holds it, after its Start.</summary>
    static string Shown(string key)
    {
        GameObject go = Host.Make("Text");
        Text text = go.AddComponent<Text>();
        go.AddComponent<LocalizedText>().key = key;
        go.SetActive(true);
        // One frame runs LocalizedText's Start, which fills the Text.
        Player.Frame();
        return text.text;
    }

    [Fact]
    public void LocalizedTextShowsTheLoadedLanguageAndAMissingFileKeepsIt()
    {
        Player.Reset();
        Write("test_es.json", "{\"items\":[{\"key\":\"saludo\",\"value\":\"Hola\"},{\"key\":\"adios\",\"value\":\"Chao\"}]}");
        Write("test_en.json", "{\"items\":[{\"key\":\"saludo\",\"value\":\"Hello\"}]}");
        LocalizationManager lm = Host.Add<LocalizationManager>("LocalizationManager");

        lm.LoadLocalizationData("test_es.json");
        Assert.Equal("Hola", Shown("saludo"));
        // A missing key shows this fixed text, trailing space included, whereas the array lookup
        // returns null for it.
        Assert.Equal("Localization text not found ", Shown("nada"));
        Assert.Equal(new[] { "Chao", null }, lm.GetLocalizedValue(new[] { "adios", "nada" }));

        lm.LoadLocalizationData("missing.json");
        // The missing file leaves the Spanish table loaded.
        Assert.Equal("Chao", Shown("adios"));

        lm.LoadLocalizationData("test_en.json");
        Assert.Equal("Hello", Shown("saludo"));
        // The English file replaces the whole table, so "adios" is gone.
        Assert.Equal("Localization text not found ", Shown("adios"));
    }
}
