/*
 * Drives the KilPatrickV1 boss through whole fights by playing its animation host by hand. Escena
 * builds a Ring scene and wires the boss into it. Clip plays out whatever clip the boss is in, up
 * to that clip's end event. Pelea adds the player's punches whenever an attack opens a vulnerable
 * window. Each test repeats Clip or Pelea through Ring.Hasta until a goal state, reading private
 * fields such as imVulnerable, imDizzy, myStatus and uppercutLimit through Get.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The sequence boss: KilPatrickV1 (an Enemy running AttackSequences) against the player's FightingState.</summary>
public class KilPatrickV1Tests
{
    /// <summary>
    /// Every KilPatrickV1.States name containing "Attack" or "Uppercut". En compares these enum
    /// names with animator state names, so the two must be spelled alike.
    /// </summary>
    static readonly string[] ataques = System.Enum.GetNames(typeof(KilPatrickV1.States)).Where(n => n.Contains("Attack") || n.Contains("Uppercut")).ToArray();
    /// <summary>
    /// The boss's hit-reaction clips, which Clip ends with GetHitBlood and then AnimationHitEnded.
    /// </summary>
    static readonly string[] golpes = { "KillPatrick_HitLeft", "KillPatrick_HitRight", "KillPatrick_Hit_Down_Right", "KillPatrick_Hit_Down_Left" };
    /// <summary>
    /// The block and dodge clips the boss plays when punched outside a window; Clip ends them with
    /// AnimationDefenseEnded.
    /// </summary>
    static readonly string[] defensas = { "KillPatrick_block", "KillPatrick_block_low", "KillPatrick_DodgeLeft", "KillPatrick_DodgeRight" };

    Ring r;
    KilPatrickV1 kil;
    Animator kilAnim;
    /// <summary>
    /// Counts the UppercutSlow clips that Clip plays out. xUnit builds a new instance for each
    /// test, so the count starts at zero in every test.
    /// </summary>
    int uppercuts;

    void Escena(int vida)
    {
        r = new Ring("PeleaKilPatrick");
        kilAnim = r.Jefe();
        kil = kilAnim.gameObject.AddComponent<KilPatrickV1>();
        // These references must be in place before r.Abre activates the scene root, because that
        // activation is when the boss's Awake and Start run.
        kil.player = r.pato.gameObject; kil.life = vida; kil.pManager = r.pm; kil.iManager = r.intro;
        kil.camaraPato = r.camaraPato; kil.animacionDrogas = r.drogas;
        r.Abre(kilAnim);
    }

    bool En(string estado) { return kilAnim.GetCurrentAnimatorStateInfo(0).IsName(estado); }
    /// <summary>
    /// Returns the first name in the list that is the animator's current layer-0 state, or null
    /// when none of them is.
    /// </summary>
    string Estado(string[] de) { return de.FirstOrDefault(En); }
    /// <summary>
    /// True while the running attack sequence holds its vulnerable window.
    /// </summary>
    bool Ventana { get { return (bool)kil.Get("activeSequence").Get("imVulnerable"); } }
    bool Mareado { get { return (bool)kil.Get("imDizzy"); } }
    string Status { get { return kil.Get("myStatus").ToString(); } }

    /// <summary>The host plays the boss's clip to its end event (a held attack in the vulnerable window,
    /// idle and dizzy just run a frame); the player blocks (Down) the blows or lets them land.</summary>
    void Clip(bool bloquea = true)
    {
        string s;
        // An attack that is in its window fails this test and matches neither list below, so it
        // only advances one frame and the window stays open for Pelea.
        if ((s = Estado(ataques)) != null && !Ventana)
        {
            // The block goes in before the check event, so the check sees the player in
            // PatoBox_Block.
            if (bloquea) r.Mueve(KeyCode.DownArrow, "Block", "PatoBox_Block");
            // Uppercuts are checked with the crit event; every other attack uses the punch event.
            Ring.Evento(kil, s.Contains("Uppercut") ? "CheckCritEasyFix" : "CheckPunchEasyFix");
            r.patoAnim.Play("PatoBox_Idle");
            Player.Run(0.3f);
            if (s == "KillPatrick_UppercutSlow") uppercuts++;
            // The end event is sent only if the boss is still in the clip after the check. Counter
            // clips get AnimationCounterEnded instead of AnimationAttackEnded.
            if (En(s)) Ring.Evento(kil, s.Contains("Counter") ? "AnimationCounterEnded" : "AnimationAttackEnded");
        }
        else if ((s = Estado(golpes)) != null)
        {
            // A frozen animator (speed 0, as in the crit freeze) is given 1.2 s before the hit
            // event.
            if (kilAnim.speed == 0) Player.Run(1.2f);
            Ring.Evento(kil, "GetHitBlood");
            Player.Run(0.2f);
            if (En(s)) Ring.Evento(kil, "AnimationHitEnded");
        }
        else if ((s = Estado(defensas)) != null) { Player.Run(0.3f); Ring.Evento(kil, "AnimationDefenseEnded"); }
        else Player.Frame();
    }

    /// <summary>The player: in a vulnerable window three punches (the last two into the dizzy loop).</summary>
    void Pelea()
    {
        // Outside a vulnerable attack the player does not punch; the boss's clips are simply
        // played out.
        if (Estado(ataques) == null || !Ventana) { Clip(); return; }
        // Status is captured so the loop can stop as soon as a punch changes it, for example to
        // Angry.
        string antes = Status;
        // Up to three punches: the first lands in the window, and the later ones continue only
        // while the boss stays dizzy with the same status.
        for (int i = 0; i < 3; i++)
        {
            r.Golpe();
            if (Status != antes || !Mareado) return;
            Clip();
        }
    }

    [Fact]
    public void PunchesInTheVulnerableWindowsTurnItAngryThenKillIt()
    {
        Escena(30);
        r.Golpe();                                             // from idle: blocked or dodged
        Assert.NotNull(Estado(defensas));
        Assert.Equal(30, kil.life);
        Clip();
        // Counters every vulnerable window until the first defeat turns the boss Angry. The step
        // cap of 100000 only guards against a fight that never ends.
        Ring.Hasta(() => Status == "Angry", Pelea, 100000);    // the first defeat
        // The life checked after the first defeat.
        Assert.Equal(600, kil.life);
        Assert.Equal(0f, kilAnim.speed);                       // the crit freeze
        Clip();                                                // its hit clip ends: the intermission
        // Four seconds into the intermission, the drug animation object is active.
        Player.Run(4f);
        Assert.True(r.drogas.activeSelf);
        Ring.Hasta(() => En("KillPatrick_Death"), Pelea, 100000);
        Assert.True(kil.life <= 0);
        // The player's life is still 100, because Clip blocked every attack.
        Assert.Equal(100, r.pato.Life);
    }

    [Fact]
    public void AnUppercutSequenceReplaysUntilItsLimit()
    {
        Escena(100);
        // Plays clips until the first slow uppercut has finished.
        Ring.Hasta(() => uppercuts > 0, () => Clip(), 100000);
        int limite = (int)kil.Get("uppercutLimit");
        Ring.Hasta(() => Estado(ataques) == null, () => Clip(), 1000);
        // The first uppercut plus one replay per unit of the limit; for example, a limit of 2
        // gives 3 uppercuts.
        Assert.Equal(limite + 1, uppercuts);
        Assert.True(En("KillPatrick_Idle"));
    }

    [Fact]
    public void AngryHitsHarderAndALossToItGoesOnToIntro2InsteadOfBackToPeleaTutorial()
    {
        Escena(100);
        // Clip(false) lets every blow land. In the normal status the first blow costs 5 life (100
        // to 95).
        Ring.Hasta(() => r.pato.Life < 100, () => Clip(false), 100000);
        Assert.Equal(95, r.pato.Life);
        Ring.Hasta(() => En("KillPatrick_Victory"), () => Clip(false), 100000);
        Player.Run(6f);
        // A loss to the normal-status boss reloads PeleaTutorial. The second Escena builds a new
        // Ring, so its cargadas list starts empty.
        Assert.Equal(new[] { "PeleaTutorial" }, r.cargadas);

        Escena(10);
        Ring.Hasta(() => Status == "Angry", Pelea, 100000);
        Ring.Hasta(() => r.pato.Life < 100, () => Clip(false), 100000);
        // The Angry boss's first blow costs 25 life (100 to 75).
        Assert.Equal(75, r.pato.Life);
        Ring.Hasta(() => En("KillPatrick_Victory"), () => Clip(false), 100000);
        Player.Run(6f);
        Assert.Equal(new[] { "Intro2" }, r.cargadas);
    }

    [Fact]
    public void ABlockThatOutlastsTheWaitStillLetsItAttackAfterwards()
    {
        Escena(100);
        r.Golpe();                                             // one punch while it waits to attack
        Assert.NotNull(Estado(defensas));
        // The test ends the defense clip by hand only after the boss's wait has run out. Within
        // 600 clip steps the boss must still start an attack.
        Player.Run(3f);                                        // the block clip outlasts the 2-3 s wait
        Ring.Evento(kil, "AnimationDefenseEnded");
        Ring.Hasta(() => Estado(ataques) != null, () => Clip(), 600);
    }

    [Fact]
    public void AFourthDizzyHitThatEndsTheNormalPhaseStillStartsTheIntermission()
    {
        Escena(50);
        Ring.Hasta(() => Estado(ataques) != null && Ventana, () => Clip(), 100000);
        // With 50 life, the window's punch and four dizzy hits end the normal phase.
        for (int i = 0; i < 5; i++) { r.Golpe(); Clip(); }    // the window's hit, then four into the dizzy loop
        Assert.Equal("Angry", Status);
        Player.Run(4f);
        Assert.True(r.drogas.activeSelf);
    }

    [Fact]
    public void TheKillingBlowInAVulnerableWindowKeepsItOutOfIdleUntilItDies()
    {
        Escena(10);
        Ring.Hasta(() => Status == "Angry", Pelea, 100000);
        Clip();
        Player.Run(25f);                                       // the intermission
        // Life is set to 10 so that one punch in the next window kills the boss.
        kil.life = 10;
        Ring.Hasta(() => Estado(ataques) != null && Ventana, () => Clip(), 100000);
        r.Golpe();
        Clip();
        // The boss must not enter idle on any frame before Death; the test allows at most 120
        // frames.
        Ring.Hasta(() => En("KillPatrick_Death"), () => { Assert.False(En("KillPatrick_Idle")); Player.Frame(); }, 120);
    }
}
