using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent singleton that plays the music tracks, crossfading between two sources, and the
/// one-shot sound effects on a third.
/// </summary>
public class MusicManager : MonoBehaviour {
    public static MusicManager Instance { get; set; }

    public bool isCrossFading;

    /// <summary>
    /// Indexed by the GlobalValues.Musica order.
    /// </summary>
    [SerializeField]
    private AudioClip[] musica;
    [SerializeField]
    private AudioClip campana, bloqueo, dodge, hitCara, hitBolsa, hit, crit;
    [SerializeField]
    private float crossFadeDuration = 1.5f;
    [SerializeField]
    private float slowPitch = 0.5f;

    AudioSource musicaActual;
    AudioSource musicaSiguiente;
    AudioSource efectos;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        musicaActual = gameObject.AddComponent<AudioSource>();
        musicaSiguiente = gameObject.AddComponent<AudioSource>();
        efectos = gameObject.AddComponent<AudioSource>();
        musicaActual.loop = true;
        musicaSiguiente.loop = true;
    }

    public void PlayMusic(GlobalValues.Musica _musica)
    {
        StopAllCoroutines();
        isCrossFading = false;
        musicaSiguiente.Stop();
        musicaActual.clip = musica[(int)_musica];
        musicaActual.volume = 1;
        musicaActual.Play();
    }

    /// <summary>
    /// Fades the playing track out while the requested one fades in; the track already playing (or
    /// already fading in) is left alone.
    /// </summary>
    public void CrossAudioPlayMusic(GlobalValues.Musica _musica)
    {
        AudioSource sonando = isCrossFading ? musicaSiguiente : musicaActual;
        if (sonando.isPlaying && sonando.clip == musica[(int)_musica])
            return;

        StopAllCoroutines();
        StartCoroutine(CrossFade(musica[(int)_musica]));
    }

    IEnumerator CrossFade(AudioClip clip)
    {
        isCrossFading = true;
        musicaSiguiente.clip = clip;
        musicaSiguiente.volume = 0;
        musicaSiguiente.pitch = musicaActual.pitch;
        musicaSiguiente.Play();
        float inicio = musicaActual.volume;
        for (float t = 0; t < crossFadeDuration; t += Time.deltaTime)
        {
            musicaActual.volume = inicio * (1 - t / crossFadeDuration);
            musicaSiguiente.volume = t / crossFadeDuration;
            yield return null;
        }
        musicaActual.Stop();
        musicaSiguiente.volume = 1;
        AudioSource anterior = musicaActual;
        musicaActual = musicaSiguiente;
        musicaSiguiente = anterior;
        isCrossFading = false;
    }

    public void SlowTheme()
    {
        musicaActual.pitch = slowPitch;
    }

    public void ReturnTheme()
    {
        musicaActual.pitch = 1;
    }

    /// <summary>
    /// Sets the volume of the track that is playing; the next track starts at full volume.
    /// </summary>
    public void MusicVolume(float _volumen)
    {
        musicaActual.volume = _volumen;
    }

    public void MusicVolumeSmooth(float _volumen, float _segundos)
    {
        StartCoroutine(VolumeSmooth(_volumen, _segundos));
    }

    IEnumerator VolumeSmooth(float _volumen, float _segundos)
    {
        float inicio = musicaActual.volume;
        for (float t = 0; t < _segundos; t += Time.deltaTime)
        {
            MusicVolume(inicio + (_volumen - inicio) * t / _segundos);
            yield return null;
        }
        MusicVolume(_volumen);
    }

    public void PlayCampana() { PlayEfecto(campana); }
    public void PlayBloqueo() { PlayEfecto(bloqueo); }
    public void PlayDodge() { PlayEfecto(dodge); }
    public void PlayHitCara() { PlayEfecto(hitCara); }
    public void PlayHitBolsa() { PlayEfecto(hitBolsa); }
    public void PlayHit() { PlayEfecto(hit); }
    public void PlayCrit() { PlayEfecto(crit); }

    void PlayEfecto(AudioClip clip)
    {
        efectos.clip = clip;
        efectos.Play();
    }
}
