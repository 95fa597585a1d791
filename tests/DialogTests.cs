/*
 * Runs the first floor's dialog flow end to end. Floor builds the managers, the player, a dialog
 * screen with three answer buttons and two balloons, the four NPCs and the story controller,
 * wiring private fields through reflective Set calls. It also writes a localization JSON whose
 * values are the upper-cased keys. Each test then moves one NPC in front of the player and presses
 * Z. It advances the screen by firing the first balloon's clip-end event directly through
 * ClipEnds, and asserts on texts, flags, indexData and the scenes loaded in order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Tipo = BloqueInfo.Tipo;

public class DialogTests
{
    Patobox3DController player;
    DialogSystemController screen;
    NpcController story;
    InteractiveNpc_Faith faith;
    InteractiveNpc_Secretary secretary;
    InteractiveNpc_Billy billy;
    InteractiveNpc_Pizzi pizzi;
    GameObject keycard, minigame, floorManager, dangerRoom, hodor, upgrade;
    Animator archivesDoor;
    /// <summary>
    /// Filled by the sceneLoaded handler registered in Floor, in load order, so a test can compare
    /// the exact sequence of loaded scene names.
    /// </summary>
    readonly List<string> scenes = new List<string>();

    /// <summary>
    /// nextBloque holds one target key per answer, in answer order, and the balloon-type array is
    /// sized to texts so every text has a type slot; for example Block(0, Pregunta, "q1",
    /// {"a1","a2"}, 1, 2) sends a1 to block 1 and a2 to block 2.
    /// </summary>
    static BloqueInfo Block(int key, Tipo tipo, string question, string[] texts, params int[] next)
    {
        return new BloqueInfo { keyBloque = key, miTipo = tipo, npcQuestionKey = question, textKeys = texts, nextBloque = next, globosSprites = new BloqueInfo.TipoGlobo[texts.Length] };
    }

    /// <summary>
    /// Shared closing block with key 99 and no texts; every conversation built here reaches it
    /// through a nextBloque of 99.
    /// </summary>
    static readonly BloqueInfo End = Block(99, Tipo.Respuesta, null, new string[0]);

    /// <summary>
    /// jsonFileName names the dialog_test.json file that Floor writes, so every key in these blocks
    /// is resolved through that file.
    /// </summary>
    static CharacterDialogData Data(params BloqueInfo[] bloques)
    {
        var d = ScriptableObject.CreateInstance<CharacterDialogData>();
        d.jsonFileName = "dialog_test";
        d.backgroundSprite = new Sprite();
        d.dialogueStills = new[] { new Sprite() };
        d.bloques = bloques;
        return d;
    }

    /// <summary>A talk of one question with one answer that ends it.</summary>
    static CharacterDialogData[] Short() { return new[] { Data(Block(0, Tipo.Pregunta, "q1", new[] { "a1" }, 99), End) }; }

    /// <summary>
    /// The NPC starts at z = 100, away from the player, until PunchNpc moves it; all NPCs share the
    /// one CharacterDialog, the dialog canvas and the interaction icon.
    /// </summary>
    T Npc<T>(string name, CharacterDialogData[] datas, InteractionIcon icon, Transform dialogHolder) where T : MonoBehaviour
    {
        GameObject go = Host.Make(name);
        go.transform.position = new Vector3(0, 0, 100);
        go.AddComponent<BoxCollider>();
        T npc = go.AddComponent<T>();
        npc.Set("characterDialog", dialogHolder.GetComponent<CharacterDialog>()).Set("dialogCanvas", screen.dialogCanvas);
        npc.Set("datas", datas).Set("UI_interactionIcon", icon);
        return npc;
    }

    /// <summary>An answer button or a balloon: its animator, the relay of its clips' event, its text.</summary>
    static void Box(string name, Transform parent, bool info)
    {
        GameObject b = Host.Make(name, parent);
        b.AddComponent<Animator>();
        b.AddComponent<Dialog_Respuestas>();
        // Only balloons (info true) get an Image; answer buttons carry just the animator, the
        // event relay and the text.
        if (info) b.AddComponent<Image>();
        // The text is the box's first child, which Button, ClipEnds and the balloon assertions
        // reach with GetChild(0).
        Host.Add<Text>("Text", b.transform);
        b.SetActive(true);
    }

    /// <summary>The first floor: the managers, the player, the dialog screen, the four NPCs and the story's objects.</summary>
    void Floor(CharacterDialogData[] faithData, CharacterDialogData[] billyData = null)
    {
        Player.Reset();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        // Every key the dialog tests resolve; nada is absent, which
        // AMissingTextKeyShowsThePlaceholder relies on.
        string[] keys = { "q1", "a1", "a2", "r1", "r2", "q2", "b1", "b2", "b3" };
        // Each key is stored with its upper-cased value, e.g. {"key":"q1","value":"Q1"}, so a
        // shown "Q1" proves key q1 went through localization.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "dialog_test.json"),
            "{\"items\":[" + string.Join(",", keys.Select(k => "{\"key\":\"" + k + "\",\"value\":\"" + k.ToUpper() + "\"}")) + "]}");
        Host.Managers();
        Host.Add<LocalizationManager>("LocalizationManager");
        // The handler appends to this instance's scenes list each time a scene loads after Floor.
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
        GameObject pausa = Host.Make("Pausa");
        pausa.AddComponent<PausaManager>().guantesAnimator = pausa.AddComponent<Animator>();
        pausa.SetActive(true);

        GameObject pato = Host.Make("Patobox");
        pato.tag = "Patobox";
        pato.AddComponent<CharacterController>();
        pato.AddComponent<Animator>();
        pato.AddComponent<SpriteRenderer>();
        pato.AddComponent<AudioSource>();
        // Mask value 1 selects only Unity's Default layer for the capsule cast.
        player = pato.AddComponent<Patobox3DController>().Set("capsuleCastLayer", (LayerMask)1).Set("bobEffecAnimator", pato.GetComponent<Animator>());
        pato.SetActive(true);

        GameObject ds = Host.Make("DialogSystem");
        screen = ds.AddComponent<DialogSystemController>();
        // The one CharacterDialog every NPC receives through Npc; it starts disabled.
        ds.AddComponent<CharacterDialog>().enabled = false;
        GameObject canvas = Host.Make("DialogCanvas", ds.transform);
        screen.dialogCanvas = canvas.AddComponent<Canvas>();
        // Starts hidden; the tests read dialogCanvas.enabled as the sign that a talk is open.
        screen.dialogCanvas.enabled = false;
        canvas.AddComponent<Animator>();
        screen.questionText = Host.Add<Text>("Question", canvas.transform);
        screen.npcImage = Host.Add<Image>("Npc", canvas.transform);
        screen.dynamicBackgroundImage = Host.Add<Image>("Background", canvas.transform);
        screen.selectorObj = Host.Add<Image>("Selector", canvas.transform).transform;
        screen.infoBallons = new[] { new Sprite(), new Sprite(), new Sprite() };
        screen.dialogosPreguntaPadre = Host.Add<Transform>("Preguntas", canvas.transform).gameObject;
        screen.dialogosInfo = Host.Add<Transform>("Info", canvas.transform).gameObject;
        // With three buttons, a question with one answer shows it on Button(1), two answers on
        // buttons 0 and 2, and three on 0, 1 and 2, as the tests assert.
        for (int i = 0; i < 3; i++) Box("Boton" + i, screen.dialogosPreguntaPadre.transform, false);
        for (int i = 0; i < 2; i++) Box("Globo" + i, screen.dialogosInfo.transform, true);
        canvas.SetActive(true);
        ds.SetActive(true);

        GameObject iconObject = Host.Make("InteractionIcon");
        InteractionIcon icon = iconObject.AddComponent<InteractionIcon>();
        icon.Set("icon", iconObject.AddComponent<Image>()).Set("iconsSprites", new[] { new Sprite(), new Sprite(), new Sprite() });
        faith = Npc<InteractiveNpc_Faith>("Faith", faithData, icon, ds.transform);
        // Three conversations so the secretary's indexData has later talks to move to.
        secretary = Npc<InteractiveNpc_Secretary>("Secretary", Short().Concat(Short()).Concat(Short()).ToArray(), icon, ds.transform);
        // Billy gets Short unless a test passes its own conversations, as the Billy test does with
        // three.
        billy = Npc<InteractiveNpc_Billy>("Billy", billyData ?? Short(), icon, ds.transform);
        pizzi = Npc<InteractiveNpc_Pizzi>("Pizzi", Short(), icon, ds.transform);
        minigame = Host.Make("Minigame");
        floorManager = Host.Make("FloorManager");
        // The objects Billy's minigame turns on and off, checked through activeSelf in the Billy
        // test.
        billy.Set("minigame", minigame).Set("patoboxMinigame", Host.Make("PatoboxMinigame")).Set("floorManager", floorManager);

        GameObject sc = Host.Make("NpcController");
        story = sc.AddComponent<NpcController>();
        keycard = Host.Make("Keycard");
        dangerRoom = Host.Make("DangerRoomBase");
        archivesDoor = Host.Add<Animator>("ArchivesDoor");
        story.Set("npc_billy", billy).Set("npc_secretary", secretary).Set("npc_faith", faith).Set("keycard", keycard).Set("printedKeycard", Host.Make("Printed"));
        story.Set("archivesDoor", archivesDoor).Set("telonAnim", Host.Add<Animator>("Telon")).Set("pizzi", pizzi.gameObject).Set("dangerRoomBase", dangerRoom);
        hodor = Host.Make("LobbyDoor");
        // In the tests, SentEvent on the typeEvent 0 object lets the secretary hand over the
        // keycard, and on the typeEvent 1 object brings Pizzi in.
        hodor.AddComponent<EventObject>().Set("typeEvent", 0).Set("npcController", story);
        upgrade = Host.Make("KeycardUpgrade");
        upgrade.AddComponent<EventObject>().Set("typeEvent", 1).Set("npcController", story);
        // Pizzi is not activated here; PizzisTalkLoadsTheFightThroughTheComic expects the upgrade
        // event to make it active.
        foreach (GameObject go in new[] { faith.gameObject, secretary.gameObject, billy.gameObject, sc, hodor, upgrade }) go.SetActive(true);
        Player.Run(1.2f);
    }

    /// <summary>The player walks up to the NPC so that the capsule cast finds it, then punches it.</summary>
    void PunchNpc(MonoBehaviour npc)
    {
        // Every NPC goes back to z = 100 first, so only the chosen one can stand in front of the
        // player.
        foreach (MonoBehaviour n in new MonoBehaviour[] { faith, secretary, billy, pizzi }) n.transform.position = new Vector3(0, 0, 100);
        Player.Run(1.1f);
        // (0, 4, 4) is ahead of the player; the 0.1 s run comes before Z so the cast can find the
        // NPC first.
        npc.transform.position = new Vector3(0, 4, 4);
        Player.Run(0.1f);
        Host.Tap(KeyCode.Z);
        Player.Run(1.5f);
    }

    /// <summary>The clip under way runs to its end and its TermineAniamacion event fires.</summary>
    void ClipEnds()
    {
        Player.Run(0.6f);
        // Only the first balloon's relay is fired; every step of every talk here is advanced
        // through it.
        screen.dialogosInfo.transform.GetChild(0).GetComponent<Dialog_Respuestas>().TermineAniamacion();
        Player.Run(0.3f);
    }

    /// <summary>Once the question is in, a punch takes the only answer; then the screen closes.</summary>
    void Answer()
    {
        // The first ClipEnds ends the question's clip; after Z picks the answer, the second ends
        // the answer's clip, and the 1.5 s run lets the screen close.
        ClipEnds();
        Host.Tap(KeyCode.Z);
        ClipEnds();
        Player.Run(1.5f);
    }

    void Talk(MonoBehaviour npc) { PunchNpc(npc); Answer(); }

    string Button(int i) { return screen.dialogosPreguntaPadre.transform.GetChild(i).GetChild(0).GetComponent<Text>().text; }

    [Fact]
    public void FaithsConversationRunsToTheEndAndUnlocksBillysMinigame()
    {
        // Trace: block 0 offers a1 and a2; Down then Z picks a2 and leads to block 2's balloons r1
        // and r2, which lead to block 3's question q2. There, Down then Z picks b2, whose target
        // 99 ends the talk.
        Floor(new[] { Data(
            Block(0, Tipo.Pregunta, "q1", new[] { "a1", "a2" }, 1, 2),
            Block(1, Tipo.Respuesta, null, new[] { "r1" }, 99),
            Block(2, Tipo.Respuesta, null, new[] { "r1", "r2" }, 3),
            Block(3, Tipo.Pregunta, "q2", new[] { "b1", "b2", "b3" }, 3, 99, 3), End) });
        PunchNpc(faith);
        Assert.False(player.enabled);
        Assert.True(screen.dialogCanvas.enabled);
        Assert.Equal(new[] { "Q1", "A1", "A2" }, new[] { screen.questionText.text, Button(0), Button(2) });
        ClipEnds();

        Host.Tap(KeyCode.DownArrow);
        Host.Tap(KeyCode.Z);
        ClipEnds();
        Assert.Equal(new[] { "R1", "R2" }, Enumerable.Range(0, 2).Select(i => screen.dialogosInfo.transform.GetChild(i).GetChild(0).GetComponent<Text>().text));
        ClipEnds();

        // Z passes the r1 and r2 balloons and goes on to block 3.
        Host.Tap(KeyCode.Z);
        Player.Run(1f);
        Assert.Equal(new[] { "Q2", "B1", "B2", "B3" }, new[] { screen.questionText.text, Button(0), Button(1), Button(2) });
        ClipEnds();
        Host.Tap(KeyCode.DownArrow);
        Host.Tap(KeyCode.Z);
        ClipEnds();
        Player.Run(1.5f);

        Assert.False(screen.dialogCanvas.enabled);
        Assert.True(player.enabled);
        Assert.Equal(GlobalValues.Gamestate.Explorando, InputManager.Instance.GetGameState());
        // Finishing Faith's conversation moves both Faith and Billy to their second conversation,
        // index 1.
        Assert.Equal(1, faith.indexData);
        Assert.Equal(1, billy.indexData);
    }

    [Fact]
    public void AMissingTextKeyShowsThePlaceholder()
    {
        // The question key nada is missing from the JSON, so the question shows the placeholder,
        // trailing space included, while the answer a1 still resolves.
        Floor(new[] { Data(Block(0, Tipo.Pregunta, "nada", new[] { "a1" }, 99), End) });
        PunchNpc(faith);
        Assert.Equal("Localization text not found ", screen.questionText.text);
        Assert.Equal("A1", Button(1));
    }

    [Fact]
    public void TheSelectorSkipsInactiveButtons()
    {
        // Block 0's two answers go to 99 and 3 and sit on buttons 0 and 2, leaving button 1
        // inactive.
        Floor(new[] { Data(
            Block(0, Tipo.Pregunta, "q1", new[] { "a1", "a2" }, 99, 3),
            Block(3, Tipo.Pregunta, "q2", new[] { "b1" }, 99), End) });
        PunchNpc(faith);
        ClipEnds();
        Assert.Equal(0, screen.GetButton());
        // Down from 0 lands on 2, skipping inactive button 1; Up then Down comes back to 2, where
        // the selector's local y is -250.
        Host.Tap(KeyCode.DownArrow);
        Assert.Equal(2, screen.GetButton());
        Host.Tap(KeyCode.UpArrow);
        Host.Tap(KeyCode.DownArrow);
        Assert.Equal(-250f, screen.selectorObj.localPosition.y);
        // Z on button 2 takes target 3, a one-answer question whose answer sits on button 1, so
        // Down stays on 1.
        Host.Tap(KeyCode.Z);
        ClipEnds();
        ClipEnds();
        Assert.Equal("Q2", screen.questionText.text);
        Assert.Equal(1, screen.GetButton());
        Host.Tap(KeyCode.DownArrow);
        Assert.Equal(1, screen.GetButton());
        Host.Tap(KeyCode.Z);
        ClipEnds();
        Player.Run(1.5f);
        Assert.False(screen.dialogCanvas.enabled);
    }

    [Fact]
    public void TheSecretaryHandsTheKeycardOnlyAfterTheHodorEvent()
    {
        // The second talk leaves indexData at 1 with no keycard; only after the hodor object's
        // SentEvent does a third talk show the keycard and turn off the secretary's collider.
        Floor(Short());
        Talk(secretary);
        Talk(secretary);
        Assert.Equal(1, secretary.indexData);
        Assert.False(keycard.activeSelf);
        hodor.GetComponent<EventObject>().SentEvent();
        Talk(secretary);
        Assert.True(keycard.activeSelf);
        Assert.False(secretary.GetComponent<Collider>().enabled);
        Assert.True(player.enabled);
    }

    [Fact]
    public void BillysTalkAfterTheMinigameOpensTheArchivesAndLoadsTheDangerRoom()
    {
        Floor(Short(), Short().Concat(Short()).Concat(Short()).ToArray());
        // Faith's talk comes first, as in the first test, so Billy's talk then starts his minigame
        // and hides the player.
        Talk(faith);
        Talk(billy);
        Assert.True(minigame.activeSelf && floorManager.activeSelf);
        Assert.False(player.gameObject.activeSelf);

        // Called directly; after it the player is back and the minigame hidden, and answering the
        // talk left open opens the archives door and loads Denscity_Floor1DangerRoom exactly once.
        story.Event_MinigameOver();
        Player.Run(1.5f);
        Assert.True(player.gameObject.activeSelf);
        Assert.False(minigame.activeSelf);
        Answer();
        Assert.True(archivesDoor.GetBool("OpenDoor"));
        Assert.Equal(new[] { "Denscity_Floor1DangerRoom" }, scenes);
        Assert.True(dangerRoom.activeSelf);
        Assert.True(player.enabled);
    }

    [Fact]
    public void PizzisTalkLoadsTheFightThroughTheComic()
    {
        Floor(Short());
        // The upgrade event brings Pizzi in and takes Faith out; after Pizzi's talk the 3 s run
        // lets Loading and then PeleaPizzicanatra load, in that order.
        upgrade.GetComponent<EventObject>().SentEvent();
        Assert.True(pizzi.gameObject.activeSelf);
        Assert.False(faith.gameObject.activeSelf);
        Talk(pizzi);
        Player.Run(3f);
        Assert.Equal(new[] { "Loading", "PeleaPizzicanatra" }, scenes);
    }

    [Fact]
    public void BothDialogScreensSkipABusyBalloonAndShowEveryText()
    {
        Player.Reset();
        // Builds a DialogSystemManager on its own, without Floor, with three answer buttons and
        // three balloons.
        GameObject go = Host.Make("DialogSystemManager");
        DialogSystemManager m = go.AddComponent<DialogSystemManager>();
        m.questionImage = Host.Add<Image>("Question", go.transform);
        m.dialogCanvas = Host.Add<Canvas>("Canvas", go.transform);
        m.selectionObject = Host.Add<Image>("Selector", go.transform).transform;
        m.dialogosSelection = Host.Add<Transform>("Preguntas", go.transform).gameObject;
        m.dialogosInfo = Host.Add<Transform>("Info", go.transform).gameObject;
        for (int i = 0; i < 3; i++) Box("Boton" + i, m.dialogosSelection.transform, false);
        for (int i = 0; i < 3; i++) Box("Globo" + i, m.dialogosInfo.transform, true);
        go.SetActive(true);
        Transform[] globos = Enumerable.Range(0, 3).Select(i => m.dialogosInfo.transform.GetChild(i)).ToArray();
        // Balloons 1 and 2 are put in the Vacio state and balloon 0 is left as created, the busy
        // one the test name refers to; both texts are expected to land in balloons 1 and 2.
        globos[1].GetComponent<Animator>().Play("Vacio");
        globos[2].GetComponent<Animator>().Play("Vacio");
        m.SetInfoBoxes(new[] { "R1", "R2" }, new BloqueInfo.TipoGlobo[2]);
        Assert.Equal(new[] { "R1", "R2" }, globos.Skip(1).Select(g => g.GetChild(0).GetComponent<Text>().text));

        // The controller gets the same three balloon animators through infoBoxesAnimator and must
        // fill the same two balloons.
        DialogSystemController c = go.AddComponent<DialogSystemController>();
        c.infoBallons = new Sprite[3];
        c.Set("infoBoxesAnimator", globos.Select(g => g.GetComponent<Animator>()).ToList());
        c.SetInfoBoxes(new[] { "C1", "C2" }, new BloqueInfo.TipoGlobo[2]);
        Assert.Equal(new[] { "C1", "C2" }, globos.Skip(1).Select(g => g.GetChild(0).GetComponent<Text>().text));
    }
}
