/*
 * Plays the fighter's sound effects on a few shared AudioSources, picking random clips from the
 * assigned arrays. StartBreath and StopBreath bracket the health gate, filtering whichever
 * opponent audio is assigned and lowering and then restoring the music volume.
 */
using UnityEngine;

public class PatoFightSounds : MonoBehaviour
{
    public AudioSource damageSound, breathSound, hearthSound, backCheer, cheerSound;
    public AudioSource punchSound;
    public AudioClip[] damages, punches, dodges;
    public AudioClip crit, block;
    public KilAudio audioKil;
    public PizziAudio audioPizzi;
    private float damageVolume;
    private const string volumeMethod = "ReturnDamageVol";

    /// <summary>
    /// Random.Range(0, 2) yields only 0 or 1, so just the first two dodge clips are used and the
    /// array needs at least two; the clip plays on the punch source.
    /// </summary>
    public void PlayDodge()
    {
        int random = Random.Range(0, 2);
        punchSound.clip = dodges[random];
        punchSound.Play();
    }

    /// <summary>
    /// Caches the inspector volume so PlayCritEffect can return to it.
    /// </summary>
    public void Start()
    {
        damageVolume = damageSound.volume;
    }

    public void PlayBlock()
    {
        damageSound.clip = block;
        damageSound.Play();
    }

    /// <summary>
    /// Plays the crit at full volume, and the named ReturnDamageVol call restores the cached volume
    /// 0.8 s later.
    /// </summary>
    public void PlayCritEffect()
    {
        damageSound.volume = 1;
        Invoke(volumeMethod, 0.8f);
        damageSound.clip = crit;
        damageSound.Play();
    }

    void ReturnDamageVol()
    {
        damageSound.volume = damageVolume;
    }

    /// <summary>
    /// Plays a random damage clip and a random punch clip together on separate sources; both arrays
    /// must be non-empty.
    /// </summary>
    public void PlayDamage()
    {
        int random = Random.Range(0,damages.Length);
        damageSound.clip = damages[random];
        damageSound.Play();
        int random2 = Random.Range(0, punches.Length);
        punchSound.clip = punches[random2];
        punchSound.Play();
    }

    /// <summary>
    /// Leaves a cheer that is already playing untouched instead of restarting it.
    /// </summary>
    public void PlayCheer()
    {
        if(!cheerSound.isPlaying)
        {
            cheerSound.Play();
        }
    }

    public void PlayCheerBack()
    {
        backCheer.Play();
    }

    public void StopCheerBack()
    {
        backCheer.Stop();
    }

    /// <summary>
    /// Null checks let the same component serve fights with either opponent's audio.
    /// </summary>
    public void StartBreath()
    {
        if (audioPizzi!=null)
        {
            audioPizzi.StartFilter();
        }
        if (audioKil != null)
        {
            audioKil.StartFilter();
        }
        MusicManager.Instance.MusicVolume(0.3f);
        breathSound.Play();
        hearthSound.Play();
    }

    public void StopBreath()
    {
        if (audioPizzi != null)
        {
            audioPizzi.StopFilter();
        }
        if (audioKil != null)
        {
            audioKil.StopFilter();
        }
        MusicManager.Instance.MusicVolumeSmooth(1, 0.5f);
        breathSound.Stop();
        hearthSound.Stop();
    }
}
