/*
 * Tests the locker-room tutorial and the player's FightingState. Fighter builds the player's
 * fighter with its sounds, particles and pause screen. Scene adds the punching bag, a
 * TutorialManager whose five button rows and prompts are wired by hand, and keyboard sprite sets
 * whose identities show which buttons have turned to their inverted art. Press taps keys, fires
 * the punch hit event a clip would, then lets 0.2 s pass. The tests follow the prompt text, the
 * button sprites and the scenes loaded, and the last one drives FightingState alone to check when
 * input is accepted and when an attack is reported.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's fighter as a fight scene holds it, with the pause screen FightingState reads.</summary>
static class Fighter
{
    public static FightingState Make()
    {
        GameObject pausa = Host.Make("CanvasPausa");
        // The pause canvas's own Animator serves as guantesAnimator.
        pausa.AddComponent<PausaManager>().guantesAnimator = pausa.AddComponent<Animator>();
        pausa.SetActive(true);

        PatoFightSounds sounds = Host.Make("PatoSounds").AddComponent<PatoFightSounds>();
        // Both AudioSources sit on the sounds object; damages and punches share one single-clip
        // array.
        sounds.damageSound = sounds.gameObject.AddComponent<AudioSource>();
        sounds.punchSound = sounds.gameObject.AddComponent<AudioSource>();
        sounds.dodges = new[] { Host.Clip("dodge1"), Host.Clip("dodge2") };
        sounds.damages = sounds.punches = new[] { Host.Clip("damage") };
        sounds.block = Host.Clip("block");
        sounds.gameObject.SetActive(true);

        ParticulasPeleaManager particulas = Host.Add<ParticulasPeleaManager>("Particulas");
        particulas.hitNormalParticle = Host.Make("HitParticle");
        particulas.damageSpritesPato = Host.Make("DamagePato");
        // The hit points are plain GameObjects made outside Host.Make.
        particulas.hitNormalPoint = new GameObject("HitPoint").transform;
        particulas.hitUpPoint = new GameObject("HitUpPoint").transform;

        GameObject container = Host.Make("PatoContainer");
        container.AddComponent<Animator>();
        container.AddComponent<PatoContainerFight>();
        // The Patobox is a child of the container, starts in PatoBox_Idle with life 100, and is
        // activated before its container.
        GameObject pato = Host.Make("Patobox", container.transform);
        pato.AddComponent<Animator>().Play("PatoBox_Idle");
        FightingState fighter = pato.AddComponent<FightingState>().Set("life", 100);
        fighter.pManager = particulas;
        fighter.pSounds = sounds;
        pato.SetActive(true);
        container.SetActive(true);
        return fighter;
    }
}

public class TutorialTests
{
    FightingState pato;
    TutorialManager tutorial;
    Animator saco;
    readonly List<string> loaded = new List<string>();
    /// <summary>
    /// Six sprites per set, indexed in the order Scene assigns them: left jab, right jab, dodge
    /// left, block, dodge right, up. The tests compare them by reference.
    /// </summary>
    readonly Sprite[] normal = { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
    readonly Sprite[] invertido = { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };

    /// <summary>
    /// One InvierteBoton for each action, in order, each on its own active object with a
    /// transparent Image.
    /// </summary>
    InvierteBoton[] Row(params InvierteBoton.Accion[] acciones)
    {
        var row = new InvierteBoton[acciones.Length];
        for (int i = 0; i < row.Length; i++)
        {
            GameObject go = Host.Make("Boton");
            go.AddComponent<Image>().color = new Color(1, 1, 1, 0);
            row[i] = go.AddComponent<InvierteBoton>().Set("accion", acciones[i]);
            go.SetActive(true);
        }
        return row;
    }

    static Image Fondo() { Image fondo = Host.Add<Image>("Fondo"); fondo.color = new Color(1, 1, 1, 0); return fondo; }

    static Animator Mensaje(string name) { return Host.Make(name).AddComponent<Animator>(); }

    /// <summary>The LockerTutorial scene, run to the first prompt.</summary>
    void Scene()
    {
        Player.Reset();
        Host.Managers();
        // Normal and inverted art for each action, so a button's current sprite tells which of the
        // two it shows.
        InputManager.Instance.keyboardSprites = new InputManager.InputSprites
        {
            leftJab = normal[0], rightJab = normal[1], dodgeLeft = normal[2], block = normal[3], dodgeRight = normal[4], up = normal[5],
            leftJabInverted = invertido[0], rightJabInverted = invertido[1], dodgeLeftInverted = invertido[2],
            blockInverted = invertido[3], dodgeRightInverted = invertido[4], upInverted = invertido[5],
        };
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        pato = Fighter.Make();
        saco = Host.Add<Animator>("Saco");
        saco.Play("Saco_Idle");

        GameObject go = Host.Make("TutorialManager");
        tutorial = go.AddComponent<TutorialManager>();
        tutorial.patobox = pato;
        tutorial.boxSaco = saco;
        tutorial.textoMensaje = Host.Add<Text>("TextoMensaje");
        tutorial.mensaje1_1 = Mensaje("Mensaje1_1");
        tutorial.mensaje1_2 = Mensaje("Mensaje1_2");
        tutorial.mensaje1_3 = Mensaje("Mensaje1_3");
        tutorial.mensaje1_4 = Mensaje("Mensaje1_4");
        // The Globo child of the fourth message carries a Text.
        GameObject globo = Host.Make("Globo", tutorial.mensaje1_4.transform);
        globo.SetActive(true);
        Host.Add<Text>("Texto", globo.transform);
        // The rows ask for a left jab; left then right; two uppers; dodge left, block, dodge
        // right; and block, left, right.
        var L = InvierteBoton.Accion.leftJab; var R = InvierteBoton.Accion.rightJab; var U = InvierteBoton.Accion.up;
        tutorial.secuencia1 = Row(L);
        tutorial.secuencia2 = Row(L, R);
        tutorial.secuencia3 = Row(U, U);
        tutorial.secuencia4 = Row(InvierteBoton.Accion.dodgeLeft, InvierteBoton.Accion.block, InvierteBoton.Accion.dodgeRight);
        tutorial.secuencia5 = Row(InvierteBoton.Accion.block, L, R);
        tutorial.fondoSecuencia1 = Fondo(); tutorial.fondoSecuencia2 = Fondo(); tutorial.fondoSecuencia3 = Fondo();
        tutorial.fondoSecuencia4 = Fondo(); tutorial.fondoSecuencia5 = Fondo();
        go.SetActive(true);
        // 15 s brings the lesson to the first prompt.
        Player.Run(15);
    }

    /// <summary>Presses a key (with Up held for an upper punch); a punch's clip then calls its hit event.</summary>
    void Press(KeyCode key, bool up = false)
    {
        // Up is pressed one frame before the tap so the punch reads as upper, and released after
        // it.
        if (up) { Input.Press(KeyCode.UpArrow); Player.Frame(); }
        Host.Tap(key);
        Input.Release(KeyCode.UpArrow);
        // Only Z and X are punches, so only they fire the hit event here, as their clip would.
        if (key == KeyCode.Z || key == KeyCode.X)
        {
            if (up) pato.ParticulaUpHit(); else pato.ParticulaHit();
        }
        // 0.2 s lets the tutorial react before the next press.
        Player.Run(0.2f);
    }

    [Fact]
    public void TheWholeLessonInvertsEveryPromptAndLoadsIntro1()
    {
        Scene();
        Assert.Equal(normal[0], tutorial.secuencia1[0].GetComponent<Image>().sprite);
        // Alpha equals 1 to three decimal places.
        Assert.Equal(1f, tutorial.secuencia1[0].GetComponent<Image>().color.a, 3);
        var seen = new List<string>();
        Press(KeyCode.Z);
        // The first left jab hits the bag and plays the hitBolsa effect.
        Assert.True(saco.GetBool("Punch"));
        Assert.Equal("hitBolsa", ((AudioSource)MusicManager.Instance.Get("efectos")).clip.name);
        // last marks the final press of a row, after which 5 s pass for the next row to come up;
        // the final row relies on the 10 s wait at the end instead. The down arrow is the block.
        var steps = new (KeyCode key, bool up, bool last)[] {
            (KeyCode.Z, false, false), (KeyCode.X, false, true),
            (KeyCode.Z, true, false), (KeyCode.X, true, true),
            (KeyCode.LeftArrow, false, false), (KeyCode.DownArrow, false, false), (KeyCode.RightArrow, false, true),
            (KeyCode.DownArrow, false, false), (KeyCode.Z, false, false), (KeyCode.X, false, false) };
        Player.Run(5);
        foreach (var step in steps)
        {
            // The prompt is recorded before each press, so seen lists what was asked for.
            seen.Add(tutorial.textoMensaje.text);
            Press(step.key, step.up);
            if (step.last) Player.Run(5);
        }
        Assert.Equal(new[] { "Low Left Jab!", "Low Right Jab!", "Upper Left Jab!", "Upper Right Jab!", "Left Dodge!", "Block!",
            "Right Dodge!", "Block!", "Low left Jab!", "Low right Jab!" }, seen);
        // Every button of every row ends on its inverted sprite.
        foreach (InvierteBoton[] row in new[] { tutorial.secuencia1, tutorial.secuencia2, tutorial.secuencia3, tutorial.secuencia4, tutorial.secuencia5 })
            foreach (InvierteBoton boton in row)
                Assert.Contains(boton.GetComponent<Image>().sprite, invertido);
        Player.Run(10);
        Assert.Equal(new[] { "Loading", "Intro1" }, loaded);
    }

    [Fact]
    public void AWrongPressResetsTheRowAndNSkipsToIntro1()
    {
        Scene();
        Press(KeyCode.Z);
        Player.Run(5);
        Press(KeyCode.Z);
        // The first jab of row 2 inverts its button.
        Assert.Equal(invertido[0], tutorial.secuencia2[0].GetComponent<Image>().sprite);
        Press(KeyCode.Z);
        // A second left jab where the right one was due resets the row to its normal sprites and
        // the prompt to its start.
        Assert.Equal(new[] { normal[0], normal[1] }, System.Array.ConvertAll(tutorial.secuencia2, b => b.GetComponent<Image>().sprite));
        Assert.Equal("Low Left Jab!", tutorial.textoMensaje.text);
        Press(KeyCode.Z);
        Press(KeyCode.X);
        Player.Run(5);
        Assert.Equal("Upper Left Jab!", tutorial.textoMensaje.text);

        // N skips the rest of the lesson.
        Host.Tap(KeyCode.N);
        Player.Run(3);
        Assert.Equal(new[] { "Loading", "Intro1" }, loaded);
    }

    [Fact]
    public void FightingStateActsOnlyWhenIdleAndReportsAPunchAtItsHitEvent()
    {
        Player.Reset();
        Host.Managers();
        FightingState fighter = Fighter.Make();
        var reported = new List<GlobalValues.PlayerInputs>();
        fighter.OnPlayerAttack += reported.Add;
        Player.Frame();
        // The tap sets NPunchLeft, but nothing is reported until ParticulaHit, the clip's hit
        // event, which reports a left punch.
        Host.Tap(KeyCode.Z);
        Assert.True(fighter.Animator.GetBool("NPunchLeft"));
        Assert.Empty(reported);
        fighter.ParticulaHit();
        Assert.Equal(new[] { GlobalValues.PlayerInputs.BotonGolpeIzquierdo }, reported);

        // While the punch clip plays, neither a right jab nor a dodge sets its trigger, and no
        // further attack is reported.
        fighter.Animator.Play("PatoBox_PunchLeft");
        Host.Tap(KeyCode.X);
        Host.Tap(KeyCode.LeftArrow);
        Assert.False(fighter.Animator.GetBool("NPunchRight"));
        Assert.False(fighter.Animator.GetBool("DodgeLeft"));
        Assert.Single(reported);

        fighter.Animator.Play("PatoBox_Idle");
        Input.Press(KeyCode.UpArrow);
        Host.Tap(KeyCode.Z);
        Assert.Equal(GlobalValues.TypeOfDamage.High, fighter.DamageDone);    // a forward combo is a high punch
        Input.Release(KeyCode.UpArrow);
        // X without Up gives low damage, and Up with X gives high damage again.
        Host.Tap(KeyCode.X);
        Assert.Equal(GlobalValues.TypeOfDamage.Low, fighter.DamageDone);
        Input.Press(KeyCode.UpArrow);
        Host.Tap(KeyCode.X);
        Assert.Equal(GlobalValues.TypeOfDamage.High, fighter.DamageDone);
    }
}
