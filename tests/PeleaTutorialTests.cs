/*
 * Ring assembles everything both KilPatrick fight scenes share under one root. It sets every
 * reference before Abre activates the root, which runs the Awakes and then a frame for Start. Its
 * static helpers build components, fire private methods the way animation events would, and loop a
 * step until a condition holds. PeleaTutorialTests drives KilPatrickIntro: Ataque waits for an
 * attack clip, applies the player's move and the clip's events, and can counter inside the window.
 * FinGolpe and Idle play out the boss's hit, dizzy and idle transitions that the animator would
 * otherwise run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>What both KilPatrick scenes hold besides the boss (managers, pause, fades, crowd, effects,
/// sounds, the player), fields set before one activation runs the Awakes; and the player's keys.</summary>
class Ring
{
    /// <summary>
    /// Scenes loaded after the Ring was built; the defeat tests read where the fight went next.
    /// </summary>
    public readonly List<string> cargadas = new List<string>();
    public readonly Transform raiz;
    public readonly IntroManager intro;
    public readonly ParticulasPeleaManager pm;
    public readonly PatoFightSounds sonidos;
    public readonly FightingState pato;
    public readonly Animator patoAnim;
    public readonly GameObject drogas, camaraPato;

    public static T Nuevo<T>(string name, Transform parent) where T : Component { return new GameObject(name) { transform = { parent = parent } }.AddComponent<T>(); }
    static AudioSource Fuente(Transform parent) { AudioSource a = Nuevo<AudioSource>("audio", parent); a.clip = Host.Clip("audio"); return a; }
    static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(i => Host.Clip("clip" + i, 0.3f)).ToArray(); }
    /// <summary>
    /// Effect objects start inactive so the tests can see the code switch them on through
    /// activeSelf.
    /// </summary>
    static GameObject Apagado(string name, Transform parent) { var go = new GameObject(name) { transform = { parent = parent } }; go.SetActive(false); return go; }

    public Ring(string escena)
    {
        Player.Reset();
        Host.Managers();
        SceneManager.sceneLoaded += (s, m) => cargadas.Add(s.name);
        raiz = Host.Make(escena).transform;
        PausaManager pausa = Nuevo<PausaManager>("Pausa", raiz);
        pausa.guantesAnimator = pausa.gameObject.AddComponent<Animator>();
        intro = Nuevo<IntroManager>("Intro", raiz);
        intro.fondoNegro = intro.gameObject.AddComponent<UnityEngine.UI.Image>();
        CameraShake camara = Nuevo<CameraShake>("Camara", raiz);
        camara.gameObject.AddComponent<Animator>();
        // The MainCamera tag lets Camera.main find this camera once the root is active.
        camara.gameObject.AddComponent<Camera>().tag = "MainCamera";
        camara.isPatoCamera = true;
        PublicManager publico = Nuevo<PublicManager>("Publico", raiz);
        FaceNPC cara = Nuevo<FaceNPC>("Persona", publico.transform);
        cara.gameObject.AddComponent<SpriteRenderer>();
        cara.caras = new Sprite[4];
        GameObject flashes = Apagado("Flashes", raiz);
        flashes.AddComponent<FlashParticle>();
        Apagado("Flash1", flashes.transform); Apagado("Flash2", flashes.transform);

        pm = Nuevo<ParticulasPeleaManager>("Particulas", raiz);
        pm.flashesParticula = flashes;
        pm.particulaTrail = Nuevo<Animator>("Trail", raiz);
        pm.sangrePatoParticula = Sangre("SangrePato", raiz);
        pm.efectoHealthGate = Apagado("EfectoGate", raiz);
        pm.damageSpritesPato = Apagado("DamagePato", raiz);
        pm.animCamera = camara;
        // Both hit points share a single transform.
        pm.hitNormalPoint = pm.hitUpPoint = new GameObject("Punto") { transform = { parent = raiz } }.transform;
        pm.hitNormalParticle = Apagado("Hit", raiz);
        pm.bloodLowLeft = Sangre("SangreIzq", raiz);
        pm.bloodLowRight = Sangre("SangreDer", raiz);
        pm.publicManager = publico;
        pm.blur = Nuevo<BlurOptimized>("Blur", raiz);
        // Blur starts disabled; the intermission test expects it enabled afterwards.
        pm.blur.enabled = false;

        KilAudio kAudio = Nuevo<KilAudio>("KilAudio", raiz);
        kAudio.Attack = Fuente(kAudio.transform);
        kAudio.filter = kAudio.gameObject.AddComponent<AudioReverbFilter>();
        kAudio.hits = kAudio.attacks = Clips(2);
        sonidos = Nuevo<PatoFightSounds>("PatoSounds", raiz);
        Transform t = sonidos.transform;
        sonidos.damageSound = Fuente(t); sonidos.punchSound = Fuente(t); sonidos.backCheer = Fuente(t); sonidos.cheerSound = Fuente(t);
        sonidos.breathSound = Fuente(t); sonidos.hearthSound = Fuente(t);
        // Breath and heart loop, and the health-gate tests check that they are playing.
        sonidos.breathSound.loop = sonidos.hearthSound.loop = true;
        sonidos.damages = sonidos.punches = sonidos.dodges = Clips(2);
        sonidos.crit = Host.Clip("crit"); sonidos.block = Host.Clip("block");
        sonidos.audioKil = kAudio;

        PatoContainerFight contenedor = Nuevo<PatoContainerFight>("PatoContainer", raiz);
        contenedor.gameObject.AddComponent<Animator>();
        patoAnim = Nuevo<Animator>("Pato", contenedor.transform);
        // Set returns the FightingState, with life starting at 100.
        pato = patoAnim.gameObject.AddComponent<FightingState>().Set("life", 100);
        pato.pManager = pm;
        pato.pSounds = sonidos;

        camaraPato = new GameObject("CamaraPato") { transform = { parent = raiz } };
        // The drug animation stays inactive until the intermission turns it on.
        drogas = Apagado("AnimacionDrogas", raiz);
    }

    /// <summary>The boss's object: its animator, and its blood particle as child 0.</summary>
    public Animator Jefe() { Animator a = Nuevo<Animator>("KilPatrick", raiz); Sangre("Sangre", a.transform); return a; }

    /// <summary>The loader's activation; the host puts both fighters in idle and runs a frame (Start).</summary>
    public void Abre(Animator jefe)
    {
        raiz.gameObject.SetActive(true);
        patoAnim.Play("PatoBox_Idle");
        jefe.Play("KillPatrick_Idle");
        Player.Frame();
    }

    static GameObject Sangre(string name, Transform parent)
    {
        GameObject go = Apagado(name, parent);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<particle_bloodSplatter>();
        // ApagaParticula is given a time of 0.5 on each blood object.
        go.AddComponent<ApagaParticula>().time = 0.5f;
        return go;
    }

    /// <summary>
    /// Invokes an instance method by name, private or public, with the given arguments, as an
    /// animation event would. A misspelt name makes GetMethod return null, so the call throws.
    /// </summary>
    public static void Evento(object o, string metodo, params object[] args) { o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args); }

    /// <summary>The player's key, its trigger, and the host playing that state.</summary>
    public void Mueve(KeyCode tecla, string trigger, string estado)
    {
        Host.Tap(tecla);
        // Checks that the key set the trigger, then resets it so it is not left pending, and plays
        // the state directly.
        Assert.True(patoAnim.GetBool(trigger));
        patoAnim.ResetTrigger(trigger);
        patoAnim.Play(estado);
    }

    /// <summary>A punch (Z): the clip's ParticulaHit event reports it to the boss.</summary>
    public void Golpe() { Mueve(KeyCode.Z, "NPunchLeft", "PatoBox_Idle"); pato.ParticulaHit(); }

    public static void Hasta(System.Func<bool> hecho, System.Action paso, int veces = 30)
    {
        // Checks hecho before each step, so no step runs if it already holds. The test fails with
        // "never reached" when veces steps have run without success; the default allows 30.
        for (int i = 0; !hecho(); i++) { Assert.True(i < veces, "never reached"); paso(); }
    }
}

/// <summary>The first boss fight (PeleaTutorial): KilPatrickIntro against the player's FightingState.</summary>
public class PeleaTutorialTests
{
    /// <summary>
    /// The attack clips Ataque waits for; uppercuts among them get the crit check.
    /// </summary>
    static readonly string[] ataques = { "KillPatrick_AttackLeft", "KillPatrick_AttackRight", "KillPatrick_UppercutSlow",
        "KillPatrick_AttackLeftFast", "KillPatrick_AttackRightFast", "KillPatrick_AttackLeftSlow",
        "KillPatrick_AttackRightSlow", "KillPatrick_UppercutLeft", "KillPatrick_Uppercut" };

    Ring r;
    KilPatrickIntro kil;
    Animator kilAnim;

    void Escena()
    {
        r = new Ring("PeleaTutorial");
        kilAnim = r.Jefe();
        // The behaviour is added so that Idle can call its OnStateEnter.
        kilAnim.AddBehaviour<KillEnterIdle>();
        kil = kilAnim.gameObject.AddComponent<KilPatrickIntro>();
        kil.player = r.pato.gameObject; kil.iManager = r.intro; kil.kAudio = r.sonidos.audioKil; kil.pAudio = r.sonidos; kil.pManager = r.pm;
        kil.camaraPato = r.camaraPato; kil.animacionDrogas = r.drogas;
        // Points the player's hits at this boss.
        r.pato.enemy = kil;
        r.Abre(kilAnim);
    }

    bool En(string estado) { return kilAnim.GetCurrentAnimatorStateInfo(0).IsName(estado); }
    /// <summary>
    /// The boss's private life, read as a float.
    /// </summary>
    float VidaKil { get { return (float)kil.Get("life"); } }

    /// <summary>The animator back in idle: the host calls the KillEnterIdle behaviour.</summary>
    void Idle()
    {
        kilAnim.Play("KillPatrick_Idle");
        // Calls the behaviour's OnStateEnter directly, on layer 0, with the state info just
        // played.
        kilAnim.GetBehaviour<KillEnterIdle>().OnStateEnter(kilAnim, kilAnim.GetCurrentAnimatorStateInfo(0), 0);
    }

    /// <summary>The boss's hit clip ends (after any crit freeze): dizzy loop until Loops reaches 3, then idle.</summary>
    void FinGolpe()
    {
        if (kilAnim.speed == 0) Player.Run(1.2f);
        Ring.Evento(kil, "GetHitBlood");
        Player.Run(0.2f);
        // Once the animator's Loops reaches 3 the boss goes back to idle; below that it replays
        // the dizzy loop.
        if (kilAnim.GetInteger("Loops") >= 3) Idle(); else kilAnim.Play("KillPatrick_Dizzy");
    }

    /// <summary>One attack clip of the boss: the player's move, the hit event, the counter window.</summary>
    void Ataque(KeyCode tecla = KeyCode.None, bool contraataca = false)
    {
        // Steps frames until an attack clip plays, counting 1/60 s per frame and failing after 30
        // s, which is 1800 frames.
        for (float t = 0; !ataques.Any(En); t += 1 / 60f) { Assert.True(t < 30, "no attack"); Player.Frame(); }
        string clip = ataques.First(En);
        // LeftArrow dodges and DownArrow blocks; with no key the blow lands.
        if (tecla == KeyCode.LeftArrow) r.Mueve(tecla, "DodgeLeft", "PatoBox_DodgeLeft");
        if (tecla == KeyCode.DownArrow) r.Mueve(tecla, "Block", "PatoBox_Block");
        Ring.Evento(kil, clip.Contains("Uppercut") ? "ChecaCritEasy" : "ChecaGolpeEasy");
        r.patoAnim.Play("PatoBox_Idle");
        // The first setVulnerable opens the counter window.
        Ring.Evento(kil, "setVulnerable");
        // Up to four punches, each followed by the boss's hit clip. The loop returns as soon as
        // life drops below 50, skipping FinGolpe so the caller can see the crit freeze.
        for (int i = 0; contraataca && i < 4; i++) { r.Golpe(); if (VidaKil < 50) return; FinGolpe(); }
        if (contraataca) return;                               // the hits cut the clip short
        Player.Run(0.2f);
        // If the clip is still running, its second setVulnerable event fires and the boss returns
        // to idle.
        if (En(clip)) { Ring.Evento(kil, "setVulnerable"); Idle(); }
    }

    [Fact]
    public void CountersBringTheBossToPhaseOneAndLettingItsAttacksLandLosesTheFightToIntro2()
    {
        Escena();
        // Counters after every dodge until the boss's life drops below 50, within Hasta's default
        // 30 steps.
        Ring.Hasta(() => VidaKil < 50, () => Ataque(KeyCode.LeftArrow, contraataca: true));
        Assert.Equal(100, r.pato.Life);
        Assert.Equal(0f, kilAnim.speed);                       // the crit freeze
        FinGolpe();
        Player.Run(4f);
        Assert.True(r.drogas.activeSelf);                      // the intermission cutscene
        Assert.False(r.camaraPato.activeSelf);
        Player.Run(10f);
        Assert.True(r.camaraPato.activeSelf && r.pm.blur.enabled);

        // Lets attacks land until the player reaches the health gate, with 1 life left.
        Ring.Hasta(() => r.pato.HealthGate, () => Ataque());     // phase 1: the attacks land
        Assert.Equal(1, r.pato.Life);
        Assert.True(r.pm.damageSpritesPato.activeSelf && r.pm.efectoHealthGate.activeSelf);
        Assert.True(r.sonidos.breathSound.isPlaying && r.sonidos.hearthSound.isPlaying);
        // During the gate the music is turned down to 0.3.
        Assert.Equal(0.3f, ((AudioSource)MusicManager.Instance.Get("musicaActual")).volume);
        // Letting one more blow land inside the gate window loses the fight.
        Ataque();                                              // a hit inside the window is the defeat
        Assert.True(En("KillPatrick_Victory"));
        Player.Run(4.2f);
        Assert.Equal(new[] { "Intro2" }, r.cargadas);
    }

    [Fact]
    public void ADodgeOrABlockTakesNoLife()
    {
        Escena();
        Ataque(KeyCode.LeftArrow);
        Ataque(KeyCode.DownArrow);
        Assert.Equal(100, r.pato.Life);
        // A block sets the damage sound's clip to the block clip.
        Assert.True(r.sonidos.damageSound.clip == r.sonidos.block);
        Ataque();
        Assert.True(r.pato.Life < 100);
    }

    [Fact]
    public void SurvivingTheLastChanceWindowRestores70AndAPhaseZeroDefeatReloadsTheFight()
    {
        Escena();
        Ring.Hasta(() => r.pato.HealthGate, () => Ataque());
        Assert.True(r.sonidos.audioKil.filter.enabled);
        // Dodges every attack for 7.1 s of game time, so the player outlasts the last-chance
        // window.
        for (float t = Time.time + 7.1f; Time.time < t; ) Ataque(KeyCode.LeftArrow);
        Player.Run(0.5f);
        Assert.Equal(70, r.pato.Life);
        Assert.False(r.pato.HealthGate || r.sonidos.breathSound.isPlaying || r.pm.efectoHealthGate.activeSelf);
        Assert.False(r.sonidos.audioKil.filter.enabled);
        Assert.Equal(1f, ((AudioSource)MusicManager.Instance.Get("musicaActual")).volume);

        // A loss in phase zero reloads PeleaTutorial instead of going on to Intro2.
        Ring.Hasta(() => En("KillPatrick_Victory"), () => Ataque());
        Player.Run(4.2f);
        Assert.Equal(new[] { "PeleaTutorial" }, r.cargadas);
    }
}
