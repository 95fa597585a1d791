/*
 * Builds a small fight scene: a SearchAllAnimators, a rival animator, the fighter inside its
 * container, and the pause canvas with its gloves. Escape pauses the game: the canvas is enabled,
 * the game state becomes OtraCosa, and every animator stops except the gloves. A punch only sets
 * the gloves' Back or Quit parameter. CanvasPausa.TerminoAnimacion, called as the clip's end, is
 * what resumes the fight or loads the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The pause screen (PausaManager, CanvasPausa) in a small fight scene.</summary>
public class PauseTests
{
    PausaManager pausa;
    CanvasPausa canvas;
    Animator pato, rival, guantes;

    /// <summary>A fight scene: the fighter idle in its container, a rival, the pause canvas with its gloves.</summary>
    void Fight()
    {
        Player.Reset();
        Host.Managers();
        Host.Add<SearchAllAnimators>("SearchAllAnimators");
        rival = Host.Add<Animator>("Rival");
        GameObject fighter = Host.Make("PatoBox", Host.Add<Animator>("PatoContainer").gameObject.AddComponent<PatoContainerFight>().transform);
        pato = fighter.AddComponent<Animator>();
        fighter.AddComponent<FightingState>();
        fighter.SetActive(true);
        pato.Play("PatoBox_Idle");

        GameObject canvasGo = Host.Make("CanvasPausa");
        Canvas c = canvasGo.AddComponent<Canvas>();
        // The canvas starts disabled; pausing is what enables it.
        c.enabled = false;
        canvasGo.AddComponent<AudioSource>();
        canvas = canvasGo.AddComponent<CanvasPausa>();
        pausa = canvasGo.AddComponent<PausaManager>();
        pausa.canvasPausa = c;
        // Option 0 is Resume and option 1 is Quit, so one Down selects Quit.
        pausa.opciones = new[] { new GameObject("Resume"), new GameObject("Quit") };
        guantes = Host.Add<Animator>("Guantes", canvasGo.transform);
        // The gloves carry the "Pausa" tag and are the one animator left at speed 1 while paused.
        guantes.tag = "Pausa";
        pausa.guantes = guantes.gameObject;
        pausa.guantesAnimator = guantes;
        canvasGo.SetActive(true);
        Player.Frame();
    }

    [Fact]
    public void EscapePausesTheFightAndAPunchResumesItOnceTheClipEnds()
    {
        Fight();
        Host.Tap(KeyCode.Escape);
        Assert.True(pausa.isPausa && pausa.canvasPausa.enabled);
        Assert.Equal(GlobalValues.Gamestate.OtraCosa, InputManager.Instance.GetGameState());
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { pato.speed, rival.speed, guantes.speed });

        Host.Tap(KeyCode.Z);
        Assert.True(guantes.GetBool("Back"));
        // The punch alone does not unpause; the game waits for the gloves' clip to end.
        Assert.True(pausa.isPausa);
        canvas.TerminoAnimacion();
        Player.Frame();
        Assert.False(pausa.isPausa || pausa.canvasPausa.enabled);
        Assert.Equal(GlobalValues.Gamestate.Peleando, InputManager.Instance.GetGameState());
        Assert.Equal(new[] { 1f, 1f }, new[] { pato.speed, rival.speed });
    }

    [Fact]
    public void QuitInThePauseLoadsTheMenu()
    {
        Fight();
        var loaded = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Host.Tap(KeyCode.Escape);
        Host.Tap(KeyCode.DownArrow);
        Host.Tap(KeyCode.Z);
        Assert.True(guantes.GetBool("Quit"));
        canvas.TerminoAnimacion();
        // One second gives the Menu scene time to load.
        Player.Run(1f);
        Assert.Equal(new[] { "Menu" }, loaded);
    }
}
