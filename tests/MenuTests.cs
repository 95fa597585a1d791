/*
 * Loads the Menu scene over the persistent managers and drives it with key taps. Outcome waits 8 s
 * and then reports "quit", "keybind", or the entered scenes joined with ">". The entries are the
 * children of menuSinContinue, indexed 0 to 3, and the glove's position must equal the selected
 * entry's. The last test creates the managers from sceneLoaded, so the InputManager wakes after
 * the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using XboxCtrlrInput;
using Xunit;

public class MenuTests
{
    readonly List<string> scenes = new List<string>();

    /// <summary>The Menu scene as the start builds it, over the persistent managers.</summary>
    MenuInicialController Menu()
    {
        Player.Reset();
        Host.Managers();
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Player.Run(0.2f);
        return Object.FindObjectsOfType<MenuInicialController>()[0];
    }

    static void Keys(params KeyCode[] keys) { foreach (KeyCode k in keys) Host.Tap(k); }

    string Outcome(MenuInicialController menu)
    {
        Player.Run(8);
        if (Player.HasQuit) return "quit";
        // The keybind screen counts as the outcome when the menu is disabled while KeybindManager
        // is enabled.
        if (menu != null && !menu.isActiveAndEnabled && KeybindManager.Instance.isActiveAndEnabled) return "keybind";
        return string.Join(">", scenes);
    }

    [Theory]
    [InlineData(0, "Menu>Loading>LockerTutorial")]
    [InlineData(1, "keybind")]
    [InlineData(2, "Menu>Loading>Creditos")]
    [InlineData(4, "quit")]
    public void APunchChoosesTheEntryUnderTheGlove(int downs, string outcome)
    {
        MenuInicialController menu = Menu();
        // Up from the first entry leaves the glove there without wrapping, as downs = 0 expects
        // entry 0.
        Host.Tap(KeyCode.UpArrow);
        for (int i = 0; i < downs; i++) Host.Tap(KeyCode.DownArrow);
        // Downs stop at the last entry: 4 downs select entry 3, which is quit.
        int entry = System.Math.Min(downs, 3);
        Assert.Equal(menu.menuSinContinue.transform.GetChild(entry).position, menu.guantesDeSeleccion.position);
        Host.Tap(KeyCode.Z);
        Player.Run(0.6f);
        Assert.Equal("hitCara", ((AudioSource)MusicManager.Instance.Get("efectos")).clip.name);
        // The punched entry shows golpeados[entry + 1]; the sprite index is one past the entry
        // index.
        Assert.Same(menu.golpeados[entry + 1], menu.menuSinContinue.transform.GetChild(entry).GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(outcome, Outcome(menu));
    }

    [Fact]
    public void ASecondPunchDuringThePunchIsIgnored()
    {
        MenuInicialController menu = Menu();
        Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Z);
        Player.Run(0.3f);
        // These keys arrive 0.3 s into the punch, so the outcome is still Credits.
        Keys(KeyCode.DownArrow, KeyCode.X);
        Assert.Equal("Menu>Loading>Creditos", Outcome(menu));
    }

    [Fact]
    public void APluggedPadHidesOptionsUntilItIsUnplugged()
    {
        MenuInicialController menu = Menu();
        Transform options = menu.menuSinContinue.transform.GetChild(1);
        var credits = (RectTransform)menu.menuSinContinue.transform.GetChild(2);
        Vector2 creditsAnchor = credits.anchorMin;
        // One plugged pad hides Options (child 1), and Credits takes Options' anchors; unplugging
        // restores both.
        XCI.SetPluggedCtrlrs(1);
        Player.Run(0.1f);
        Assert.False(options.gameObject.activeSelf);
        Assert.Equal(((RectTransform)options).anchorMin, credits.anchorMin);

        XCI.SetPluggedCtrlrs(0);
        Player.Run(0.1f);
        Assert.True(options.gameObject.activeSelf);
        Assert.Equal(creditsAnchor, credits.anchorMin);

        XCI.SetPluggedCtrlrs(1);
        Player.Run(0.1f);
        // With Options hidden, a single Down reaches Credits.
        Keys(KeyCode.DownArrow, KeyCode.Z);
        Assert.Equal("Menu>Loading>Creditos", Outcome(menu));
    }

    [Fact]
    public void TheMenuWaitsForAnInputManagerWokenAfterIt()
    {
        Player.Reset();
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Host.Managers();
        SceneManager.LoadScene("Menu");
        Player.Run(0.2f);
        MenuInicialController menu = Object.FindObjectsOfType<MenuInicialController>()[0];
        Host.Tap(KeyCode.DownArrow);
        // Even with the InputManager woken after the menu, Down still moves the glove to entry 1.
        Assert.Equal(menu.menuSinContinue.transform.GetChild(1).position, menu.guantesDeSeleccion.position);
    }
}
