/*
 * Runs a timed cutscene from one coroutine: speech bubbles, each an Image with a Text, fade in and
 * out with DOTween while four animated scene objects are switched on and off in turn. Near the end
 * it crossfades the music to the Lobby track and then loads Denscity_Floor1Base with a fade. The
 * first three bubbles find their Text in Start, and the rest are assigned in the Inspector.
 * Pressing Start or Escape skips ahead to the same scene with the Comic loading type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Intro2Manager : MonoBehaviour {

    public Image mensaje1_1;
    private Text textMensaje1_1;
    public Image mensaje1_2;
    private Text textMensaje1_2;
    public Image mensaje1_3;
    private Text textMensaje1_3;
    public SpriteRenderer cuadroAbajo;
    public Image mensaje2_1;
    public Text textMensaje2_1;
    public Image mensaje2_2;
    public Text textMensaje2_2;
    public Image mensaje3_1;
    public Text textMensaje3_1;
    public Image mensaje3_2;
    public Text textMensaje3_2;
    public Image mensaje3_3;
    public Text textMensaje3_3;
    public Image mensaje4_1;
    public Text textMensaje4_1;
    public Image mensaje4_2;
    public Text textMensaje4_2;
    public Image mensaje4_3;
    public Text textMensaje4_3;

    public Image mensaje4_4;
    public Text textMensaje4_4;
    public Image mensaje4_5;
    public Text textMensaje4_5;
    public Image mensaje4_6;
    public Text textMensaje4_6;
    public SpriteRenderer patoCuchillo;
    public SpriteRenderer cuchilloMano;
    public Animator animCuchillo;
    public Animator animCallejon;
    public Animator animFaith;
    public Animator animEdificio;

    // Use this for initialization
    void Start () {
        // Each of these bubbles must have a Text component on its first child; the coroutine
        // starts only after all three lookups.
        textMensaje1_1 = mensaje1_1.transform.GetChild(0).GetComponent<Text>();
        textMensaje1_2 = mensaje1_2.transform.GetChild(0).GetComponent<Text>();
        textMensaje1_3 = mensaje1_3.transform.GetChild(0).GetComponent<Text>();

        StartCoroutine(IniciaFase1());
    }

    /// <summary>
    /// DOFade starts a one-second tween and returns at once, so each wait counts from the start of
    /// the fades above it. The waits total 80.5 seconds before the scene load.
    /// </summary>
    IEnumerator IniciaFase1()
    {
        yield return new WaitForSeconds(1f);
        // Fading to alpha 1 only shows a change if the bubble and its text start below full alpha
        // in the scene.
        mensaje1_1.DOFade(1, 1f);
        textMensaje1_1.DOFade(1, 1f);
        yield return new WaitForSeconds(2.5f);
        mensaje1_2.DOFade(1, 1f);
        textMensaje1_2.DOFade(1, 1f);
        yield return new WaitForSeconds(2.5f);
        animCuchillo.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        mensaje1_3.DOFade(1, 1f);
        textMensaje1_3.DOFade(1, 1f);
        yield return new WaitForSeconds(2.5f);
        mensaje1_1.DOFade(0, 1f);
        textMensaje1_1.DOFade(0, 1f);
        mensaje1_2.DOFade(0, 1f);
        textMensaje1_2.DOFade(0, 1f);
        mensaje1_3.DOFade(0, 1f);
        textMensaje1_3.DOFade(0, 1f);
        // Drops the lower box to sorting order -1, which draws it behind sprites left at the
        // default order 0.
        cuadroAbajo.sortingOrder = -1;
        yield return new WaitForSeconds(1f);
        // The same trigger is set three times on this Animator; what each one plays depends on its
        // controller's transitions, so the gaps between them set the pacing.
        animCuchillo.SetTrigger("Activa");
        yield return new WaitForSeconds(2f);
        mensaje2_1.DOFade(1, 1f);
        textMensaje2_1.DOFade(1, 1f);
        yield return new WaitForSeconds(3f);
        patoCuchillo.DOFade(1, 1f);
        yield return new WaitForSeconds(1.5f);
        animCuchillo.SetTrigger("Activa");
        yield return new WaitForSeconds(2f);
        mensaje2_2.DOFade(1, 1f);
        textMensaje2_2.DOFade(1, 1f);
        yield return new WaitForSeconds(4f);
        mensaje2_1.DOFade(0, 1f);
        textMensaje2_1.DOFade(0, 1f);
        mensaje2_2.DOFade(0, 1f);
        textMensaje2_2.DOFade(0, 1f);
        animCuchillo.SetTrigger("Activa");
        yield return new WaitForSeconds(3f);
        // The knife scene is switched off before the alley scene is switched on, so the two never
        // show together.
        animCuchillo.gameObject.SetActive(false);
        animCallejon.gameObject.SetActive(true);

        yield return new WaitForSeconds(4f);
        animCallejon.SetTrigger("Activa");
        mensaje3_1.DOFade(1, 1f);
        textMensaje3_1.DOFade(1, 1f);
        yield return new WaitForSeconds(2f);
        mensaje3_2.DOFade(1, 1f);
        textMensaje3_2.DOFade(1, 1f);
        yield return new WaitForSeconds(5f);
        mensaje3_3.DOFade(1, 1f);
        textMensaje3_3.DOFade(1, 1f);
        yield return new WaitForSeconds(4f);
        mensaje3_1.DOFade(0, 1f);
        textMensaje3_1.DOFade(0, 1f);
        mensaje3_2.DOFade(0, 1f);
        textMensaje3_2.DOFade(0, 1f);
        mensaje3_3.DOFade(0, 1f);
        textMensaje3_3.DOFade(0, 1f);
        animCallejon.gameObject.SetActive(false);

        yield return new WaitForSeconds(3f);

        // From here the bubbles appear in pairs or alone: 4_2 with 4_3, then 4_4, then 4_5 with
        // 4_6.
        animFaith.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        mensaje4_2.DOFade(1, 1f);
        textMensaje4_2.DOFade(1, 1f);
        yield return new WaitForSeconds(2.5f);
        mensaje4_3.DOFade(1, 1f);
        textMensaje4_3.DOFade(1, 1f);
        yield return new WaitForSeconds(3f);
        mensaje4_3.DOFade(0, 1f);
        textMensaje4_3.DOFade(0, 1f);
        mensaje4_2.DOFade(0, 1f);
        textMensaje4_2.DOFade(0, 1f);
        yield return new WaitForSeconds(2.5f);
        mensaje4_4.DOFade(1, 1f);
        textMensaje4_4.DOFade(1, 1f);
        yield return new WaitForSeconds(3.5f);
        mensaje4_4.DOFade(0, 1f);
        textMensaje4_4.DOFade(0, 1f);
        yield return new WaitForSeconds(3.5f);
        mensaje4_5.DOFade(1, 1f);
        textMensaje4_5.DOFade(1, 1f);
        yield return new WaitForSeconds(2.5f);
        mensaje4_6.DOFade(1, 1f);
        textMensaje4_6.DOFade(1, 1f);
        yield return new WaitForSeconds(5f);
        mensaje4_5.DOFade(0, 1f);
        textMensaje4_5.DOFade(0, 1f);
        mensaje4_6.DOFade(0, 1f);
        textMensaje4_6.DOFade(0, 1f);
        yield return new WaitForSeconds(2f);
        // The crossfade starts three seconds before the building animation replaces the Faith one,
        // at about 75 seconds in.
        MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.Lobby);
        yield return new WaitForSeconds(3f);
        animFaith.gameObject.SetActive(false);
        animEdificio.gameObject.SetActive(true);

        yield return new WaitForSeconds(5.5f);
        LoadingManager.Instance.Load(GlobalValues.ScenesNames.Denscity_Floor1Base, LoadingManager.LoadingType.Fade);
    }

    // Update is called once per frame
    void Update () {
        if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.Start) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Skipping also starts the Lobby crossfade, since otherwise the crossfade happens only
            // near the end of the coroutine.
            MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.Lobby);
            LoadingManager.Instance.Load(GlobalValues.ScenesNames.Denscity_Floor1Base, LoadingManager.LoadingType.Comic);
        }
    }
}
