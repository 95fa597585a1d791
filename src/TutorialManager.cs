/*
 * Runs a scripted boxing tutorial in five input phases, then loads the Intro1 scene.
 * IniciaTutorial and the FaseNTutorial coroutines show and dismiss message animators, light a
 * phase's button row and fade in its background. They then reset golpesCorretos, set faseTutorial
 * and reopen the empiezaPato gate. OnPlayerAttack, subscribed to the player's attack event,
 * compares each input with the step expected at golpesCorretos, then marks the button or resets
 * the row. CambiaTexto, invoked shortly after each step, updates the prompt or, once the row is
 * done, starts the next phase coroutine. A punching bag animator reacts to punches throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{

    public Animator mensaje1_1;
    public Animator mensaje1_2;
    public Animator mensaje1_3;
    public Animator mensaje1_4;
    public Text textoMensaje;
    /// <summary>
    /// Index of the next expected input in the current phase, and also the index of the button in
    /// that phase's row that gets Invierte. Each phase coroutine and each reset by a wrong input
    /// set it back to 0.
    /// </summary>
    private int golpesCorretos;
    /// <summary>
    /// Current phase, 0 to 4. It is set only at the end of a phase coroutine, so OnPlayerAttack
    /// still sees the old value while the next phase's messages play.
    /// </summary>
    private int faseTutorial;
    /// <summary>
    /// Input gate for the phase logic. It stays false until IniciaTutorial finishes, and the
    /// handler clears it only when phase 0 completes; later phases stop matching once
    /// golpesCorretos passes their last step.
    /// </summary>
    private bool empiezaPato;
    /// <summary>
    /// The player's Animator, read in phase 3 to ignore stray inputs during the left dodge clip.
    /// </summary>
    private Animator animator;

    public FightingState patobox;
    /// <summary>
    /// Each row needs at least as many buttons as its phase has steps, or indexing by
    /// golpesCorretos goes out of range: secuencia1 needs one, secuencia2 and secuencia3 two,
    /// secuencia4 and secuencia5 three.
    /// </summary>
    public InvierteBoton[] secuencia1;
    public Image fondoSecuencia1;
    public InvierteBoton[] secuencia2;
    public Image fondoSecuencia2;
    public InvierteBoton[] secuencia3;
    public Image fondoSecuencia3;
    public InvierteBoton[] secuencia4;
    public Image fondoSecuencia4;
    public InvierteBoton[] secuencia5;
    public Image fondoSecuencia5;

    //PARA EL EJEMPLO
    public IntroManager introM;
    public Animator boxSaco;

    #region Unity functions
    private void Awake()
    {
        // The coroutine runs up to its first two-second wait right here, before the flag and
        // subscription below are set. patobox must be assigned, and its Animator is cached for
        // phase 3.
        StartCoroutine(IniciaTutorial());
        empiezaPato = false;
        patobox.OnPlayerAttack += OnPlayerAttack;
        animator = patobox.gameObject.GetComponent<Animator>();
    }
    private void Update()
    {
        // Pressing N at any point skips the tutorial and loads Intro1 with the Comic loading type.
        if (Input.GetKeyDown(KeyCode.N))
        {
            LoadingManager.Instance.Load(GlobalValues.ScenesNames.Intro1, LoadingManager.LoadingType.Comic);
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Worked timing: 2 + 4 + 1.5 + 4 + 2 + 1 = 14.5 s pass before phase 0 accepts input, and the
    /// background fades in during the last second.
    /// </summary>
    IEnumerator IniciaTutorial()
    {
        yield return new WaitForSeconds(2);
        mensaje1_1.gameObject.SetActive(true);
        yield return new WaitForSeconds(4);
        mensaje1_1.SetTrigger("Salida");
        yield return new WaitForSeconds(1.5f);
        mensaje1_2.gameObject.SetActive(true);
        yield return new WaitForSeconds(4);
        mensaje1_2.SetTrigger("Salida");
        yield return new WaitForSeconds(2);
        mensaje1_3.gameObject.SetActive(true);
        PrendeBotones(secuencia1);
        fondoSecuencia1.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        // All three values are set in the same frame, so no input is checked against a
        // half-updated phase.
        golpesCorretos = 0;
        empiezaPato = true;
        faseTutorial = 0;

    }
    //El primer jab
    IEnumerator Fase2Tutorial()
    {
        mensaje1_3.SetTrigger("Salida");
        yield return new WaitForSeconds(1);
        mensaje1_4.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        mensaje1_4.SetTrigger("Salida");
        PrendeBotones(secuencia2);
        fondoSecuencia2.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        textoMensaje.text = "Low Left Jab!";
        // Turning mensaje1_3 off and on in one frame re-enables its Animator, so the prompt enters
        // again with the new text after its Salida trigger.
        mensaje1_3.gameObject.SetActive(false);
        mensaje1_3.gameObject.SetActive(true);
        golpesCorretos = 0;
        empiezaPato = true;
        faseTutorial = 1;
    }
    /// <summary>
    /// Phase 2 setup, with the same 4 s pattern as Fase2Tutorial; CambiaTexto starts it once both
    /// upper jabs are in.
    /// </summary>
    IEnumerator Fase3Tutorial()
    {
        mensaje1_3.SetTrigger("Salida");
        yield return new WaitForSeconds(1);
        mensaje1_4.gameObject.SetActive(false);
        mensaje1_4.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        mensaje1_4.SetTrigger("Salida");
        PrendeBotones(secuencia3);
        fondoSecuencia3.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        textoMensaje.text = "Upper Left Jab!";
        mensaje1_3.gameObject.SetActive(false);
        mensaje1_3.gameObject.SetActive(true);
        golpesCorretos = 0;
        empiezaPato = true;
        faseTutorial = 2;
    }
    /// <summary>
    /// Phase 3 setup for the dodge-and-block row, with the same timing.
    /// </summary>
    IEnumerator Fase4Tutorial()
    {
        mensaje1_3.SetTrigger("Salida");
        yield return new WaitForSeconds(1);
        mensaje1_4.gameObject.SetActive(false);
        mensaje1_4.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        mensaje1_4.SetTrigger("Salida");
        PrendeBotones(secuencia4);
        fondoSecuencia4.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        textoMensaje.text = "Left Dodge!";
        mensaje1_3.gameObject.SetActive(false);
        mensaje1_3.gameObject.SetActive(true);
        golpesCorretos = 0;
        empiezaPato = true;
        faseTutorial = 3;
    }//Bloqueo
    /// <summary>
    /// Phase 4 setup: block, then both low jabs.
    /// </summary>
    IEnumerator Fase5Tutorial()
    {
        mensaje1_3.SetTrigger("Salida");
        yield return new WaitForSeconds(1);
        mensaje1_4.gameObject.SetActive(false);
        mensaje1_4.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        mensaje1_4.SetTrigger("Salida");
        PrendeBotones(secuencia5);
        fondoSecuencia5.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        textoMensaje.text = "Block!";
        mensaje1_3.gameObject.SetActive(false);
        mensaje1_3.gameObject.SetActive(true);
        golpesCorretos = 0;
        empiezaPato = true;
        faseTutorial = 4;
    }
    /// <summary>
    /// Final step: after 1 + 3 = 4 s of the closing message it loads Intro1, the same call as the N
    /// shortcut.
    /// </summary>
    IEnumerator Fase6Tutorial()
    {
        mensaje1_3.SetTrigger("Salida");
        yield return new WaitForSeconds(1);
        mensaje1_4.gameObject.SetActive(false);
        mensaje1_4.gameObject.SetActive(true);
        // Relies on mensaje1_4's first child having a first child that holds a Text component.
        mensaje1_4.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Remember this and you will do fine!";
        yield return new WaitForSeconds(3);
        mensaje1_4.SetTrigger("Salida");
        LoadingManager.Instance.Load(GlobalValues.ScenesNames.Intro1, LoadingManager.LoadingType.Comic);
    }
    #endregion

    #region Pato
    private void OnPlayerAttack(GlobalValues.PlayerInputs _playerInput)
    {
        //Para que el uno y dos hagan puñetazos
        if (boxSaco.GetCurrentAnimatorStateInfo(0).IsName("Saco_Idle"))
        {
            // The bag reacts only in Saco_Idle, so punches during its hit clip don't restart it.
            // Plain and forward-combined punches on either side give the same sound and trigger.
            if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo || _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo)
            {
                MusicManager.Instance.PlayHitBolsa();
                boxSaco.SetTrigger("Punch");
            }
            else if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho || _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho)
            {
                MusicManager.Instance.PlayHitBolsa();
                boxSaco.SetTrigger("Punch");
            }
        }
        // Phase logic runs only while the gate is open, and each phase branch advances at most one
        // step per input.
        if (empiezaPato)
        {
            //Si la fase es CERO
            if (faseTutorial == 0)
            {
                // Phase 0 needs one left punch. It closes the gate itself and starts Fase2Tutorial
                // directly rather than going through CambiaTexto.
                if (golpesCorretos == 0 && _playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo)
                {
                    empiezaPato = false;
                    StartCoroutine(Fase2Tutorial());
                    secuencia1[golpesCorretos].Invierte();
                    QuitaBotones(secuencia1);
                    fondoSecuencia1.DOFade(0, 1);
                }
            }
            //Si la fase es UNO
            else if (faseTutorial == 1)
            {
                // Phase 1 expects a left punch, then a right punch. A wrong first input does
                // nothing; a wrong second input returns the row and restarts at step 0.
                if (golpesCorretos == 0)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo)
                    {
                        secuencia2[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        // The delay lets the Pop trigger start first. CambiaTexto then reads the
                        // updated golpesCorretos, so a count of 1 here shows Low Right Jab!.
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
                else if (golpesCorretos == 1)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho)
                    {
                        secuencia2[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else if (_playerInput != GlobalValues.PlayerInputs.BotonGolpeDerecho)
                    {
                        // Any input other than the right punch lands here. The row restarts from
                        // step 0, and CambiaTexto shows Low Left Jab! again.
                        ResetSecuencia(secuencia2);
                        golpesCorretos = 0;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
            }//FIN FASE UNO
             //SI es FASE DOO
            else if (faseTutorial == 2)
            {
                // Phase 2 repeats the phase 1 pattern with the forward-plus-punch combos, left
                // then right.
                if (golpesCorretos == 0)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo)
                    {
                        secuencia3[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
                else if (golpesCorretos == 1)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho)
                    {
                        secuencia3[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else if (_playerInput != GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho)
                    {
                        ResetSecuencia(secuencia3);
                        golpesCorretos = 0;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
            }//FIN FASE Doo
             //SI es FASE TRES
            else if (faseTutorial == 3)
            {
                // Phase 3 expects left move, back move, then right move, prompted as Left Dodge!,
                // Block! and Right Dodge!. A wrong first input only logs.
                if (golpesCorretos == 0)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonMovimientoIzquierda)
                    {
                        secuencia4[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else
                    {
                        print("ResetSec0");
                    }
                }
                else if (golpesCorretos == 1)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonMovimientoAtras)
                    {
                        secuencia4[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else if (_playerInput != GlobalValues.PlayerInputs.BotonMovimientoAtras)
                    {
                        // At step 1, a wrong input resets the row only once the player's Animator
                        // has left PatoBox_DodgeLeft; while that clip plays, other inputs are
                        // ignored.
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("PatoBox_DodgeLeft"))
                        {
                            print("ResetSec1");
                            ResetSecuencia(secuencia4);
                            golpesCorretos = 0;
                            mensaje1_3.SetTrigger("Pop");
                            Invoke("CambiaTexto", 0.05f);
                        }
                    }
                }
                else if (golpesCorretos == 2)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonMovimientoDerecha)
                    {
                        secuencia4[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else if (_playerInput != GlobalValues.PlayerInputs.BotonMovimientoDerecha)
                    {
                        // At step 2, any input but the right move resets the whole row.
                        print("ResetSec1");
                        ResetSecuencia(secuencia4);
                        golpesCorretos = 0;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
            }//FIN FASE TRES
             //SI es fase 4
            else if (faseTutorial == 4)
            {
                // Phase 4 expects back move, left punch, then right punch, prompted as Block!, Low
                // left Jab! and Low right Jab!. A wrong first input only logs; wrong later inputs
                // reset the row.
                if (golpesCorretos == 0)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonMovimientoAtras)
                    {
                        secuencia5[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else
                    {
                        print("ResetSec0");
                    }
                }
                else if (golpesCorretos == 1)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo)
                    {
                        secuencia5[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else if (_playerInput != GlobalValues.PlayerInputs.BotonGolpeIzquierdo)
                    {
                        print("ResetSec1");
                        ResetSecuencia(secuencia5);
                        golpesCorretos = 0;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
                else if (golpesCorretos == 2)
                {
                    if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho)
                    {
                        secuencia5[golpesCorretos].Invierte();
                        golpesCorretos++;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                    else if (_playerInput != GlobalValues.PlayerInputs.BotonGolpeDerecho)
                    {
                        print("ResetSec1");
                        ResetSecuencia(secuencia5);
                        golpesCorretos = 0;
                        mensaje1_3.SetTrigger("Pop");
                        Invoke("CambiaTexto", 0.05f);
                    }
                }
            }//FIN FASE CUATRO
        }//EMPIEZA PATO
    }
    /// <summary>
    /// Runs 0.05 s after each counted or reset step in phases 1 to 4. It shows the prompt for the
    /// step at golpesCorretos. Once golpesCorretos passes the phase's last step, it starts the next
    /// phase coroutine and fades that row out. Until that coroutine resets the counter about 4 s
    /// later, inputs match no step branch and are ignored.
    /// </summary>
    void CambiaTexto()
    {
        if (faseTutorial == 0)
        {
            QuitaBotones(secuencia1);
            fondoSecuencia1.DOFade(0, 1);
        }
        else if (faseTutorial == 1)
        {
            if (golpesCorretos == 0)
            {
                textoMensaje.text = "Low Left Jab!";
            }
            else if (golpesCorretos == 1)
            {
                textoMensaje.text = "Low Right Jab!";
            }
            else
            {
                // Example: phase 1 after a left and then a right punch has golpesCorretos 2, so
                // this branch starts phase 2's setup.
                StartCoroutine(Fase3Tutorial());
                QuitaBotones(secuencia2);
                fondoSecuencia2.DOFade(0, 1);
            }
        }
        else if (faseTutorial == 2)
        {
            if (golpesCorretos == 0)
            {
                textoMensaje.text = "Upper Left Jab!";
            }
            else if (golpesCorretos == 1)
            {
                textoMensaje.text = "Upper Right Jab!";
            }
            else
            {
                StartCoroutine(Fase4Tutorial());
                QuitaBotones(secuencia3);
                fondoSecuencia3.DOFade(0, 1);
            }
        }
        else if (faseTutorial == 3)
        {
            if (golpesCorretos == 0)
            {
                textoMensaje.text = "Left Dodge!";
            }
            else if (golpesCorretos == 1)
            {
                textoMensaje.text = "Block!";
            }
            else if (golpesCorretos == 2)
            {
                textoMensaje.text = "Right Dodge!";
            }
            else
            {
                StartCoroutine(Fase5Tutorial());
                QuitaBotones(secuencia4);
                fondoSecuencia4.DOFade(0, 1);
            }
        }
        else if (faseTutorial == 4)
        {
            if (golpesCorretos == 0)
            {
                textoMensaje.text = "Block!";
            }
            else if (golpesCorretos == 1)
            {
                textoMensaje.text = "Low left Jab!";
            }
            else if (golpesCorretos == 2)
            {
                textoMensaje.text = "Low right Jab!";
            }
            else
            {
                StartCoroutine(Fase6Tutorial());
                QuitaBotones(secuencia5);
                fondoSecuencia5.DOFade(0, 1);
            }
        }
    }
    #region Extr
    /// <summary>
    /// Calls Regresa on every button of the row; used when a wrong input restarts a phase.
    /// </summary>
    void ResetSecuencia(InvierteBoton[] secuencia)
    {
        for (int i = 0; i < secuencia.Length; i++)
        {
            secuencia[i].Regresa();
        }
    }
    /// <summary>
    /// Calls FadeBotones on every button of the row once its phase is done.
    /// </summary>
    void QuitaBotones(InvierteBoton[] secuencia)
    {
        for (int i = 0; i < secuencia.Length; i++)
        {
            secuencia[i].FadeBotones();
        }
    }
    /// <summary>
    /// Calls PrendeBoton on every button of the row as its phase begins.
    /// </summary>
    void PrendeBotones(InvierteBoton[] secuencia)
    {
        for (int i = 0; i < secuencia.Length; i++)
        {
            secuencia[i].PrendeBoton();
        }
    }
    void AvanzaTutorial()
    {
    }
    #endregion
    #endregion
}
