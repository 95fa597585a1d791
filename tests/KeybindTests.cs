using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;
using Xunit;

/// <summary>The Options screen (KeybindManager) of the Menu scene, reached from the title menu.</summary>
public class KeybindTests
{
    readonly List<GlobalValues.PlayerInputs> sent = new List<GlobalValues.PlayerInputs>();
    readonly Text[] labels = new Text[8];
    MenuInicialController menu;
    KeybindManager km;
    GameObject title;
    Text msg;

    /// <summary>What the Menu scene holds: the title menu and, inactive, the Options screen.</summary>
    void Menu()
    {
        Player.Reset();
        Host.Managers();
        InputManager.Instance.OnInput += sent.Add;
        title = new GameObject("Title");
        Transform guantesMenu = new GameObject("GuantesMenu").transform;
        GameObject conContinue = new GameObject("MenuConContinue"), sinContinue = new GameObject("MenuSinContinue");
        for (int i = 0; i < 5; i++) Host.Add<Image>("Boton" + i, conContinue.transform);
        for (int i = 0; i < 4; i++) Host.Add<Image>("Boton" + i, sinContinue.transform);

        GameObject screen = Host.Make("Keybind");
        km = screen.AddComponent<KeybindManager>();
        Transform entries = new GameObject("MenuKeybind").transform;
        entries.SetParent(screen.transform);
        for (int i = 0; i < 8; i++)
        {
            Image entry = Host.Add<Image>("Entry" + i, entries);
            entry.gameObject.AddComponent<Animator>();
            labels[i] = Host.Add<Text>("Label", entry.transform);
        }
        msg = Host.Add<Text>("Msg", Host.Add<Image>("Prompt", screen.transform).transform);
        msg.transform.parent.gameObject.SetActive(false);
        km.keyPressMsg = msg;
        km.inputTexts = new KeybindManager.InputTexts { leftJab = labels[0], rightJab = labels[1], up = labels[2], left = labels[3], down = labels[4], right = labels[5] };
        km.guantesAnimator = Host.Add<Animator>("Guantes", screen.transform);
        km.guantesRightAnimator = Host.Add<Animator>("GuanteDerecho", km.guantesAnimator.transform);
        km.guantesDeSeleccion = km.guantesAnimator.transform;
        km.Set("myAudio", screen.AddComponent<AudioSource>()).Set("sfx", new[] { Host.Clip("ok"), Host.Clip("back"), Host.Clip("used"), Host.Clip("set"), Host.Clip("plug") });

        GameObject menuGo = Host.Make("MenuInicial");
        menu = menuGo.AddComponent<MenuInicialController>();
        menu.guantesAnimator = Host.Add<Animator>("Guantes", guantesMenu);
        menu.guantesLeftAnimator = Host.Add<Animator>("Izquierdo", guantesMenu);
        menu.guantesRightAnimator = Host.Add<Animator>("Derecho", guantesMenu);
        menu.guantesDeSeleccion = guantesMenu;
        menu.menuConContinue = conContinue;
        menu.menuSinContinue = sinContinue;
        menu.particulasTwoPunch = new GameObject("Particulas");
        menu.Set("title", title).Set("keybindManager", km);
        km.Set("title", title).Set("guantesMenuInicial", guantesMenu.gameObject).Set("menuInicialController", menuGo)
            .Set("menuConContinue", conContinue).Set("menuSinContinue", sinContinue).Set("menuKeybind", entries.gameObject)
            .Set("optionsButtonConContinue", conContinue.transform.GetChild(2).gameObject).Set("optionsButtonSinContinue", sinContinue.transform.GetChild(1).gameObject);
        menuGo.SetActive(true);
        Player.Run(0.1f);
    }

    /// <summary>Down to Options and a left punch: the title menu opens the Options screen a second later.</summary>
    void OpenOptions()
    {
        Host.Tap(KeyCode.DownArrow);
        Host.Tap(KeyCode.Z);
        Player.Run(1.3f);
        Assert.True(km.isActiveAndEnabled);
    }

    void AssertTitleMenu()
    {
        Assert.False(km.gameObject.activeSelf);
        Assert.True(title.activeSelf && menu.isActiveAndEnabled && menu.menuSinContinue.activeSelf);
    }

    bool Prompting { get { return msg.transform.parent.gameObject.activeSelf; } }

