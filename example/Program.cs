// The start: plays the game from its first scene on the stand-in, as the engine's player would. The intro
// plays by itself to the Menu; then each line of standard input is a KeyCode name (that key is pressed for
// one frame) or `wait N` (N seconds run). It ends when input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("-- scene " + scene.name);
        Scenes.Boot();
        Player.Frame();
        while (!Player.HasQuit && SceneManager.GetActiveScene().name != GlobalValues.ScenesNames.Menu.ToString() && Time.time < 60) Player.Frame();

        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            KeyCode key;
            float seconds;
            if (words.Length == 0) continue;
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                Player.Run(seconds);
            else if (words.Length == 1 && Enum.TryParse(words[0], true, out key))
            {
                Input.Press(key);
                Player.Frame();
                Input.Release(key);
                Player.Frame();
            }
            else Console.WriteLine("? a KeyCode name or `wait N`: " + line);
        }
        if (Player.HasQuit) Console.WriteLine("-- quit");
    }
}
