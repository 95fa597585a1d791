/*
 * Drives the same answer-button, selector and info-box layout as DialogSystemController, but
 * gathers its children in Awake and clears isAnimating with fixed timers from SetIsAnimating
 * instead of animation events. CambiarModo shows either the info panel or the selection panel.
 * SetInfoBoxes clears its list and picks boxes again on every call. The info entry and exit
 * methods fire triggers on those boxes and track phases F0–F4 in infoFases. Entry methods set
 * isAnimating and start a timer; PrenderSelector waits on that flag before it shows the selector.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class DialogSystemManager : MonoBehaviour
{
    public Image dynamicBackgroundImage;

    public Image questionImage;
    public Text questionText;
    float questionOriginalPosY;

    public Image npcImage;

    public GameObject dialogosSelection;
    /// <summary>
    /// Number of answers given to the last SetPatoboxSelection; MoveSelectionObject uses it to
    /// scale steps.
    /// </summary>
    int botonesActivos;
    /// <summary>
    /// Filled in Awake from the first three children of dialogosSelection; index 0 is the top slot.
    /// </summary>
    GameObject[] dialogosSeleccionObj = new GameObject[3];
    Text[] selectionTexts = new Text[3];
    Animator[] opcionesAnimator = new Animator[3];

    public GameObject dialogosInfo;
    public Sprite[] infoImages = new Sprite[3];
    /// <summary>
    /// Animator of every child of dialogosInfo, in child order.
    /// </summary>
    List<Animator> infoBoxes = new List<Animator>();
    /// <summary>
    /// Boxes picked by the last SetInfoBoxes; index i pairs with infoFases[i].
    /// </summary>
    List<Animator> infoBoxesAUsar = new List<Animator>();
    List<RespuetasFases> infoFases = new List<RespuetasFases>();

    public Transform selectionObject;
    Image selectionImage;
    Vector3 selectionObjPos;
    Vector3 selectionObjOriginalPos;
    /// <summary>
    /// Local y of the selector for slot 0, 1 and 2.
    /// </summary>
    float[] selectorPos = { 250f, 0f, -250f };
    int indexPos;

    public Canvas dialogCanvas;
    /// <summary>
    /// Set by entry and exit methods and cleared by SetIsAnimating after 1.5 s or 1.8 s.
    /// </summary>
    public bool isAnimating = false;
    private Animator canvasAnimator;

    private const string sequence_id = "dialogSequence";
    private const string stateName_Vacio = "Vacio";
    private const string stateName_NpcSalida = "S_DialogoNpcPregunta";
    private const string stateName_NpcEntrada = "E_DialogoNpcPregunta";
    private const string stateName_SelectionEntrada = "EntradaSelection";
    private const string trigger_E_Opciones = "EntradaOpcion";
    private const string trigger_S_Opciones = "SalidaOpcion";
    private const string trigger_RespuestaF1 = "RespuestaF1";
    private const string trigger_RespuestaF2 = "RespuestaF2";
    private const string trigger_RespuestaF3 = "RespuestaF3";
    private const string trigger_RespuestaF4 = "RespuestaF4";
    private const string metodo_AnimBotonSeleccionado = "AnimBotonSeleccionado";

    /// <summary>
    /// Phase counter for one info box; NextFase adds one to the enum value.
    /// </summary>
    [System.Serializable]
    private class RespuetasFases
    {
        public enum Fase
        {
            F0,
            F1,
            F2,
            F3,
            F4
        }

        public Fase myFase;

        public Fase GetFase()
        {
            return myFase;
        }

        public void NextFase()
        {
            myFase = myFase + 1;
        }

        public void InitialFase()
        {
            myFase = Fase.F0;
        }

        public void SetFase(Fase _fase)
        {
            myFase = _fase;
        }
    }

    /// <summary>
    /// dialogosSelection needs at least three children, each with an Animator and a Text on its
    /// first child. Every info child needs an Animator.
    /// </summary>
    private void Awake()
    {
        isAnimating = false;

        questionOriginalPosY = questionImage.transform.localPosition.y;
        canvasAnimator = dialogCanvas.GetComponent<Animator>();
        selectionObjOriginalPos = selectionObject.transform.localPosition;
        selectionObjPos = selectionObjOriginalPos;
        selectionImage = selectionObject.GetComponent<Image>();

        for (int i = 0; i < selectionTexts.Length; i++)
        {
            selectionTexts[i] = dialogosSelection.transform.GetChild(i).GetChild(0).GetComponent<Text>();
            dialogosSeleccionObj[i] = dialogosSelection.transform.GetChild(i).gameObject;
            opcionesAnimator[i] = dialogosSeleccionObj[i].GetComponent<Animator>();
        }

        for (int i = 0; i < dialogosInfo.transform.childCount; i++)
        {
            infoBoxes.Add(dialogosInfo.transform.GetChild(i).GetComponent<Animator>());
        }
    }

    void Start()
    {
    }

    public void StartDialog()
    {
        dialogCanvas.enabled = true;
    }
    #region SELECTION
    /// <summary>
    /// With one answer the step becomes 0; with two answers, in slots 0 and 2, it doubles, so +1
    /// from slot 0 lands on slot 2. The result is clamped to 0..2 and the selector is moved to x 0
    /// and the y for that slot.
    /// </summary>
    public void MoveSelectionObject(int value)
    {
        switch (botonesActivos)
        {
            case 1:
                value = 0;
                break;
            case 2:
                value *= 2;
                break;
        }

        indexPos += value;
        if (indexPos < 0)
        {
            indexPos = 0;
        }
        else if (indexPos > 2)
        {
            indexPos = 2;
        }

        selectionObjPos.x = 0;
        switch (indexPos)
        {
            case 0:
                selectionObjPos.y = selectorPos[0];
                break;
            case 1:
                selectionObjPos.y = selectorPos[1];
                break;
            case 2:
                selectionObjPos.y = selectorPos[2];
                break;
        }

        selectionObject.transform.localPosition = selectionObjPos;
    }

    /// <summary>
    /// Returns the slot index; with two answers the second answer reads as 2.
    /// </summary>
    public int GetButton()
    {
        return indexPos;
    }
    #endregion

    #region SET
    public void SetBackground(Sprite _background)
    {
        dynamicBackgroundImage.sprite = _background;
    }

    /// <summary>
    /// Fades out over 0.5 s with DOTween, swaps the sprite, then fades in over 0.3 s.
    /// </summary>
    public void SetNPC(Sprite _npc)
    {

        npcImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            npcImage.sprite = _npc;
            npcImage.DOFade(1, 0.3f);
        });
    }

    public void SetNPCNoTween(Sprite _npc)
    {
        npcImage.sprite = _npc;
    }

    public void SetNpcQuestion(string value)
    {
        questionText.text = value;
    }

    /// <summary>
    /// One answer goes in the middle, two go top and bottom, three fill every slot. This method
    /// only turns unused slots off; other lengths write no text but still set botonesActivos.
    /// </summary>
    public void SetPatoboxSelection(string[] t)
    {
        switch (t.Length)
        {
            case 1:
                selectionTexts[1].text = t[0];

                ApagarBotonSeleccion(0);
                ApagarBotonSeleccion(2);
                break;
            case 2:
                selectionTexts[0].text = t[0];
                selectionTexts[2].text = t[1];

                ApagarBotonSeleccion(1);
                break;
            case 3:
                selectionTexts[0].text = t[0];
                selectionTexts[1].text = t[1];
                selectionTexts[2].text = t[2];
                break;
        }

        botonesActivos = t.Length;
    }

    public void ApagarBotonSeleccion(int _button)
    {
        dialogosSeleccionObj[_button].SetActive(false);
    }

    /// <summary>
    /// When turned on, the selector goes to the first active slot from the top; with no active slot
    /// it stays where it was.
    /// </summary>
    public void SwitchSelector(bool _value)
    {
        selectionObject.gameObject.SetActive(_value);

        if (_value)
        {
            for (int i = 0; i < dialogosSeleccionObj.Length; i++)
            {
                if (dialogosSeleccionObj[i].activeSelf)
                {
                    indexPos = i;
                    selectionObjPos.x = 0;
                    selectionObjPos.y = selectorPos[i];
                    selectionObject.transform.localPosition = selectionObjPos;
                    return;
                }
            }
        }

    }

    /// <summary>
    /// Counts other than 1, 2 or 3 change nothing.
    /// </summary>
    public void PrenderBotonesSelection(int _cantidad)
    {
        switch (_cantidad)
        {
            case 1:
                dialogosSeleccionObj[0].SetActive(false);
                dialogosSeleccionObj[1].SetActive(true);
                dialogosSeleccionObj[2].SetActive(false);
                break;
            case 2:
                dialogosSeleccionObj[0].SetActive(true);
                dialogosSeleccionObj[1].SetActive(false);
                dialogosSeleccionObj[2].SetActive(true);
                break;
            case 3:
                dialogosSeleccionObj[0].SetActive(true);
                dialogosSeleccionObj[1].SetActive(true);
                dialogosSeleccionObj[2].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only active buttons get the entry trigger. isAnimating is cleared after 1.5 s whatever the
    /// animation is doing, which is when PrenderSelector shows the selector.
    /// </summary>
    public void EntradaCajasPregunta()
    {
        isAnimating = true;

        for (int i = 0; i < opcionesAnimator.Length; i++)
        {
            if (opcionesAnimator[i].gameObject.activeSelf)
            {
                opcionesAnimator[i].SetTrigger(trigger_E_Opciones);
            }
        }

        StartCoroutine(SetIsAnimating(false, 1.5f));
        StartCoroutine(PrenderSelector());
    }

    /// <summary>
    /// The other buttons leave at once; the chosen one leaves after 1 s. isAnimating is cleared at
    /// 1.8 s by a separate timer.
    /// </summary>
    public void SalidaCajasPregunta(int _selection)
    {
        isAnimating = true;

        for (int i = 0; i < opcionesAnimator.Length; i++)
        {
            if (opcionesAnimator[i].gameObject.activeSelf && i != _selection)
            {
                opcionesAnimator[i].SetTrigger(trigger_S_Opciones);
            }
        }

        StartCoroutine(AnimBotonSeleccionado(_selection));
        StartCoroutine(SetIsAnimating(false, 1.8f));
    }

    public void EntradaNPCPregunta()
    {
        canvasAnimator.Play(stateName_NpcEntrada);
    }

    /// <summary>
    /// Leaves isAnimating unchanged.
    /// </summary>
    public void SalirNPCPregunta()
    {
        canvasAnimator.Play(stateName_NpcSalida);
    }
    #endregion

    #region INFO
    /// <summary>
    /// Boxes not in the Vacio state are skipped. _globos must be at least as long as the number of
    /// boxes picked, and extra texts beyond the empty boxes are dropped.
    /// </summary>
    public void SetInfoBoxes(string[] _text, BloqueInfo.TipoGlobo[] _globos)
    {
        infoBoxesAUsar.Clear();
        infoFases.Clear();

        for (int i = 0; i < infoBoxes.Count && infoBoxesAUsar.Count < _text.Length; i++)
        {
            if (infoBoxes[i].GetCurrentAnimatorStateInfo(0).IsName(stateName_Vacio))
            {
                infoBoxesAUsar.Add(infoBoxes[i]);
            }
        }

        for (int i = 0; i < infoBoxesAUsar.Count; i++)
        {
            infoBoxesAUsar[i].transform.GetChild(0).GetComponent<Text>().text = _text[i];
            infoBoxesAUsar[i].gameObject.SetActive(true);

            infoFases.Add(new RespuetasFases());
            infoFases[i].InitialFase();

            // Normal uses infoImages[0], accion uses [1], Pensamiento uses [2]; other values leave
            // the sprite as it is.
            switch (_globos[i])
            {
                case BloqueInfo.TipoGlobo.Normal:
                    infoBoxesAUsar[i].GetComponent<Image>().sprite = infoImages[0];
                    break;
                case BloqueInfo.TipoGlobo.accion:
                    infoBoxesAUsar[i].GetComponent<Image>().sprite = infoImages[1];
                    break;
                case BloqueInfo.TipoGlobo.Pensamiento:
                    infoBoxesAUsar[i].GetComponent<Image>().sprite = infoImages[2];
                    break;
            }
        }
    }

    /// <summary>
    /// InfoAnim does not wait on isAnimating; only the 1.5 s timer clears it.
    /// </summary>
    public void EntradaInfo()
    {
        isAnimating = true;

        StartCoroutine(InfoAnim());

        StartCoroutine(SetIsAnimating(false, 1.5f));
    }

    public void EntradaInfoInitial()
    {
        isAnimating = true;

        StartCoroutine(InfoAnimInitial());
        StartCoroutine(SetIsAnimating(false, 1.5f));
    }

    public void FinInfo()
    {
        isAnimating = true;
        print("Fin info");
        StartCoroutine(InfoSalida());
        StartCoroutine(SetIsAnimating(false, 1.5f));
    }
    #endregion

    /// <summary>
    /// true shows the info panel and hides the selection panel; false does the opposite.
    /// </summary>
    public void CambiarModo(bool value)
    {
        if (value)
        {
            dialogosInfo.SetActive(true);
            dialogosSelection.SetActive(false);
        }
        else
        {
            dialogosInfo.SetActive(false);
            dialogosSelection.SetActive(true);
        }
    }

    /// <summary>
    /// Sends every answer button to local y -800 and keeps its x and z.
    /// </summary>
    private void RegresarBotonesSelection()
    {
        for (int i = 0; i < dialogosSeleccionObj.Length; i++)
        {
            dialogosSeleccionObj[i].transform.localPosition = new Vector3(
                        dialogosSeleccionObj[i].transform.localPosition.x,
                        -800,
                        dialogosSeleccionObj[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// Fades the selector image's alpha to 0 over 1.2 s.
    /// </summary>
    private void ApagarSelector()
    {
        selectionImage.DOFade(0, 1.2f);
    }

    /// <summary>
    /// Once isAnimating is cleared, SwitchSelector places the selector on the first active button.
    /// </summary>
    IEnumerator PrenderSelector()
    {
        while (isAnimating)
        {
            yield return null;
        }

        GameObject g = null;
        for (int i = 0; i < opcionesAnimator.Length; i++)
        {
            if (opcionesAnimator[i].gameObject.activeSelf)
            {
                g = opcionesAnimator[i].gameObject;
                break;
            }
        }

        SwitchSelector(true);
    }

    IEnumerator AnimBotonSeleccionado(int _selection)
    {
        yield return new WaitForSeconds(1);
        opcionesAnimator[_selection].SetTrigger(trigger_S_Opciones);
        SwitchSelector(false);
    }

    /// <summary>
    /// Each call waits on its own; when several overlap, the one that finishes last sets the final
    /// value.
    /// </summary>
    IEnumerator SetIsAnimating(bool _value, float _time)
    {
        yield return new WaitForSeconds(_time);
        isAnimating = _value;
    }

    /// <summary>
    /// Needs at least two picked boxes; the last two get F4, 0.1 s apart, and their phases are not
    /// updated.
    /// </summary>
    IEnumerator InfoSalida()
    {
        infoBoxesAUsar[infoBoxesAUsar.Count - 2].SetTrigger(trigger_RespuestaF4);

        yield return new WaitForSeconds(0.1f);

        infoBoxesAUsar[infoBoxesAUsar.Count - 1].SetTrigger(trigger_RespuestaF4);
    }

    /// <summary>
    /// Needs at least two picked boxes. Box 0 gets the F1 trigger but is marked F3, so the next
    /// InfoAnim sends it F4; box 1 enters with F2.
    /// </summary>
    IEnumerator InfoAnimInitial()
    {
        infoBoxesAUsar[0].SetTrigger(trigger_RespuestaF1);
        infoFases[0].SetFase(RespuetasFases.Fase.F3);

        yield return new WaitForSeconds(0.1f);

        infoBoxesAUsar[1].SetTrigger(trigger_RespuestaF2);
        infoFases[1].SetFase(RespuetasFases.Fase.F2);
    }

    /// <summary>
    /// Boxes in F3 get F4; 0.1 s later boxes in F2 get F3; 0.05 s later the first box still in F0
    /// enters with F2. Example: [F3, F2, F0, F0] becomes [F4, F3, F2, F0]. A box in F1 is not
    /// moved.
    /// </summary>
    IEnumerator InfoAnim()
    {
        //Esconder info anterior

        for (int i = 0; i < infoBoxesAUsar.Count; i++)
        {
            if (infoFases[i].GetFase() == RespuetasFases.Fase.F3)
            {
                infoBoxesAUsar[i].SetTrigger(trigger_RespuestaF4);
                infoFases[i].NextFase();
            }
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < infoBoxesAUsar.Count; i++)
        {
            if (infoFases[i].GetFase() == RespuetasFases.Fase.F2)
            {
                infoBoxesAUsar[i].SetTrigger(trigger_RespuestaF3);
                infoFases[i].NextFase();
            }
        }

        yield return new WaitForSeconds(0.05f);

        for (int i = 0; i < infoBoxesAUsar.Count; i++)
        {
            if (infoFases[i].GetFase() == RespuetasFases.Fase.F0)
            {
                infoBoxesAUsar[i].SetTrigger(trigger_RespuestaF2);
                infoFases[i].SetFase(RespuetasFases.Fase.F2);
                // Ending here lets only one new box enter per call.
                yield break;
            }
        }
    }
}
