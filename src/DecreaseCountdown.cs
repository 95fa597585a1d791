/*
 * Forwards a countdown tick to FloorManager, but only while the minigame is starting. PlayBleep
 * sounds each tick, switching to the bang clip once the countdown is zero or below, and plays
 * nothing after a win.
 */
using UnityEngine;

public class DecreaseCountdown : MonoBehaviour {

    public AudioSource bleep;
    [SerializeField]
    private AudioClip bleepSound;
    [SerializeField]
    private AudioClip bangSound;

    public void Call_DecreaseCountdown()
    {
        if (FloorManager.Instance.startingMinigame)
        {
            FloorManager.Instance.DecreaseCountdown();
        }
    }

    public void PlayBleep()
    {
        if (FloorManager.Instance.won)
        {
            return;
        }

        if (FloorManager.Instance.countdown <= 0)
        {
            bleep.clip = bangSound;
        }
        else
        {
            bleep.clip = bleepSound;
        }
        // Stopping first makes quick repeat calls restart the clip from its beginning.
        if (bleep.isPlaying)
        {
            bleep.Stop();
        }
        bleep.Play();
    }
}
