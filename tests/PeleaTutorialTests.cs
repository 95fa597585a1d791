using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The first boss fight (PeleaTutorial): KilPatrickIntro against the player's FightingState.</summary>
public class PeleaTutorialTests
{
    static readonly string[] ataques = { "KillPatrick_AttackLeft", "KillPatrick_AttackRight", "KillPatrick_UppercutSlow",
        "KillPatrick_AttackLeftFast", "KillPatrick_AttackRightFast", "KillPatrick_AttackLeftSlow",
        "KillPatrick_AttackRightSlow", "KillPatrick_UppercutLeft", "KillPatrick_Uppercut" };

    readonly List<string> cargadas = new List<string>();
    KilPatrickIntro kil;
    Animator kilAnim, patoAnim;
    FightingState pato;
    PatoFightSounds sonidos;
    ParticulasPeleaManager pm;
    GameObject drogas, camaraPato;

    static T Nuevo<T>(string name, Transform parent) where T : Component { return new GameObject(name) { transform = { parent = parent } }.AddComponent<T>(); }
    static AudioSource Fuente(Transform parent) { AudioSource a = Nuevo<AudioSource>("audio", parent); a.clip = Host.Clip("audio"); return a; }
    static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(i => Host.Clip("clip" + i, 0.3f)).ToArray(); }
    static GameObject Apagado(string name, Transform parent) { var go = new GameObject(name) { transform = { parent = parent } }; go.SetActive(false); return go; }

    /// <summary>What the PeleaTutorial scene holds, fields set before one activation runs the Awakes.</summary>
    void Escena()
    {
        Player.Reset();
        Host.Managers();
        SceneManager.sceneLoaded += (s, m) => cargadas.Add(s.name);
        Transform raiz = Host.Make("PeleaTutorial").transform;
        PausaManager pausa = Nuevo<PausaManager>("Pausa", raiz);
        pausa.guantesAnimator = pausa.gameObject.AddComponent<Animator>();
        IntroManager intro = Nuevo<IntroManager>("Intro", raiz);
        intro.fondoNegro = intro.gameObject.AddComponent<UnityEngine.UI.Image>();

        CameraShake camara = Nuevo<CameraShake>("Camara", raiz);
        camara.gameObject.AddComponent<Animator>();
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
        pm.hitNormalPoint = pm.hitUpPoint = new GameObject("Punto") { transform = { parent = raiz } }.transform;
        pm.hitNormalParticle = Apagado("Hit", raiz);
        pm.bloodLowLeft = Sangre("SangreIzq", raiz);
        pm.bloodLowRight = Sangre("SangreDer", raiz);
        pm.publicManager = publico;
        pm.blur = Nuevo<BlurOptimized>("Blur", raiz);
        pm.blur.enabled = false;

        KilAudio kAudio = Nuevo<KilAudio>("KilAudio", raiz);
        kAudio.Attack = Fuente(kAudio.transform);
        kAudio.filter = kAudio.gameObject.AddComponent<AudioReverbFilter>();
        kAudio.hits = kAudio.attacks = Clips(2);
        sonidos = Nuevo<PatoFightSounds>("PatoSounds", raiz);
        Transform t = sonidos.transform;
        sonidos.damageSound = Fuente(t); sonidos.punchSound = Fuente(t); sonidos.backCheer = Fuente(t); sonidos.cheerSound = Fuente(t);
        sonidos.breathSound = Fuente(t); sonidos.hearthSound = Fuente(t);
        sonidos.breathSound.loop = sonidos.hearthSound.loop = true;
        sonidos.damages = sonidos.punches = sonidos.dodges = Clips(2);
        sonidos.crit = Host.Clip("crit"); sonidos.block = Host.Clip("block");
        sonidos.audioKil = kAudio;

        PatoContainerFight contenedor = Nuevo<PatoContainerFight>("PatoContainer", raiz);
        contenedor.gameObject.AddComponent<Animator>();
        patoAnim = Nuevo<Animator>("Pato", contenedor.transform);
        pato = patoAnim.gameObject.AddComponent<FightingState>().Set("life", 100);
        pato.pManager = pm;
        pato.pSounds = sonidos;

        kilAnim = Nuevo<Animator>("KilPatrick", raiz);
        kilAnim.AddBehaviour<KillEnterIdle>();
        Sangre("Sangre", kilAnim.transform);
        kil = kilAnim.gameObject.AddComponent<KilPatrickIntro>();
        kil.player = pato.gameObject; kil.iManager = intro; kil.kAudio = kAudio; kil.pAudio = sonidos; kil.pManager = pm;
        kil.camaraPato = camaraPato = new GameObject("CamaraPato") { transform = { parent = raiz } };
        kil.animacionDrogas = drogas = Apagado("AnimacionDrogas", raiz);
        pato.enemy = kil;

        raiz.gameObject.SetActive(true);
        patoAnim.Play("PatoBox_Idle");
        kilAnim.Play("KillPatrick_Idle");
        Player.Frame();
    }

    static GameObject Sangre(string name, Transform parent)
    {
        GameObject go = Apagado(name, parent);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<particle_bloodSplatter>();
        go.AddComponent<ApagaParticula>().time = 0.5f;
        return go;
    }

    static void Evento(object o, string metodo) { o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, null); }
    bool En(string estado) { return kilAnim.GetCurrentAnimatorStateInfo(0).IsName(estado); }
    float VidaKil { get { return (float)kil.Get("life"); } }

    /// <summary>The animator back in idle: the host calls the KillEnterIdle behaviour.</summary>
    void Idle()
    {
        kilAnim.Play("KillPatrick_Idle");
        kilAnim.GetBehaviour<KillEnterIdle>().OnStateEnter(kilAnim, kilAnim.GetCurrentAnimatorStateInfo(0), 0);
    }

    /// <summary>The player's key, its trigger, and the host playing that state.</summary>
    void Mueve(KeyCode tecla, string trigger, string estado)
    {
        Host.Tap(tecla);
        Assert.True(patoAnim.GetBool(trigger));
        patoAnim.ResetTrigger(trigger);
        patoAnim.Play(estado);
    }

    /// <summary>A punch (Z): the clip's ParticulaHit event reports it to the boss.</summary>
    void Golpe() { Mueve(KeyCode.Z, "NPunchLeft", "PatoBox_Idle"); pato.ParticulaHit(); }

    /// <summary>The boss's hit clip ends (after any crit freeze): dizzy loop until Loops reaches 3, then idle.</summary>
    void FinGolpe()
    {
        if (kilAnim.speed == 0) Player.Run(1.2f);
        Evento(kil, "GetHitBlood");
        Player.Run(0.2f);
        if (kilAnim.GetInteger("Loops") >= 3) Idle(); else kilAnim.Play("KillPatrick_Dizzy");
    }

    /// <summary>One attack clip of the boss: the player's move, the hit event, the counter window.</summary>
    void Ataque(KeyCode tecla = KeyCode.None, bool contraataca = false)
    {
        for (float t = 0; !ataques.Any(En); t += 1 / 60f) { Assert.True(t < 30, "no attack"); Player.Frame(); }
        string clip = ataques.First(En);
        if (tecla == KeyCode.LeftArrow) Mueve(tecla, "DodgeLeft", "PatoBox_DodgeLeft");
        if (tecla == KeyCode.DownArrow) Mueve(tecla, "Block", "PatoBox_Block");
        Evento(kil, clip.Contains("Uppercut") ? "ChecaCritEasy" : "ChecaGolpeEasy");
        patoAnim.Play("PatoBox_Idle");
        Evento(kil, "setVulnerable");
        for (int i = 0; contraataca && i < 4; i++) { Golpe(); if (VidaKil < 50) return; FinGolpe(); }
        if (contraataca) return;                               // the hits cut the clip short
        Player.Run(0.2f);
        if (En(clip)) { Evento(kil, "setVulnerable"); Idle(); }
    }

    static void Hasta(System.Func<bool> hecho, System.Action paso)
    {
        for (int i = 0; !hecho(); i++) { Assert.True(i < 30, "never reached"); paso(); }
    }

    [Fact]
    public void CountersBringTheBossToPhaseOneAndLettingItsAttacksLandLosesTheFightToIntro2()
    {
        Escena();
        Hasta(() => VidaKil < 50, () => Ataque(KeyCode.LeftArrow, contraataca: true));
        Assert.Equal(100, pato.Life);
        Assert.Equal(0f, kilAnim.speed);                       // the crit freeze
        FinGolpe();
        Player.Run(4f);
        Assert.True(drogas.activeSelf);                        // the intermission cutscene
        Assert.False(camaraPato.activeSelf);
        Player.Run(10f);
        Assert.True(camaraPato.activeSelf && pm.blur.enabled);

        Hasta(() => pato.HealthGate, () => Ataque());          // phase 1: the attacks land
        Assert.Equal(1, pato.Life);
        Assert.True(pm.damageSpritesPato.activeSelf && pm.efectoHealthGate.activeSelf);
        Assert.True(sonidos.breathSound.isPlaying && sonidos.hearthSound.isPlaying);
        Assert.Equal(0.3f, (float)MusicManager.Instance.Get("volumen"));
        Ataque();                                              // a hit inside the window is the defeat
        Assert.True(En("KillPatrick_Victory"));
        Player.Run(4.2f);
        Assert.Equal(new[] { "Intro2" }, cargadas);
    }

    [Fact]
    public void ADodgeOrABlockTakesNoLife()
    {
        Escena();
        Ataque(KeyCode.LeftArrow);
        Ataque(KeyCode.DownArrow);
        Assert.Equal(100, pato.Life);
        Assert.True(sonidos.damageSound.clip == sonidos.block);
        Ataque();
        Assert.True(pato.Life < 100);
    }

    [Fact]
    public void SurvivingTheLastChanceWindowRestores70AndAPhaseZeroDefeatReloadsTheFight()
    {
        Escena();
        Hasta(() => pato.HealthGate, () => Ataque());
        Assert.False(sonidos.audioKil.filter.enabled);
        for (float t = Time.time + 7.1f; Time.time < t; ) Ataque(KeyCode.LeftArrow);
        Player.Run(0.5f);
        Assert.Equal(70, pato.Life);
        Assert.False(pato.HealthGate || sonidos.breathSound.isPlaying || pm.efectoHealthGate.activeSelf);
        Assert.True(sonidos.audioKil.filter.enabled);
        Assert.Equal(1f, (float)MusicManager.Instance.Get("volumen"));

        Hasta(() => En("KillPatrick_Victory"), () => Ataque());
        Player.Run(4.2f);
        Assert.Equal(new[] { "PeleaTutorial" }, cargadas);
    }
}
