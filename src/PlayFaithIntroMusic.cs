/*
 * Switches the music each time an object tagged Patobox enters this trigger, alternating between
 * the Faith intro and the lobby music, starting from the inspector value of startIntro.
 */
using UnityEngine;

public class PlayFaithIntroMusic : MonoBehaviour {
    
    [SerializeField]bool startIntro = false;

    const string tag_patobox = "Patobox";

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag(tag_patobox)) {
            if (startIntro) {
                MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.FaithIntro);
            } else {
                MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.Lobby);
            }
            startIntro = !startIntro;
        }
    }
}
