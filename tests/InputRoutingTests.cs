using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XboxCtrlrInput;
using Xunit;

public class InputRoutingTests
{
    readonly List<GlobalValues.PlayerInputs> sent = new List<GlobalValues.PlayerInputs>();

    InputManager Boot(GlobalValues.Gamestate state)
    {
        Player.Reset();
        InputManager im = Host.Add<InputManager>("InputManager");
        im.OnInput += sent.Add;
        im.ModificarGameState(state);
        Player.Frame();
        return im;
    }

    [Fact]
    public void KeysReachSubscribersAsThePlayerInputOfTheGamestate()
    {
        Boot(GlobalValues.Gamestate.OtraCosa);
        Host.Tap(KeyCode.Z);
        Assert.Equal(new[] { GlobalValues.PlayerInputs.BotonGolpeIzquierdo }, sent);

        sent.Clear();
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.Peleando);
        Input.Press(KeyCode.UpArrow);
        Player.Frame();
        Host.Tap(KeyCode.Z);
        Input.Release(KeyCode.UpArrow);
        Assert.Equal(GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo, sent[sent.Count - 1]);
    }

    [Fact]
    public void UpInExplorationSendsTheLeftAxis()
    {
        InputManager im = Boot(GlobalValues.Gamestate.Explorando);
        var axes = new List<Vector2>();
        im.OnInputExploration += (left, right) => axes.Add(left);
        Input.Press(KeyCode.UpArrow);
        Player.Frame();
        Assert.Equal(new Vector2(0, 1), axes[axes.Count - 1]);
    }

    [Fact]
    public void PadStartAndBackLoadTheSplashScreen()
    {
        Boot(GlobalValues.Gamestate.Peleando);
        var loaded = new List<string>();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        XCI.Press(XboxButton.Start);
        XCI.Press(XboxButton.Back);
        Player.Frame();
        Assert.Equal(new[] { "SplashScreen" }, loaded);
        Assert.True(InputManager.Instance == null);
    }

    /// <summary>The left stick pushed for two frames, then let go.</summary>
    static void Empuja(XboxAxis eje, float valor)
    {
        XCI.SetAxis(eje, valor);
        Player.Frame();
        Player.Frame();
        XCI.SetAxis(eje, 0);
        Player.Frame();
    }

    [Fact]
    public void EachStickPushInOtraCosaSendsOneMove()
    {
        Boot(GlobalValues.Gamestate.OtraCosa);
        for (int i = 0; i < 2; i++) { Empuja(XboxAxis.LeftStickX, -1); Empuja(XboxAxis.LeftStickY, 1); Empuja(XboxAxis.LeftStickY, -1); }
        var pushes = new[] { GlobalValues.PlayerInputs.BotonMovimientoIzquierda, GlobalValues.PlayerInputs.BotonMovimientoAdelante, GlobalValues.PlayerInputs.BotonMovimientoAtras };
        Assert.Equal(pushes.Concat(pushes), sent);
    }
}
