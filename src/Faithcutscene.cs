/*
 * Ends the cutscene by starting a local fade. Once the fade animation stops, it re-enables faith
 * and patobox, deactivates this object's parent and crossfades to the lobby music.
 */
using UnityEngine;
using System.Collections;

public class Faithcutscene : MonoBehaviour {

    public GameObject faith;
    public GameObject patobox;

    public void TerminoCutScene()
    {
        LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
        StartCoroutine(PrenderFaith());
    }

    private IEnumerator PrenderFaith()
    {
        yield return new WaitForEndOfFrame();
        while (LoadingManager.Instance.isAnimating)
        {
            yield return null;
        }
        faith.SetActive(true);
        patobox.SetActive(true);
        this.transform.parent.gameObject.SetActive(false);

        MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.Lobby);
    }
}
