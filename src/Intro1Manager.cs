/*
 * Plays the Pelea track and steps through nine Animator objects one at a time on fixed timers,
 * then fades into the PeleaTutorial scene. Pressing Start on an Xbox pad or Escape jumps straight
 * to that load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intro1Manager : MonoBehaviour {

    public Animator animacion1;
    public Animator animacion2;
    public Animator animacion3;
    public Animator animacion4;
    public Animator animacion5;
    public Animator animacion6;
    public Animator animacion7;
    public Animator animacion8;
    public Animator animacion9;

    // Use this for initialization
    void Start () {
        MusicManager.Instance.PlayMusic(GlobalValues.Musica.Pelea);
        StartCoroutine(IniciaFase1());
    }

    /// <summary>
    /// The display order is 1, 2, 3, 7, 4, 5, 9, 8, 6, not numeric, and each object is deactivated
    /// right before the next is shown. The waits add up to 34.7 seconds of scaled time before the
    /// load.
    /// </summary>
    IEnumerator IniciaFase1()
    {
        animacion1.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        animacion1.gameObject.SetActive(false);
        animacion2.gameObject.SetActive(true);
        yield return new WaitForSeconds(4.5f);
        animacion2.gameObject.SetActive(false);
        animacion3.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        animacion3.gameObject.SetActive(false);
        animacion7.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.6f);
        animacion7.gameObject.SetActive(false);
        animacion4.gameObject.SetActive(true);
        yield return new WaitForSeconds(4.5f);
        animacion4.gameObject.SetActive(false);
        animacion5.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.6f);
        animacion5.gameObject.SetActive(false);
        animacion9.gameObject.SetActive(true);
        yield return new WaitForSeconds(4.5f);
        animacion9.gameObject.SetActive(false);
        animacion8.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        animacion8.gameObject.SetActive(false);
        // The last animation stays active until the scene change replaces it.
        animacion6.gameObject.SetActive(true);
        yield return new WaitForSeconds(4f);
        LoadingManager.Instance.Load(GlobalValues.ScenesNames.PeleaTutorial, LoadingManager.LoadingType.Fade);

    }

    // Update is called once per frame
    void Update () {
        // The skip check runs every frame alongside the coroutine and does not stop it.
        if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.Start) || Input.GetKeyDown(KeyCode.Escape))
        {
            LoadingManager.Instance.Load(GlobalValues.ScenesNames.PeleaTutorial, LoadingManager.LoadingType.Fade);
        }
    }
}