    [Fact]
    public void BindingLeftJabToAIsShownSavedUsedAndReadBack()
    {
        Menu();
        OpenOptions();
        PCInput pc = InputManager.Instance.pc;
        Assert.Equal("Z", labels[0].text);
        Host.Tap(KeyCode.Z);
        Player.Run(0.2f);
        Assert.True(Prompting);
        Host.Tap(KeyCode.A);
        Assert.Equal("A", labels[0].text);
        Assert.Equal("A", PlayerPrefs.GetString(GlobalValues.InputPrefs.leftJab, ""));
        Assert.False(Prompting);

        sent.Clear(); // Z no longer punches, A does (and opens the prompt again; Escape cancels it)
        Host.Tap(KeyCode.Z);
        Host.Tap(KeyCode.A);
        Assert.Equal(new[] { GlobalValues.PlayerInputs.BotonGolpeIzquierdo }, sent);
        PCInput newRun = Host.Add<PCInput>("NewRun");
        Player.Run(0.2f);
        Assert.Equal(KeyCode.A, newRun.leftJabKC);
        Host.Tap(KeyCode.Escape);

        Host.Tap(KeyCode.DownArrow); // rightJab to A is refused
        Host.Tap(KeyCode.A);
        Player.Run(0.2f);
        Host.Tap(KeyCode.A);
        Assert.StartsWith("THAT KEY IS ALREADY IN USE", msg.text);
        Assert.True(Prompting);
        Assert.Equal(KeyCode.X, pc.rightJabKC);
        Host.Tap(KeyCode.Escape);

        GameObject restore = labels[6].transform.parent.gameObject;
        Assert.True(restore.activeSelf);
        Host.Tap(KeyCode.RightArrow); // entry 6: restore defaults
        Host.Tap(KeyCode.A);
        Assert.Equal(KeyCode.Z, pc.leftJabKC);
        Assert.Equal("Z", labels[0].text);
        Assert.False(restore.activeSelf);

        Host.Tap(KeyCode.Escape);
        AssertTitleMenu();
    }

    [Fact]
    public void BothControlKeysRestoreTheDefaults()
    {
        Menu();
        OpenOptions();
        Host.Tap(KeyCode.DownArrow);
        Host.Tap(KeyCode.DownArrow);
        Host.Tap(KeyCode.Z);
        Player.Run(0.2f);
        Host.Tap(KeyCode.W);
        Assert.Equal("W", labels[2].text);
        Assert.False(InputManager.Instance.pc.FactorySettingsAreOn());

        Input.Press(KeyCode.LeftControl);
        Input.Press(KeyCode.RightControl);
        Player.Frame();
        Assert.True(InputManager.Instance.pc.FactorySettingsAreOn());
        Assert.Equal("UP ARROW", labels[2].text);
    }

    [Fact]
    public void EscapeCancelsThePromptWithoutBinding()
    {
        Menu();
        OpenOptions();
        Host.Tap(KeyCode.Z);
        Player.Run(0.2f);
        Host.Tap(KeyCode.Escape);
        Assert.False(Prompting);
        Assert.Equal(KeyCode.Z, InputManager.Instance.pc.leftJabKC);
        Assert.Equal("Z", labels[0].text);
        Assert.True(km.isActiveAndEnabled);
    }

    [Fact]
    public void APadPluggedOnTheScreenReturnsToTheTitleMenuAfterFourSeconds()
    {
        Menu();
        OpenOptions();
        XCI.SetPluggedCtrlrs(1);
        Player.Run(3.9f);
        Assert.StartsWith("A CONTROLLER WAS PLUGGED", msg.text);
        Assert.True(km.isActiveAndEnabled);
        Player.Run(0.2f);
        AssertTitleMenu();
    }

    [Fact]
    public void ADigitBindsItsTopRowKeyAndAKeyWithNoNameIsPassedOver()
    {
        Menu();
        OpenOptions();
        Host.Tap(KeyCode.Z);
        Player.Run(0.2f);
        System.IO.TextWriter stderr = System.Console.Error, errors = new System.IO.StringWriter();
        System.Console.SetError(errors);
        Host.Tap(KeyCode.F1);
        System.Console.SetError(stderr);
        Assert.Equal("", errors.ToString());
        Assert.True(Prompting);
        Host.Tap(KeyCode.Alpha1);
        Assert.False(Prompting);
        Assert.Equal(KeyCode.Alpha1, InputManager.Instance.pc.leftJabKC);
        sent.Clear();
        Host.Tap(KeyCode.Alpha1);
        Assert.Equal(new[] { GlobalValues.PlayerInputs.BotonGolpeIzquierdo }, sent);
    }
}
