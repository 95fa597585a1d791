/*
 * Plays an item-get or hide sound on one shared audio source, and can also deactivate its own
 * object.
 */
using UnityEngine;

public class ItemGetSound : MonoBehaviour {

    [SerializeField]
    AudioSource chime;
    [SerializeField]
    AudioClip[] sounds;

    public void PlayGetItemSound()
    {
        chime.clip = sounds[0];
        // Stopping first makes the source restart with the newly assigned clip.
        if(chime.isPlaying)
        {
            chime.Stop();
        }
        chime.Play();
    }
    public void PlayHideSound()
    {
        chime.clip = sounds[1];
        if (chime.isPlaying)
        {
            chime.Stop();
        }
        chime.Play();
    }
    public void SetInactive()
    {
        gameObject.SetActive(false);
    }
}
