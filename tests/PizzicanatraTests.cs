/*
 * Drives a scripted Pizzicanatra boss fight and checks its phases, food mechanics and both
 * endings. Fight wires the whole scene by hand, and Fill gives every still-null public art or
 * audio reference a blank value. The helpers Punch, Catch and Grab press the player's keys and
 * touch the glove trigger. When a test asks for it, PizziClips watches every Animator each frame
 * and fires the clip-end events the clips would fire. Tests without it call those methods
 * themselves through Call, in the order PizziClips would. Results are read from the boss state,
 * the scene names loaded and private fields through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PizzicanatraTests;

// The host's animators in the kitchen fight: each clip lasts 0.5 s (times the animator's speed), its events run
// at its end, then its next state; entering an idle state calls its behaviours' OnStateEnter.
class PizziClips : MonoBehaviour
{
    /// <summary>
    /// The boss whose setVulnerable, BackIdle and check methods End calls; Fight sets it right
    /// after adding the component.
    /// </summary>
    public Pizzicanatra pizzi;
    /// <summary>
    /// Every state the boss's own Animator enters, in order; a test reads the last one to learn how
    /// the fight ended.
    /// </summary>
    public readonly List<string> seen = new();
    /// <summary>
    /// Last state seen for each Animator; a change of state restarts that Animator's clip timer.
    /// </summary>
    readonly Dictionary<Animator, string> state = new();
    /// <summary>
    /// Seconds of clip played for each Animator, scaled by its speed.
    /// </summary>
    readonly Dictionary<Animator, float> time = new();

    /// <summary>
    /// Attack states are the Pizzi_Golpe clips and Pizzi_FrenteFast; he is made vulnerable both on
    /// entering one and at its end.
    /// </summary>
    static bool Attack(string s) { return s.StartsWith("Pizzi_Golpe") || s == "Pizzi_FrenteFast"; }

    void LateUpdate()
    {
        foreach (Animator a in FindObjectsOfType<Animator>())
        {
            string s = (string)a.Get("state"), was;
            // The first sighting of an Animator counts as a change too. An unchanged state instead
            // adds delta time times speed, so at speed 2 the clip ends after 0.25 s and at speed 0
            // it never ends. The timer is zeroed at each end, so a state left unchanged fires End
            // again every clip length.
            if (!state.TryGetValue(a, out was) || was != s)
            {
                state[a] = s; time[a] = 0;
                // Only the Animator on the object that holds the Pizzicanatra component is logged
                // in seen.
                if (a.GetComponent<Pizzicanatra>() != null) seen.Add(s);
                if (Attack(s)) pizzi.setVulnerable();
                // Idle states get their behaviours' OnStateEnter on the frame they are entered,
                // with layer 0's current state info.
                if (s.Contains("Idle")) foreach (StateMachineBehaviour b in a.GetBehaviours<StateMachineBehaviour>()) b.OnStateEnter(a, a.GetCurrentAnimatorStateInfo(0), 0);
            }
            else if ((time[a] += Time.deltaTime * a.speed) >= 0.5f) { time[a] = 0; End(a, s, a.GetComponent<Food>()); }
        }
    }

    /// <summary>
    /// food is null for any Animator without a Food, and only the FoodPlace, FoodThrow and
    /// ThrowBounce branches use it. A hit or dizzy clip replays Dizzy until Loops reaches 3. A
    /// FoodThrow state appends its last letter to StartDrip, so a name ending in L calls
    /// StartDripL, and FinishDrip follows if the state did not change.
    /// </summary>
    void End(Animator a, string s, Food food)
    {
        if (Attack(s))
        {
            pizzi.setVulnerable();
            Call(pizzi, s.Contains("SopaL") ? "ChecaGolpeLeftFront" : s.Contains("SopaR") ? "ChecaGolpeRightFront" : "ChecaGolpeEasy");
            // After the hit check, he goes to the back idle only if the check left his Animator in
            // the same attack state.
            if (a.GetCurrentAnimatorStateInfo(0).IsName(s)) pizzi.BackIdle();
        }
        else if (s == "Pizzi_Hit_F" || s == "Pizzi_Dizzy") { if (a.GetInteger("Loops") >= 3) pizzi.BackIdle(); else a.Play("Pizzi_Dizzy"); }
        else if (s == "Pizzi_Oler_Inicio") a.Play("Pizzi_Oler_Loop");
        else if (s == "Pizzi_Oler_Loop") Call(pizzi, "CheckLoopsOler");
        else if (s == "Pizzi_Vomita") Call(pizzi, "CheckLoopsVomita");
        else if (s == "Pizzi_Disgust") pizzi.ChecaVomita();
        else if (s == "Pizzi_Comer") Call(pizzi, "ComeComida");
        else if (s.StartsWith("Lola_") && s != "Lola_Idle") a.Play("Lola_Idle");
        else if (s.StartsWith("FoodPlace")) Call(food, "Apaga", 0);
        else if (s.StartsWith("FoodThrow")) { Call(food, "StartDrip" + s[s.Length - 1]); if (a.GetCurrentAnimatorStateInfo(0).IsName(s)) Call(food, "FinishDrip"); }
        else if (s.StartsWith("ThrowBounce")) Call(food, "FinishDrip");
    }
}

/// <summary>
/// xUnit makes a new instance for each test, so made and loaded start empty and every test builds
/// its own scene with Fight.
/// </summary>
public class PizzicanatraTests
{
    /// <summary>
    /// Every object made through Obj, so Fight can activate them all at once after wiring.
    /// </summary>
    readonly List<GameObject> made = new();
    /// <summary>
    /// Names of scenes loaded since Fight subscribed; a name appearing here is how the tests see
    /// the fight end.
    /// </summary>
    readonly List<string> loaded = new();
    Pizzicanatra pizzi; FightingState pato; PizziPatobox box; Animator boss; FondoCocina fondo; PatoFightSounds patoSounds; FoodPipe pipe1; PizziClips clips;

    /// <summary>
    /// Invokes an instance method by name, public or not, and returns its result. A missing name
    /// makes GetMethod return null, so Invoke throws. PizziClips reaches it through the static
    /// using.
    /// </summary>
    internal static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    GameObject Obj(string name, Transform parent = null) { GameObject go = Host.Make(name, parent); made.Add(go); return go; }

    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }

    // Blank art and silent clips for the public references still unset.
    T Fill<T>(T c) where T : Component
    {
        // Only public fields are filled, and one already set is kept; gen's references, assigned
        // before Fill(gen), survive this way.
        foreach (FieldInfo f in c.GetType().GetFields())
        {
            if (f.GetValue(c) != null) continue;
            System.Type t = f.FieldType;
            // AudioClips come from Host.Clip with 60 as second argument, clip arrays get six clips
            // and sprite arrays twelve sprites. Transforms become children of the component's own
            // object, while GameObjects, AudioSources and Animators go on new objects of their
            // own. Fields of any other type stay null.
            object v = t == typeof(AudioClip) ? Host.Clip(f.Name, 60) : t == typeof(AudioClip[]) ? Enumerable.Range(0, 6).Select(i => Host.Clip(f.Name)).ToArray()
                : t == typeof(Sprite) ? new Sprite() : t == typeof(Sprite[]) ? Sprites(12) : t == typeof(GameObject) ? Obj(f.Name)
                : t == typeof(Transform) ? Obj(f.Name, c.transform).transform : t == typeof(AudioSource) ? Obj(f.Name).AddComponent<AudioSource>().Set("clip", Host.Clip(f.Name))
                : t == typeof(Animator) ? (object)Obj(f.Name).AddComponent<Animator>() : null;
            if (v != null) f.SetValue(c, v);
        }
        return c;
    }

    // The PeleaPizzicanatra scene: the player's Patobox, Pizzicanatra and Lola, the kitchen and the crowd.
    void Fight(bool playClips)
    {
        // Resets the host before building, then seeds UnityEngine.Random with 17 so that any draws
        // from it repeat from run to run.
        Player.Reset();
        Random.InitState(17);
        Host.Managers();
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Fill(Obj("Pausa").AddComponent<PausaManager>());
        ParticulasPeleaManager particulas = Fill(Obj("Particulas").AddComponent<ParticulasPeleaManager>());
        GameObject camara = Obj("Camara"); camara.AddComponent<Animator>();
        particulas.animCamera = camara.AddComponent<CameraShake>(); particulas.animCamera.isPatoCamera = true;
        GameObject salto = Obj("SaltoGente"); Obj("Pato1", salto.transform).AddComponent<Animator>();
        particulas.saltoGente = salto.AddComponent<SaltoGenteEscenario>();
        Obj("Gente").AddComponent<SpriteRenderer>().gameObject.AddComponent<GenteEscenario>().sprite = new Sprite();
        Obj("Cara").AddComponent<SpriteRenderer>().gameObject.AddComponent<FaceNPC>().caras = Sprites(4);

        GameObject audioGo = Obj("PizziAudio");
        audioGo.AddComponent<AudioReverbFilter>();
        PizziAudio audio = Fill(audioGo.AddComponent<PizziAudio>());
        patoSounds = Fill(Obj("PatoSounds").AddComponent<PatoFightSounds>());
        GameObject container = Obj("PatoContainer");
        container.AddComponent<Animator>(); container.AddComponent<PatoContainerFight>();
        GameObject patobox = Obj("Patobox", container.transform);
        patobox.tag = "Patobox";
        // The Patobox starts in PatoBox_Idle with life 100; Punch reads its punch triggers from
        // this Animator.
        patobox.AddComponent<Animator>().Play("PatoBox_Idle");
        pato = patobox.AddComponent<FightingState>().Set("life", 100);
        pato.pManager = particulas; pato.pSounds = patoSounds;
        // Fill runs after AddComponent, so any unset public Transform field of PizziPatobox
        // becomes a child of the Patobox.
        box = Fill(patobox.AddComponent<PizziPatobox>());
        // This BoxCollider is what Grab passes to each Food's OnTriggerEnter.
        patobox.AddComponent<BoxCollider>();

        GameObject bossGo = Obj("Pizzicanatra"), lolaGo = Obj("Lola");
        (boss = bossGo.AddComponent<Animator>()).AddBehaviour<PizziEnterIdle>(); boss.Play("Pizzi_Idle_Front");
        lolaGo.AddComponent<SpriteRenderer>();
        lolaGo.AddComponent<Animator>().AddBehaviour<LolaIdleEnter>(); lolaGo.GetComponent<Animator>().Play("Lola_Idle");
        pizzi = bossGo.AddComponent<Pizzicanatra>();
        (pizzi.lola = lolaGo.AddComponent<Lola_Pizzicanatra>()).pizzi = pizzi;
        pizzi.fondoC = fondo = Fill(Obj("FondoCocina").AddComponent<FondoCocina>());
        StageSwapper stage = pizzi.stageSwapper = Fill(Obj("Escenario").AddComponent<StageSwapper>());
        Obj("Sprite", stage.stage1).AddComponent<SpriteRenderer>(); Obj("Sprite", stage.stage2).AddComponent<SpriteRenderer>();
        pizzi.pizziAudio = audio; pizzi.patoAudio = patoSounds; pizzi.pManager = particulas; pizzi.player = patobox;

        // The generator's three references are set before Fill, so Fill leaves them alone.
        FoodGenerator gen = Obj("Comida").AddComponent<FoodGenerator>();
        gen.pizzicanatra = pizzi; gen.vfxManager = particulas; gen.pizziAudio = audio;
        pizzi.foodGen = Fill(gen);
        // Six Food objects, each with a Rata child object.
        for (int i = 0; i < 6; i++)
        {
            GameObject f = Obj("Food" + i, gen.transform);
            f.AddComponent<SpriteRenderer>(); f.AddComponent<Animator>();
            Food food = f.AddComponent<Food>();
            food.pizzi = pizzi; food.pizziAudio = audio; food.sprites = Sprites(9);
            Obj("Rata", f.transform);
        }
        // The left pipe becomes pipe1, which Catch drops from, and the right one pipe2; waitTime
        // and shakeTime are set before Fill and so are kept.
        foreach (bool left in new[] { true, false })
        {
            FoodPipe pipe = Obj(left ? "Tubo1" : "Tubo2").AddComponent<FoodPipe>();
            pipe.waitTime = 0.2f; pipe.shakeTime = 0.3f; pipe.generator = gen; pipe.left = left; pipe.pizziAudio = audio;
            Fill(pipe);
            if (left) gen.pipe1 = pipe1 = pipe; else gen.pipe2 = pipe;
        }
        // Only tests passing true get PizziClips; the others fire clip-end events themselves.
        if (playClips) (clips = Obj("Animacion").AddComponent<PizziClips>()).pizzi = pizzi;
        // Activation happens only here, after every reference is wired, and one frame follows.
        foreach (GameObject go in made) go.SetActive(true);
        Player.Frame();
    }

    // Up+Z (forward) or Z, X for the right glove; the punch clip's events: the hit, the held item thrown or placed.
    void Punch(bool forward, bool right = false)
    {
        // Up is held only across the tap, so the key read sees Up with Z or X for a forward punch.
        if (forward) Input.Press(KeyCode.UpArrow);
        Host.Tap(right ? KeyCode.X : KeyCode.Z);
        Input.Release(KeyCode.UpArrow);
        // For example, forward with the right glove gives HPunchRight, and a plain left jab gives
        // NPunchLeft.
        string trigger = (forward ? "HPunch" : "NPunch") + (right ? "Right" : "Left");
        Animator a = pato.GetAnimator();
        // An unset trigger means the fighter did not accept the input, so neither the hit nor the
        // item event runs.
        if (!a.GetBool(trigger)) return;
        // Reset so a later Punch sees only its own trigger.
        a.ResetTrigger(trigger);
        if (forward) pato.ParticulaUpHit(); else pato.ParticulaHit();
        // Forward throws the held item and otherwise places it, as in ThrowItemR or PlaceItemL.
        Call(box, (forward ? "ThrowItem" : "PlaceItem") + (right ? "R" : "L"));
    }

    /// <summary>
    /// Rats and socks count as bad items, every other name as good.
    /// </summary>
    static bool Bad(Food f) { NombreComida n = (NombreComida)f.Get("nombre"); return n == NombreComida.Rata || n == NombreComida.Calcetin; }
    /// <summary>
    /// First child of the glove, or null when the glove is empty.
    /// </summary>
    static Food Held(Transform glove) { return glove.childCount > 0 ? glove.GetChild(0).GetComponent<Food>() : null; }
    string State() { return (string)boss.Get("state"); }
    /// <summary>
    /// Touching the Patobox collider is how a falling Food gets caught.
    /// </summary>
    Food Grab(Food f) { Call(f, "OnTriggerEnter", box.GetComponent<Collider>()); return f; }

    // An item of that name from the left pipe, caught in the left glove (the Patobox collider) as it falls.
    Food Catch(NombreComida n)
    {
        pipe1.FoodSimple(n);
        Food f = null;
        // Runs one frame at a time, without a limit, until a falling left-side item of that name
        // exists, then catches the first one found.
        while (f == null) { Player.Frame(); f = Object.FindObjectsOfType<Food>().FirstOrDefault(x => x.left && x.GetEstado() == EstadoComida.Falling && (NombreComida)x.Get("nombre") == n); }
        return Grab(f);
    }

    // A clean hit at life 66 starts phase 1; the hit clip ends in the back idle.
    void Phase1()
    {
        // setVulnerable opens him before the forward punch, and BackIdle ends the hit as its clip
        // would.
        pizzi.Set("life", 66f); pizzi.setVulnerable(); Punch(true); pizzi.BackIdle();
        Assert.Equal(1, pizzi.GetCurrentPhase());
    }

    [Fact]
    public void ForwardPunchesSmellAndRetchBringHimDownAndLoadFaithThanks()
    {
        Fight(true);
        bool smelled = false, retched = false;   // in phase 1
        // Stops at the first scene load or after 36000 frames.
        for (int n = 0; loaded.Count == 0 && n < 60 * 600; n++)
        {
            string s = State();
            // The flags only count in phase 1, where forward punches are held back until both
            // reactions have been seen.
            if (pizzi.GetCurrentPhase() == 1) { smelled |= s == "Pizzi_Oler_Loop"; retched |= s == "Pizzi_Disgust"; }
            // The left glove is checked first. Punch's right flag is l == null, which picks
            // whichever glove holds the item.
            Food l = Held(box.leftGlove), r = Held(box.rightGlove), held = l ?? r;
            // A forward punch goes in when he can be punched, outside phase 1 or once both flags
            // are set, and always while he is dizzy, smelling or vomiting.
            if ((bool)pizzi.Get("canPunch") && (pizzi.GetCurrentPhase() != 1 || smelled && retched) || s == "Pizzi_Dizzy" || s == "Pizzi_Oler_Loop" || s == "Pizzi_Vomita") Punch(true);
            else if (held != null && (Bad(held) ? pizzi.isIdle() : pizzi.GetEstado() == PizziEstados.Cocinando)) Punch(Bad(held), l == null);
            else
            {
                // Grabs a falling item whose side's glove is empty; the frame advances explicitly
                // only in this branch.
                Food f = Object.FindObjectsOfType<Food>().FirstOrDefault(x => x.GetEstado() == EstadoComida.Falling && (x.left ? l : r) == null);
                if (f != null) Grab(f);
                Player.Frame();
            }
        }
        // Only FaithThanks loads, so the fight was never lost and reloaded.
        Assert.Equal(new[] { "FaithThanks" }, loaded);
        Assert.True(boss.GetBool("Ganar"));
        Assert.True(smelled && retched);
        // All three kitchen utensils got Drop.
        Assert.All(new[] { fondo.utensilio1, fondo.utensilio2, fondo.utensilio3 }, u => Assert.True(u.GetBool("Drop")));
    }

    [Fact]
    public void HisAttacksDefeatThePlayerAndTheFightReloads()
    {
        Fight(true);
        // With no input for up to 18000 frames, his attacks alone end the fight.
        for (int n = 0; loaded.Count == 0 && n < 60 * 300; n++) Player.Frame();
        Assert.Equal("Pizzi_Ganar", clips.seen.Last());
        Assert.Equal(PizziEstados.Muerto, pizzi.GetEstado());
        Assert.Equal(new[] { "PeleaPizzicanatra" }, loaded);
    }

    [Fact]
    public void FiveGoodItemsPlacedWhileCookingMakeHimSmellAndOpenToAHit()
    {
        Fight(false); Phase1();
        for (int i = 1; i <= 5; i++)
        {
            Food f = Catch(NombreComida.Queso);
            Punch(false);
            // Apaga with 0 is the call PizziClips makes at the end of a FoodPlace clip.
            Call(f, "Apaga", 0);
            // The first four items keep him cooking; the fifth sets him smelling.
            Assert.Equal(i < 5 ? PizziEstados.Cocinando : PizziEstados.Oliendo, pizzi.GetEstado());
        }
        Assert.Equal("Pizzi_Oler_Inicio", State());
        // Without PizziClips, the test moves from Oler_Inicio to the loop clip itself, as End
        // would.
        boss.Play("Pizzi_Oler_Loop");
        Punch(true);
        Assert.Equal(PizziEstados.Dizzy, pizzi.GetEstado());
    }

    [Fact]
    public void FiveBadItemsThrownMakeHimVomitAndTheVomitEndsAfterSixLoops()
    {
        Fight(false); Phase1();
        for (int i = 0; i < 5; i++)
        {
            Food f = Catch(NombreComida.Rata);
            Punch(true);
            // The same pair PizziClips calls at the end of a FoodThrow clip whose name ends in L.
            Call(f, "StartDripL"); Call(f, "FinishDrip");
            Assert.Equal("Pizzi_Disgust", State());
            // As PizziClips does at the end of Pizzi_Disgust.
            pizzi.ChecaVomita();
        }
        // He stays in Pizzi_Vomita through six loop checks and is back idle after the sixth.
        for (int i = 0; i < 6; i++) { Assert.Equal("Pizzi_Vomita", State()); Call(pizzi, "CheckLoopsVomita"); }
        Assert.Equal("Pizzi_Idle_Back", State());
    }

    // The items of the drop sequence now queued; and frames until ProcesaSecuencia ends and builds the next round.
    static List<NombreComida> Ronda(FoodGenerator gen) { return ((List<FoodGenEvent>)gen.Get("eventos")).SelectMany(e => e.comida).ToList(); }
    static void SiguienteRonda(FoodGenerator gen)
    {
        // Keeps the current procesadorS object and runs frames until the field holds a different
        // one, compared by reference, failing after 7200 frames.
        object s = gen.Get("procesadorS");
        for (int n = 0; gen.Get("procesadorS") == s; n++) { Assert.True(n < 60 * 120, "no next round"); Player.Frame(); }
    }

    [Fact]
    public void EachEndlessRoundDropsFiftyItemsNotTheEarlierRoundsAgain()
    {
        Fight(false); Phase1();
        Player.Run(1.1f);                                      // ReiniciaComida: the first round
        SiguienteRonda(pizzi.foodGen);
        Assert.Equal(50, Ronda(pizzi.foodGen).Count);
    }

    [Fact]
    public void AfterARecipeRoundTheEndlessBadHalfIsOnlyRatsAndSocks()
    {
        Fight(false);
        FoodGenerator gen = pizzi.foodGen;
        // With factorBueno 0.5, the 25 bad items asserted below are half the 50 per round counted
        // in the test above.
        gen.porcentajeExtraSpawn = 4; gen.factorBueno = 0.5f;
        gen.CreaComida();
        SiguienteRonda(gen);
        Assert.Equal(25, Ronda(gen).Count(n => n == NombreComida.Rata || n == NombreComida.Calcetin));
    }

    [Fact]
    public void AGoodItemOffTheRecipePlacedInARecipeRoundIsAMistake()
    {
        Fight(false);
        FoodGenerator gen = pizzi.foodGen;
        gen.CreaComida();
        List<NombreComida> receta = (List<NombreComida>)gen.Get("ingredientesPlatillo");
        // The first good item missing from the recipe; First throws if the recipe holds all four.
        Food f = Catch(new[] { NombreComida.Queso, NombreComida.Tomate, NombreComida.Carne, NombreComida.Zanahoria }.First(n => !receta.Contains(n)));
        Punch(false);
        Call(f, "Apaga", 0);
        // The off-recipe item adds nothing to foodCounter and makes him angry.
        Assert.Equal(0, gen.foodCounter);
        Assert.Equal(PizziEstados.Enojado, pizzi.GetEstado());
    }
}
