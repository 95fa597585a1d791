/*
 * Builds cut-down copies of the story scenes by hand: the two Intro1 variants, Intro2, the
 * credits, the Faith cutscene trigger and the FaithThanks screen. It then runs the clock to check
 * when panels show, which music plays and which scenes load. Boot resets the host before each
 * scene and records every loaded scene name in loads, the main result each test reads. Each
 * builder wires private fields through Set and activates its objects last, and Music and Send
 * reach a private AudioSource and private methods by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XboxCtrlrInput;
using Xunit;

public class StoryScenesTests
{
    /// <summary>
    /// Names of loaded scenes in order; tests compare the whole list, so a Loading scene in between
    /// matters.
    /// </summary>
    readonly List<string> loads = new List<string>();

    void Boot()
    {
        Player.Reset();
        Host.Managers();
        SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.name);
    }

    /// <summary>
    /// The current music is the clip name of MusicManager's private musicaActual source.
    /// </summary>
    static string Music() { return ((AudioSource)MusicManager.Instance.Get("musicaActual")).clip.name; }

    /// <summary>
    /// The same reflection lookup as Call in the Pizzicanatra tests, with the result dropped; used
    /// to fire private OnTriggerEnter handlers.
    /// </summary>
    static void Send(object target, string message, params object[] args)
    {
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    static Animator[] Intro1()
    {
        GameObject go = Host.Make("Intro1Manager");
        Intro1Manager manager = go.AddComponent<Intro1Manager>();
        var panels = new Animator[9];
        for (int i = 0; i < 9; i++)
        {
            // panels[i] is wired to animacion(i+1), so panels[0] is the first panel.
            panels[i] = Host.Make("Vineta" + (i + 1), go.transform).AddComponent<Animator>();
            manager.Set("animacion" + (i + 1), panels[i]);
        }
        go.SetActive(true);
        return panels;
    }

    static Intro1Killpatrick Killpatrick()
    {
        GameObject go = Host.Make("Intro1Killpatrick");
        Intro1Killpatrick intro = go.AddComponent<Intro1Killpatrick>();
        // Each clip object gets an AvisaIntro and goes into the field of the same name; the test
        // later calls AvisaPadre on them by child index.
        foreach (string clip in new[] { "anim1", "anim2", "anim3", "anim4", "anim5" })
        {
            GameObject anim = Host.Make(clip, go.transform);
            anim.AddComponent<AvisaIntro>();
            intro.Set(clip, anim);
        }
        go.SetActive(true);
        return intro;
    }

    /// <summary>Every caption box transparent with its Text as first child, the other art inactive.</summary>
    static Intro2Manager Intro2()
    {
        GameObject go = Host.Make("Intro2Manager");
        Intro2Manager manager = go.AddComponent<Intro2Manager>();
        // One part for each public field, with a component matching the field type: Image, Text or
        // SpriteRenderer, and an Animator for anything else.
        foreach (FieldInfo f in typeof(Intro2Manager).GetFields())
        {
            GameObject part = Host.Make(f.Name);
            Component c = f.FieldType == typeof(Image) ? part.AddComponent<Image>() : f.FieldType == typeof(Text) ? part.AddComponent<Text>()
                : f.FieldType == typeof(SpriteRenderer) ? (Component)part.AddComponent<SpriteRenderer>() : part.AddComponent<Animator>();
            // Images and Texts start at alpha 0 so the test can watch them fade in;
            // SpriteRenderers keep their default colour.
            if (c is Graphic g) g.color = new Color(1, 1, 1, 0);
            if (c is Image) Host.Add<Text>("Texto", part.transform).color = new Color(1, 1, 1, 0);
            if (!(c is Animator)) part.SetActive(true);
            f.SetValue(manager, c);
        }
        go.SetActive(true);
        return manager;
    }

    static Animator Credits()
    {
        GameObject go = Host.Make("Creditos");
        Animator roll = go.AddComponent<Animator>();
        // Disabled at the start; the credits test checks that it switches on after the load.
        roll.enabled = false;
        go.AddComponent<Creditos>();
        go.SetActive(true);
        return roll;
    }

    [Fact]
    public void Intro1PlaysItsNinePanelsThenLoadsTheFightTutorial()
    {
        Boot();
        Animator[] panels = Intro1();
        // After 3.5 s the second panel shows and the first is gone.
        Player.Run(3.5f);
        Assert.True(panels[1].gameObject.activeSelf && !panels[0].gameObject.activeSelf);
        Assert.Equal("Pelea", Music());
        // At 34.5 s the sixth panel shows but not the eighth, and nothing has loaded; 1.5 s more
        // loads PeleaTutorial.
        Player.Run(31f);
        Assert.True(panels[5].gameObject.activeSelf && !panels[7].gameObject.activeSelf);
        Assert.Empty(loads);
        Player.Run(1.5f);
        Assert.Equal(new[] { "PeleaTutorial" }, loads);
    }

    [Fact]
    public void Intro1KilpatrickClipsStepToTheFightTutorial()
    {
        Boot();
        Intro1Killpatrick intro = Killpatrick();
        Player.Run(1.1f);
        Transform clips = intro.transform;
        Assert.True(clips.GetChild(0).gameObject.activeSelf);
        // AvisaPadre(i) from each of the first four clips steps on, leaving the fifth shown and
        // the fourth hidden.
        for (int i = 0; i < 4; i++) clips.GetChild(i).GetComponent<AvisaIntro>().AvisaPadre(i);
        Assert.True(clips.GetChild(4).gameObject.activeSelf && !clips.GetChild(3).gameObject.activeSelf);
        clips.GetChild(4).GetComponent<AvisaIntro>().AvisaPadre(4);
        Player.Run(1f);
        Assert.Equal(new[] { "PeleaTutorial" }, loads);
    }

    [Fact]
    public void SkipKeysLoadTheNextSceneAtOnce()
    {
        // Five separate scenes; each case clears loads and boots again before building the next.
        Boot();
        Intro1();
        Host.Tap(KeyCode.Escape);
        Player.Run(1f);
        Assert.Equal(new[] { "PeleaTutorial" }, loads);

        loads.Clear();
        Boot();
        Intro1();
        XCI.Press(XboxButton.Start);
        Player.Run(1f);
        Assert.Equal(new[] { "PeleaTutorial" }, loads);

        loads.Clear();
        Boot();
        Killpatrick();
        Player.Run(1.1f);
        Host.Tap(KeyCode.Return);
        Player.Run(1f);
        Assert.Equal(new[] { "PeleaTutorial" }, loads);

        loads.Clear();
        Boot();
        Intro2();
        Host.Tap(KeyCode.Escape);
        Player.Run(2f);
        // Skipping Intro2 passes through Loading and switches the music to Lobby; the credits skip
        // also passes through Loading on its way to Menu.
        Assert.Equal(new[] { "Loading", "Denscity_Floor1Base" }, loads);
        Assert.Equal("Lobby", Music());

        loads.Clear();
        Boot();
        Credits();
        Host.Tap(KeyCode.Escape);
        Player.Run(2f);
        Assert.Equal(new[] { "Loading", "Menu" }, loads);
    }

    [Fact]
    public void Intro2FadesItsCaptionsThenCrossfadesToLobbyAndLoadsTheFirstFloor()
    {
        Boot();
        Intro2Manager intro = Intro2();
        Player.Run(2.1f);
        // By 2.1 s the first caption box and its Text child are fully opaque.
        Assert.Equal(1f, intro.mensaje1_1.color.a);
        Assert.Equal(1f, intro.mensaje1_1.transform.GetChild(0).GetComponent<Text>().color.a);
        Player.Run(70.9f);
        // At 73 s the music is crossfading, by 75 s it is Lobby with the last caption faded out,
        // and by 82 s the floor loads directly, without Loading.
        Assert.True(MusicManager.Instance.isCrossFading);
        Player.Run(2f);
        Assert.Equal("Lobby", Music());
        Assert.Equal(0f, intro.textMensaje4_6.color.a);
        Assert.Empty(loads);
        Player.Run(7f);
        Assert.Equal(new[] { "Denscity_Floor1Base" }, loads);
    }

    [Fact]
    public void EnteringTheFaithTriggerPlaysTheCutsceneAndGivesControlBackWithLobby()
    {
        Boot();
        GameObject patobox = Host.Make("Patobox");
        patobox.tag = "Patobox";
        Collider player = patobox.AddComponent<BoxCollider>();
        patobox.SetActive(true);
        PlayFaithIntroMusic piano = Host.Make("TriggerMusicPiano").AddComponent<PlayFaithIntroMusic>().Set("startIntro", true);
        piano.gameObject.SetActive(true);
        GameObject faith = Host.Make("Faith"), cam = Host.Make("CutsceneCam"), cutscene = Host.Make("Cutscene");
        Faithcutscene clip = Host.Make("FaithClip", cutscene.transform).AddComponent<Faithcutscene>();
        clip.faith = faith;
        clip.patobox = patobox;
        clip.gameObject.SetActive(true);
        GameObject trigger = Host.Make("CutsceneFaithTrigger");
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<CutsceneFaithTrigger>().Set("cutScene", cutscene).Set("cutSceneCam", cam).Set("patobox", patobox).Set("triggerMusicPiano", piano.gameObject);
        trigger.SetActive(true);
        // One frame runs before either trigger is entered.
        Player.Frame();

        // The piano trigger alone switches the music to FaithIntro.
        Send(piano, "OnTriggerEnter", player);
        Player.Run(2f);
        Assert.Equal("FaithIntro", Music());
        Send(trigger.GetComponent<CutsceneFaithTrigger>(), "OnTriggerEnter", player);
        Player.Run(0.6f);
        // 0.6 s after the cutscene trigger, the cutscene camera is on and the Patobox hidden, but
        // the cutscene itself is not shown yet.
        Assert.True(cam.activeSelf && !patobox.activeSelf && !cutscene.activeSelf);
        Player.Run(0.6f);
        // By 1.2 s the cutscene shows, and both triggers compare equal to null, Unity's sign that
        // their objects were destroyed.
        Assert.True(cutscene.activeSelf && trigger == null && piano == null);

        // Ending the clip restores Faith and the Patobox within 0.6 s, and Lobby music 2 s later.
        clip.TerminoCutScene();
        Player.Run(0.6f);
        Assert.True(faith.activeSelf && patobox.activeSelf && !cutscene.activeSelf);
        Player.Run(2f);
        Assert.Equal("Lobby", Music());
    }

    [Fact]
    public void FaithThanksFadesInAndReturnsToTheSplashScreenAfterFiveSeconds()
    {
        Boot();
        Image black = Host.Add<Image>("FondoNegro");
        GameObject go = Host.Make("IntroManager");
        IntroManager intro = go.AddComponent<IntroManager>();
        intro.fondoNegro = black;
        go.AddComponent<FaithGracias>().iManager = intro;
        go.SetActive(true);
        // The black stays at alpha 0 through 4.9 s and nothing loads; SplashScreen loads by 5.6 s.
        Player.Run(4.9f);
        Assert.Equal(0f, black.color.a);
        Assert.Empty(loads);
        Player.Run(0.7f);
        Assert.Equal(new[] { "SplashScreen" }, loads);
    }

    [Fact]
    public void CreditsRollOnceLoadedAndReturnToTheMenuAfterTheirEnd()
    {
        Boot();
        Animator roll = null;
        // The credits objects are built only when the Creditos scene loads, so roll stays null
        // until then.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Creditos") roll = Credits(); };
        LoadingManager.Instance.Load(GlobalValues.ScenesNames.Creditos, LoadingManager.LoadingType.Fade);
        Player.Run(0.7f);
        // Still disabled at 0.7 s, the roll is enabled by 1.2 s.
        Assert.False(roll.enabled);
        Player.Run(0.5f);
        Assert.True(roll.enabled);
        // X speeds the roll to 6, and Z sets it back to 1.
        Host.Tap(KeyCode.X);
        Assert.Equal(6f, roll.speed);
        Host.Tap(KeyCode.Z);
        Assert.Equal(1f, roll.speed);

        roll.GetComponent<Creditos>().TerminoAnimacion();
        // After TerminoAnimacion nothing loads for 3.9 s; by 5.9 s Loading and Menu have followed.
        Player.Run(3.9f);
        Assert.Equal(new[] { "Creditos" }, loads);
        Player.Run(2f);
        Assert.Equal(new[] { "Creditos", "Loading", "Menu" }, loads);
    }
}
