/*
 * Runs once when an object tagged Patobox enters the trigger: it disables its own collider and
 * starts a local fade through LoadingManager. A coroutine waits for the fade animation to stop,
 * then switches to the cutscene camera and hides patobox. It then waits for loading to finish,
 * turns the cutscene on and destroys the piano music trigger and itself.
 */
using UnityEngine;
using System.Collections;

public class CutsceneFaithTrigger : MonoBehaviour
{

    [SerializeField]
    private GameObject cutScene;
    [SerializeField]
    private GameObject cutSceneCam;
    [SerializeField]
    private GameObject patobox;
    [SerializeField]
    private GameObject triggerMusicPiano;

    private Collider col;

    void Start()
    {
        col = GetComponent<Collider>();
    }

    private const string tag_patobox = "Patobox";

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tag_patobox))
        {
            // Turned off before the fade so a second entry during the wait cannot start another
            // coroutine.
            col.enabled = false;
            LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
            StartCoroutine(StartCutScene());
        }
    }

    private IEnumerator StartCutScene()
    {
        yield return new WaitForEndOfFrame();
        while (LoadingManager.Instance.isAnimating)
        {
            yield return null;
        }
        // The camera swap happens after the fade animation ends but before loading ends, so it is
        // hidden behind the fade.
        cutSceneCam.SetActive(true);
        patobox.SetActive(false);
        while (LoadingManager.Instance.isLoading)
        {
            yield return null;
        }
        cutScene.SetActive(true);
        Destroy(triggerMusicPiano);
        Destroy(this.gameObject);
    }
}
