/*
 * Drives the breakables mini-game reached through the Billy NPC on the stub player. Scene builds
 * the floor, the mini-game player, the breakables, a dialog screen, the NPCs and a FloorManager
 * with its HUD texts, then runs the intro and countdown up to GO!. Each test then punches with X
 * taps, turns with the right arrow and runs game time. The tests check the timer, the
 * left-to-break count, the combo and the countdown texts, and what follows a break or the end of
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BreakablesTests
{
    /// <summary>
    /// These fields keep what Scene built for the test methods; xUnit makes a new instance for each
    /// test, so each test sees only its own scene.
    /// </summary>
    FloorManager floor;
    Patobox3DController player;
    CharacterDialog dialog;
    CharacterDialogData[] datas;
    /// <summary>
    /// Scene fills this in the order front (0, 0, 5), behind it (0, 0, 7), right (7, 0, 0) and back
    /// (0, 0, -7), and the tests index and break them in that order.
    /// </summary>
    readonly List<Breakable> breakables = new List<Breakable>();

    /// <summary>
    /// Builds one HUD box with an Animator and returns a Text on a child of that box, so the Text's
    /// parent leads back to the box. For the countdown, the box also gets a DecreaseCountdown whose
    /// bleep is the box's own AudioSource, and Scene reaches that clip through the parent.
    /// </summary>
    static Text Hud(string name, Transform canvas, bool countdown = false)
    {
        GameObject box = Host.Make(name, canvas);
        box.AddComponent<Animator>();
        if (countdown) box.AddComponent<DecreaseCountdown>().bleep = box.AddComponent<AudioSource>();
        box.SetActive(true);
        return Host.Add<Text>("Text", box.transform);
    }

    static AudioSource Sound(GameObject go, string clip) { AudioSource s = go.AddComponent<AudioSource>(); s.clip = Host.Clip(clip); return s; }

    /// <summary>
    /// The breakable is placed by world position. The Breakable component is added only after the
    /// collider, the romper sound and the two pieces (local x of -0.5 and 0.5) exist, so all of
    /// them are in place when the object is switched on.
    /// </summary>
    static Breakable MakeBreakable(Transform parent, Vector3 at)
    {
        GameObject go = Host.Make("Rompible", parent);
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        Sound(go, "romper");
        for (int i = 0; i < 2; i++)
        {
            GameObject piece = Host.Make("Pieza", go.transform);
            piece.transform.localPosition = new Vector3(i - 0.5f, 0, 0);
            piece.SetActive(true);
        }
        Breakable b = go.AddComponent<Breakable>();
        go.SetActive(true);
        return b;
    }

    /// <summary>The minimal dialog screen Billy's final dialog opens on.</summary>
    static CharacterDialog DialogScreen()
    {
        GameObject go = Host.Make("DialogSystem");
        DialogSystemController ds = go.AddComponent<DialogSystemController>();
        CharacterDialog cd = go.AddComponent<CharacterDialog>();
        // Kept disabled so that dialog.enabled turning true in the tests marks the final dialog
        // opening.
        cd.enabled = false;
        ds.dialogCanvas = Host.Add<Canvas>("DialogCanvas", go.transform);
        ds.dialogCanvas.gameObject.AddComponent<Animator>();
        ds.questionText = Host.Add<Text>("Pregunta", go.transform);
        ds.npcImage = Host.Add<Image>("Npc", go.transform);
        ds.dynamicBackgroundImage = Host.Add<Image>("Fondo", go.transform);
        ds.selectorObj = Host.Add<Image>("Selector", go.transform).transform;
        ds.dialogosInfo = Host.Add<Canvas>("Info", go.transform).gameObject;
        ds.dialogosPreguntaPadre = Host.Add<Canvas>("Preguntas", go.transform).gameObject;
        // Three answer buttons sit under the question parent, each with an Animator and a Text;
        // the first test checks the EntradaOpcion flag on the second one, child index 1.
        for (int i = 0; i < 3; i++)
        {
            Dialog_Respuestas boton = Host.Add<Dialog_Respuestas>("Boton", ds.dialogosPreguntaPadre.transform);
            boton.gameObject.AddComponent<Animator>();
            Host.Add<Text>("Texto", boton.transform);
        }
        go.SetActive(true);
        return cd;
    }

    /// <summary>
    /// One question block with a single answer key pointing to block 99, plus one still. Scene
    /// makes three of these alike, so only their identity tells them apart when the first test
    /// expects the third.
    /// </summary>
    static CharacterDialogData Data()
    {
        CharacterDialogData d = ScriptableObject.CreateInstance<CharacterDialogData>();
        d.jsonFileName = "Billy";
        d.dialogueStills = new[] { new Sprite() };
        d.bloques = new[] { new BloqueInfo { miTipo = BloqueInfo.Tipo.Pregunta, npcQuestionKey = "q", textKeys = new[] { "a" }, nextBloque = new[] { 99 } } };
        return d;
    }

    /// <summary>The floor with Billy's mini-game: four breakables around the player (front, straight behind it, right, back), `far` more out of reach.</summary>
    void Scene(int far = 0, System.Action props = null)
    {
        TestFloor.Scene();
        Host.Add<LocalizationManager>("LocalizationManager");

        GameObject minigame = Host.Make("Minijuego");
        GameObject pato = Host.Make("PatoboxMinigame", minigame.transform);
        pato.AddComponent<CharacterController>();
        pato.AddComponent<SpriteRenderer>();
        pato.AddComponent<AudioSource>();
        // A rotationSpeed of 180 is what makes Turn's half second a quarter turn. The capsule cast
        // sees only the Interactive layer, whose mask is 1 shifted left by that layer's index.
        player = pato.AddComponent<Patobox3DController>().Set("bobEffecAnimator", pato.AddComponent<Animator>()).Set("rotationSpeed", 180f)
            .Set("capsuleCastLayer", (LayerMask)(1 << LayerMask.NameToLayer("Interactive")));
        pato.SetActive(true);
        Transform rompibles = Host.Add<Canvas>("Rompibles", minigame.transform).transform;
        // Four bare walls share the breakables' parent. With no far breakables the tests still
        // expect LEFT TO BREAK: 4, so the walls are not counted.
        for (int i = 0; i < 4; i++) Host.Make("Pared", rompibles).SetActive(true);
        foreach (Vector3 at in new[] { new Vector3(0, 0, 5), new Vector3(0, 0, 7), new Vector3(7, 0, 0), new Vector3(0, 0, -7) }) breakables.Add(MakeBreakable(rompibles, at));
        // Far breakables sit at (50, 0, 50), out of reach of every tap the tests make.
        for (int i = 0; i < far; i++) MakeBreakable(rompibles, new Vector3(50, 0, 50));
        minigame.SetActive(true);
        // Runs once the mini-game is active, so breakables[0] and its parent already exist for an
        // extra prop, and before the NPCs and the FloorManager are built.
        props?.Invoke();

        dialog = DialogScreen();
        GameObject npcs = Host.Make("Npcs");
        // The interaction icon is the first InteractionIcon returned by FindObjectsOfTypeAll,
        // which in this stub includes inactive objects.
        InteractiveNpc_Billy billy = npcs.AddComponent<InteractiveNpc_Billy>().Set("characterDialog", dialog).Set("dialogCanvas", dialog.GetComponent<DialogSystemController>().dialogCanvas)
            .Set("datas", datas = new[] { Data(), Data(), Data() }).Set("UI_interactionIcon", Resources.FindObjectsOfTypeAll<InteractionIcon>()[0]).Set("minigame", minigame).Set("patoboxMinigame", pato)
            .Set("patobox", Host.Make("Patobox").AddComponent<Patobox3DController>()); // as left by the talk that sent the player here
        NpcController npc = npcs.AddComponent<NpcController>().Set("npc_billy", billy).Set("npc_secretary", Host.Make("Secretary").AddComponent<InteractiveNpc_Secretary>())
            .Set("npc_faith", Host.Make("Faith").AddComponent<InteractiveNpc_Faith>());
        npcs.SetActive(true);

        GameObject fm = Host.Make("FloorManager");
        floor = fm.AddComponent<FloorManager>();
        billy.Set("floorManager", fm);
        GameObject canvas = Host.Make("CanvasMinigameRompibles", fm.transform);
        floor.npcController = npc;
        floor.canvasMinigameRompibles = canvas;
        floor.timerText = Hud("Timer", canvas.transform);
        floor.leftToBreakText = Hud("LeftToBreak", canvas.transform);
        floor.countdownText = Hud("Countdown", canvas.transform, true);
        floor.comboText = Hud("Combo", canvas.transform);
        floor.minigameBreakables = rompibles;
        floor.patobox = player;
        floor.cheers = Sound(fm, "cheers");
        floor.snaps = new[] { Sound(fm, "snap"), Sound(fm, "snap") };
        // The local fade starts before the FloorManager is switched on. 0.5 s later the rompibles
        // canvas must be hidden, and at 1.1 s the mini-game event fires.
        LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
        fm.SetActive(true);

        Player.Run(0.5f);
        Assert.False(canvas.activeSelf);
        Player.Run(0.6f);
        // Event_Minigame starts the countdown, and each run of 1 s shows the next digit: 3, 2,
        // then 1. After each digit the test itself calls PlayBleep and Call_DecreaseCountdown on
        // the countdown box, and one more frame then shows GO!.
        npc.Event_Minigame();
        DecreaseCountdown clip = floor.countdownText.transform.parent.GetComponent<DecreaseCountdown>();
        foreach (string shown in new[] { "3", "2", "1" })
        {
            Player.Run(1f);
            Assert.Equal(shown, floor.countdownText.text);
            clip.PlayBleep();
            clip.Call_DecreaseCountdown();
        }
        Player.Frame();
        Assert.Equal("GO!", floor.countdownText.text);
    }

    /// <summary>A quarter turn right: the player's cast loses the broken one and finds the next.</summary>
    void Turn()
    {
        // The arrow is held for 0.5 s at the rotationSpeed of 180 set in Scene, which gives 180 ×
        // 0.5 = 90 degrees.
        Input.Press(KeyCode.RightArrow);
        Player.Run(0.5f);
        Input.Release(KeyCode.RightArrow);
        Player.Run(0.1f);
    }

    [Fact]
    public void BreakingAllFourInACombo_ShowsAwesome_AndBillysFinalDialogStarts()
    {
        Scene();
        Player.Run(0.5f);
        // About 119.5 s of the two minutes remain here, shown as minutes and seconds.
        Assert.Equal("01 : 59", floor.timerText.text);
        Rigidbody piece = breakables[0].pieces[0];
        var combo = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            // Taps 1 and 2 punch straight ahead, at (0, 0, 5) and then at (0, 0, 7) behind it. One
            // right turn then faces (7, 0, 0) for tap 3, and a second turn faces (0, 0, -7) for
            // tap 4.
            if (i > 1) Turn();
            Host.Tap(KeyCode.X);
            // As with Unity objects, == null holds once the breakable has been destroyed.
            Assert.True(breakables[i] == null);
            Assert.Equal("LEFT TO BREAK: " + (3 - i), floor.leftToBreakText.text);
            combo.Add(floor.comboText.text);
        }
        Assert.Equal(new[] { "COMBO x1", "COMBO x2", "COMBO x3", "COMBO x4" }, combo);
        // The first piece is no longer frozen, moves along +z away from the player at the origin,
        // and has no parent.
        Assert.True(piece.constraints != RigidbodyConstraints.FreezeAll && piece.velocity.z > 0 && piece.transform.parent == null);
        // The break sound plays from a separate AudioSource named audioPlayer, because the
        // breakable that held the romper clip is already destroyed.
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.name == "audioPlayer" && s.clip.name == "romper" && s.isPlaying);
        Assert.Equal("AWESOME!", floor.countdownText.text);
        Assert.True(floor.cheers.isPlaying);

        // Nothing opens 0.9 s after the last break. By 2.4 s the dialog is on with the third data,
        // the FloorManager and the mini-game player are off, and the second answer button has
        // EntradaOpcion set.
        Player.Run(0.9f);
        Assert.False(dialog.enabled);
        Player.Run(1.5f);
        Assert.True(dialog.enabled && !floor.gameObject.activeSelf && !player.gameObject.activeSelf);
        Assert.Same(datas[2], dialog.dialogData);
        Assert.True(dialog.GetComponent<DialogSystemController>().dialogosPreguntaPadre.transform.GetChild(1).GetComponent<Animator>().GetBool("EntradaOpcion"));
        // After another 3 s, 5.4 s after the last break, the loose piece has been destroyed as
        // well.
        Player.Run(3f);
        Assert.True(piece == null);
    }

    [Fact]
    public void NothingBroken_TimeUpShowsAtTheEndOfTheTwoMinutes()
    {
        Scene();
        // At 118.5 s into the game about 1.5 s remain, so the timer shows 00 : 01 with all four
        // breakables left; one second later time is up.
        Player.Run(118.5f);
        Assert.Equal("00 : 01", floor.timerText.text);
        Assert.Equal("LEFT TO BREAK: 4", floor.leftToBreakText.text);
        Player.Run(1f);
        Assert.Equal("TIME UP!", floor.countdownText.text);
        floor.DecreaseCountdown(); // a countdown call after zero, as an animation event on the manager would make
        Assert.False(floor.minigameIsActive || floor.countdownText.gameObject.activeSelf);
        Player.Run(2.5f);
        // As after a full clear, the final dialog follows: 2.5 s later it is enabled and the
        // FloorManager is off.
        Assert.True(dialog.enabled && !floor.gameObject.activeSelf);
    }

    [Fact]
    public void TheComboDrainsOnceItsWindowPasses()
    {
        // The first tap breaks (0, 0, 5). After the right turn the second tap breaks (7, 0, 0),
        // giving COMBO x2.
        Scene(2);
        Host.Tap(KeyCode.X);
        Turn();
        Host.Tap(KeyCode.X);
        Assert.Equal("COMBO x2", floor.comboText.text);
        // The combo still shows x2 1.3 s after the second break but is drained by 1.6 s, so its
        // window ends between those two times.
        Player.Run(1.3f);
        Assert.Equal("COMBO x2", floor.comboText.text);
        Player.Run(0.3f);
        Assert.Equal("COMBO x0", floor.comboText.text);
        Assert.True(floor.snaps[0].isPlaying && floor.snaps[1].isPlaying);
    }

    [Fact]
    public void APunchedSplitMeshFallsApartIntoItsTrianglesAndTheBreakableBehindItIsNext()
    {
        GameObject split = null;
        // The split object stands at (0, 0, 3), between the player and the first breakable, on the
        // Interactive layer the player's cast looks at. Its six indices / 3 make two triangles.
        Scene(0, () =>
        {
            split = Host.Make("Jarron", breakables[0].transform.parent);
            split.layer = LayerMask.NameToLayer("Interactive");
            split.transform.position = new Vector3(0, 0, 3);
            split.AddComponent<BoxCollider>();
            split.AddComponent<MeshRenderer>().materials = new[] { new Material() };
            split.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[4], normals = new Vector3[4], uv = new Vector2[4], triangles = new[] { 0, 1, 2, 0, 2, 3 } };
            split.AddComponent<SplitMeshIntoTriangles>().Set("myAudio", Sound(split, "romper"));
            split.SetActive(true);
        });
        // The first tap shatters the split object into two Triangle objects without changing the
        // count. The second tap reaches the breakable behind it, and COMBO x2 shows that the split
        // object counted toward the combo.
        Host.Tap(KeyCode.X);
        Assert.True(split == null);
        Assert.Equal(2, Object.FindObjectsOfType<MeshFilter>().Count(f => f.name.StartsWith("Triangle ")));
        Assert.Equal("LEFT TO BREAK: 4", floor.leftToBreakText.text);
        Host.Tap(KeyCode.X);
        Assert.True(breakables[0] == null);
        Assert.Equal("LEFT TO BREAK: 3", floor.leftToBreakText.text);
        Assert.Equal("COMBO x2", floor.comboText.text);
    }

    [Fact]
    public void APunchedChairBreaksTheBreakableItHits()
    {
        SillaRodante chair = null;
        // The chair stands at (0, 0, 3), in front of the first breakable.
        Scene(0, () =>
        {
            GameObject go = Host.Make("Silla");
            go.layer = LayerMask.NameToLayer("Interactive");
            go.transform.position = new Vector3(0, 0, 3);
            go.AddComponent<BoxCollider>();
            Sound(go, "ruedas");
            chair = go.AddComponent<SillaRodante>().Set("rb", go.AddComponent<Rigidbody>());
            go.SetActive(true);
        });
        Host.Tap(KeyCode.X);
        Rigidbody rb = chair.GetComponent<Rigidbody>();
        // The tap sends the chair rolling along +z, but it breaks nothing on its own.
        Assert.True(rb.velocity.z > 0 && breakables[0] != null);

        // The hit is delivered by calling the chair's non-public OnCollisionEnter through
        // reflection with the first breakable's collider. One frame later that breakable is gone
        // and three are left.
        chair.GetType().GetMethod("OnCollisionEnter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(chair, new object[] { new Collision { collider = breakables[0].GetComponent<Collider>() } });
        Player.Frame();
        Assert.True(breakables[0] == null);
        Assert.Equal("LEFT TO BREAK: 3", floor.leftToBreakText.text);
    }

    [Fact]
    public void ABallThePlayerNeverPushedBreaksWhatItIsKnockedInto()
    {
        // Only the floor is built here: there is no mini-game player, FloorManager or HUD, and the
        // prop breakable has no parent.
        TestFloor.Scene();
        Breakable prop = MakeBreakable(null, new Vector3(0, 0, 5));
        GameObject jarron = Host.Make("Jarron");
        jarron.AddComponent<BoxCollider>();
        jarron.AddComponent<MeshRenderer>().materials = new[] { new Material() };
        jarron.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[3], normals = new Vector3[3], uv = new Vector2[3], triangles = new[] { 0, 1, 2 } };
        jarron.AddComponent<SplitMeshIntoTriangles>();
        jarron.SetActive(true);
        GameObject ball = Host.Make("Billar");
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<AudioSource>();
        // The ball gets its Rigidbody and a velocity of 1 along +z before it is switched on. Then
        // 0.2 s passes with no player touching it.
        ball.AddComponent<SillaRodante>().Set("rb", ball.AddComponent<Rigidbody>()).GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 1);
        ball.SetActive(true);
        Player.Run(0.2f);

        // Each collider is fed in turn to the ball's OnCollisionEnter through Call, first the
        // breakable and then the jarron.
        foreach (Collider hit in new[] { prop.GetComponent<Collider>(), jarron.GetComponent<Collider>() }) ball.GetComponent<SillaRodante>().Call("OnCollisionEnter", new Collision { collider = hit });
        Player.Frame();
        Assert.True(prop == null && jarron == null);
        // The jarron's three indices make one triangle, so exactly one Triangle 0 object exists.
        Assert.Single(Object.FindObjectsOfType<MeshFilter>(), f => f.name == "Triangle 0");
    }
}
