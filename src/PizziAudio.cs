/*
 * Plays the character's sound effects through several AudioSources, with most voice clips sharing
 * the single Attack source. Long, short and charge attacks only start when Attack is silent, crit,
 * death and hit stop it first, and block and taunt just swap the clip and play. Punches use their
 * own source with a random clip, and bubbles, fire and the bubble loop each have a dedicated
 * source. Start fetches the reverb filter from the same GameObject, which StartFilter and
 * StopFilter toggle.
 */
using UnityEngine;

public class PizziAudio : MonoBehaviour
{
    public AudioSource Attack;
    public AudioSource Bubbles;
    public AudioSource BubbleLoop;
    public AudioSource PipeRattle;
    public AudioSource PipeSound;
    public AudioSource Splat;
    public AudioSource fire;
    public AudioSource splashFood;
    public AudioSource patoboxHit;
    public AudioClip[] hits;
    public AudioClip[] attacks;
    public AudioClip[] hitsPato;
    public AudioClip pizziCrit;
    public AudioReverbFilter filter;

    public void PlayPizziCrit()
    {
        if (Attack.isPlaying)
        {
            Attack.Stop();
        }
        Attack.clip = pizziCrit;
        Attack.Play();
    }

    public void PlayLongAttack()
    {
        if (!Attack.isPlaying)
        {
            // The attack methods read attacks indexes 0 to 5, so the array needs at least six
            // clips.
            Attack.clip = attacks[0];
            Attack.Play();
        }
    }

    public void PlayShortAttack()
    {
        if (!Attack.isPlaying)
        {
            Attack.clip = attacks[1];
            Attack.Play();
        }
    }

    public void PlayChargeAttack()
    {
        if (!Attack.isPlaying)
        {
            Attack.clip = attacks[2];
            Attack.Play();
        }
    }

    public void PlayDeath()
    {
        Attack.Stop();
        Attack.clip = attacks[3];
        Attack.Play();
    }

    public void PlayHit()
    {
        Attack.Stop();
        // Integer Random.Range excludes its maximum, so with 3 clips h is 0, 1 or 2.
        int h = Random.Range(0, hits.Length);
        Attack.clip = hits[h];
        Attack.Play();
    }

    public void PlayPunch()
    {
        patoboxHit.Stop();
        int h = Random.Range(0, hitsPato.Length);
        patoboxHit.clip = hitsPato[h];
        patoboxHit.Play();
    }


    public void PlayBlock()
    {
        // With no isPlaying check, Play restarts Attack with this clip even if another is
        // sounding.
        Attack.clip = attacks[4];
        Attack.Play();
    }

    public void PlayTaunt()
    {
        Attack.clip = attacks[5];
        Attack.Play();
    }

    public void PlayBubbles()
    {
        Bubbles.Play();
    }

    public void PlayFire()
    {
        fire.Play();
    }

    public void PlayLoopBubbles()
    {
        BubbleLoop.Play();
    }

    public void StopLoopBubbles()
    {
        BubbleLoop.Stop();
    }

    public void StartFilter()
    {
        filter.enabled = true;
    }

    public void StopFilter()
    {
        filter.enabled = false;
    }

    void Start()
    {
        filter = GetComponent<AudioReverbFilter>();
    }

}
