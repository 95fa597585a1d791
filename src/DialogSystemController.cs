/*
 * Drives a dialog canvas made of up to three answer buttons, a selector that moves between them,
 * and a set of info speech boxes, all animated through Animator states and triggers. Setup waits a
 * second, then collects the children of dialogosPreguntaPadre and dialogosInfo and registers this
 * controller with each child's Dialog_Respuestas, whose animation-end calls reach
 * AnimacionTerminada and clear isAnimating. The entry and exit methods set isAnimating and start
 * coroutines that poll it every frame, then put animator speed back to 1; the exit paths finish
 * with CleanData. Each picked info box moves through phases F0–F4, stored in infoFases in step
 * with the RespuestaF1–F4 triggers. SetInfoBoxes has to run before the info animations, which
 * index the picked boxes and their phases directly.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class DialogSystemController : MonoBehaviour
{
    public Image questionImage;
    public Text questionText;
    public GameObject dialogosPreguntaPadre;
    /// <summary>
    /// Number of answers given to the last SetPatoboxSelection; MoverSelector uses it to scale each
    /// step.
    /// </summary>
    int botonesActivos;
    /// <summary>
    /// Answer buttons taken from the first three children of dialogosPreguntaPadre in Setup; index
    /// 0 sits highest, matching selectorPos[0].
    /// </summary>
    GameObject[] dialogosPregunta = new GameObject[3];
    Text[] dialogosPreguntaTextos = new Text[3];
    /// <summary>
    /// Overwritten in Setup with the Animator of each answer button, in the same order as
    /// dialogosPregunta.
    /// </summary>
    [SerializeField] private Animator[] preguntasAnimators = new Animator[3];

    public GameObject dialogosInfo;
    public Sprite[] infoBallons = new Sprite[3];
    /// <summary>
    /// Setup appends the Animator of each child of dialogosInfo, in child order.
    /// </summary>
    [SerializeField] private List<Animator> infoBoxesAnimator = new List<Animator>();
    /// <summary>
    /// Boxes picked for the current info block; index i pairs with _text[i] and infoFases[i].
    /// </summary>
    [SerializeField] private List<Animator> infoBoxesAUsarAnimator = new List<Animator>();
    /// <summary>
    /// Phase of each picked box, at the same index as infoBoxesAUsarAnimator.
    /// </summary>
    private List<RespuetasFases> infoFases = new List<RespuetasFases>();

    public Transform selectorObj;
    Image selectorImg;
    Vector3 selectorObjPos;
    Vector3 selectorOriginalPos;
    /// <summary>
    /// Local y of the selector for button index 0, 1 and 2.
    /// </summary>
    float[] selectorPos = { 250f, 0f, -250f };
    /// <summary>
    /// Selected button index, always kept in 0..2 by MoverSelector.
    /// </summary>
    int indexPos;

    public Image npcImage;
    public Image dynamicBackgroundImage;

    public Canvas dialogCanvas;
    /// <summary>
    /// Wait loops poll this flag; AnimacionTerminada clears it, and InfoSalida also clears it after
    /// a frame limit.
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
    /// Phase counter for one info box; NextFase adds one to the enum value, and callers here only
    /// use it from F1, F2 or F3.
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
    /// Setup runs as a coroutine because it starts with a one-second wait.
    /// </summary>
    void Start()
    {
        StartCoroutine(Setup());
    }

    /// <summary>
    /// Reached through Dialog_Respuestas.TermineAniamacion; ending the flag lets every loop waiting
    /// on isAnimating continue.
    /// </summary>
    public void AnimacionTerminada()
    {
        isAnimating = false;
    }

    /// <summary>
    /// Doubles every animator's speed; each wait coroutine calls NormalSpeedAnim when it finishes,
    /// which brings the speed back to 1.
    /// </summary>
    public void SpeedUpAnim()
    {
        for (int i = 0; i < infoBoxesAnimator.Count; i++)
        {
            infoBoxesAnimator[i].speed = 2;
        }

        canvasAnimator.speed = 2;

        for (int i = 0; i < preguntasAnimators.Length; i++)
        {
            preguntasAnimators[i].speed = 2;
        }
    }

    public void PrenderCanvas()
    {
        dialogCanvas.enabled = true;
    }

    /// <summary>
    /// Sends each info box straight back to Vacio and clears any triggers not yet consumed, so they
    /// cannot fire on the next block. It also empties the picked list so SetInfoBoxes can choose
    /// again, and turns all three answer buttons back on.
    /// </summary>
    public void CleanData()
    {

        for (int i = 0; i < infoBoxesAnimator.Count; i++)
        {
            infoBoxesAnimator[i].Play(stateName_Vacio);
            infoBoxesAnimator[i].ResetTrigger(trigger_RespuestaF1);
            infoBoxesAnimator[i].ResetTrigger(trigger_RespuestaF2);
            infoBoxesAnimator[i].ResetTrigger(trigger_RespuestaF3);
            infoBoxesAnimator[i].ResetTrigger(trigger_RespuestaF4);
        }

        infoBoxesAUsarAnimator.Clear();

        PrenderBotonesSelection(3);
    }

    /// <summary>
    /// Turns a step into a slot. With one answer the step becomes 0, so the selector stays on the
    /// middle slot. With two answers, which sit in slots 0 and 2, the step is doubled: from
    /// indexPos 0, a step of 1 gives 2, so y = -250. The result is clamped to 0..2.
    /// </summary>
    public void MoverSelector(int _value)
    {
        switch (botonesActivos)
        {
            case 1:
                _value = 0;
                break;
            case 2:
                _value *= 2;
                break;
        }

        indexPos += _value;
        if (indexPos < 0)
        {
            indexPos = 0;
        }
        else if (indexPos > 2)
        {
            indexPos = 2;
        }

        selectorObjPos.x = 0;
        switch (indexPos)
        {
            case 0:
                selectorObjPos.y = selectorPos[0];
                break;
            case 1:
                selectorObjPos.y = selectorPos[1];
                break;
            case 2:
                selectorObjPos.y = selectorPos[2];
                break;
        }

        selectorObj.transform.localPosition = selectorObjPos;
    }

    /// <summary>
    /// Returns the slot index, not the answer index: with two answers the second answer reads as 2.
    /// </summary>
    public int GetButton()
    {
        return indexPos;
    }

    /// <summary>
    /// DOTween fades the image to alpha 0 over 0.5 s, swaps the sprite when that finishes, then
    /// fades back in over 0.3 s.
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

    public void SetBackground(Sprite _background)
    {
        dynamicBackgroundImage.sprite = _background;
    }

    /// <summary>
    /// One answer goes to the middle slot, two go to the top and bottom slots, and three fill every
    /// slot. Other lengths write no text but still set botonesActivos. This method only turns
    /// unused slots off; PrenderBotonesSelection, called from CleanData with 3, turns them back on.
    /// </summary>
    public void SetPatoboxSelection(string[] t)
    {
        switch (t.Length)
        {
            case 1:
                dialogosPreguntaTextos[1].text = t[0];
                ApagarBotonSeleccion(0);
                ApagarBotonSeleccion(2);
                break;
            case 2:
                dialogosPreguntaTextos[0].text = t[0];
                dialogosPreguntaTextos[2].text = t[1];
                ApagarBotonSeleccion(1);
                break;
            case 3:
                dialogosPreguntaTextos[0].text = t[0];
                dialogosPreguntaTextos[1].text = t[1];
                dialogosPreguntaTextos[2].text = t[2];
                break;
        }

        botonesActivos = t.Length;
    }

    /// <summary>
    /// Each text goes to the next box that is empty; any box still animating is skipped. The list
    /// is not cleared here but in CleanData.
    /// </summary>
    public void SetInfoBoxes(string[] _text, BloqueInfo.TipoGlobo[] _globos)
    {
        // The phases are rebuilt below to match the boxes picked.
        infoFases.Clear();

        // The loop stops when there are as many boxes as texts or when the boxes run out; if too
        // few boxes are empty, the extra texts are not shown.
        for (int i = 0; i < infoBoxesAnimator.Count && infoBoxesAUsarAnimator.Count < _text.Length; i++)
        {
            // _globos must be at least as long as the boxes picked.
            if (infoBoxesAnimator[i].GetCurrentAnimatorStateInfo(0).IsName(stateName_Vacio))
            {
                infoBoxesAUsarAnimator.Add(infoBoxesAnimator[i]);
            }
        }

        // Each picked box gets its text on the Text of its first child, is switched on, and starts
        // at F0. Its balloon sprite comes from the type: Normal uses infoBallons[0], accion uses
        // [1], Pensamiento uses [2].
        for (int i = 0; i < infoBoxesAUsarAnimator.Count; i++)
        {
            infoBoxesAUsarAnimator[i].transform.GetChild(0).GetComponent<Text>().text = _text[i];
            infoBoxesAUsarAnimator[i].gameObject.SetActive(true);

            infoFases.Add(new RespuetasFases());
            infoFases[i].InitialFase();

            switch (_globos[i])
            {
                case BloqueInfo.TipoGlobo.Normal:
                    infoBoxesAUsarAnimator[i].GetComponent<Image>().sprite = infoBallons[0];
                    break;
                case BloqueInfo.TipoGlobo.accion:
                    infoBoxesAUsarAnimator[i].GetComponent<Image>().sprite = infoBallons[1];
                    break;
                case BloqueInfo.TipoGlobo.Pensamiento:
                    infoBoxesAUsarAnimator[i].GetComponent<Image>().sprite = infoBallons[2];
                    break;
            }
        }
    }

    public void ApagarBotonSeleccion(int _button)
    {
        dialogosPregunta[_button].SetActive(false);
    }

    /// <summary>
    /// When the selector is turned on, it snaps to the first active button from the top: slot 0
    /// with two answers, slot 1 with one. If no button is active, it keeps its old position.
    /// </summary>
    public void SwitchSelector(bool _value)
    {
        selectorObj.gameObject.SetActive(_value);

        if (_value)
        {
            for (int i = 0; i < dialogosPregunta.Length; i++)
            {
                if (dialogosPregunta[i].activeSelf)
                {
                    indexPos = i;
                    selectorObjPos.x = 0;
                    selectorObjPos.y = selectorPos[i];
                    selectorObj.transform.localPosition = selectorObjPos;
                    return;
                }
            }
        }

    }

    /// <summary>
    /// Uses the same slot layout as SetPatoboxSelection; any other count changes nothing.
    /// </summary>
    public void PrenderBotonesSelection(int _cantidad)
    {
        switch (_cantidad)
        {
            case 1:
                dialogosPregunta[0].SetActive(false);
                dialogosPregunta[1].SetActive(true);
                dialogosPregunta[2].SetActive(false);
                break;
            case 2:
                dialogosPregunta[0].SetActive(true);
                dialogosPregunta[1].SetActive(false);
                dialogosPregunta[2].SetActive(true);
                break;
            case 3:
                dialogosPregunta[0].SetActive(true);
                dialogosPregunta[1].SetActive(true);
                dialogosPregunta[2].SetActive(true);
                break;
        }
    }
    #region AnimacionEntradas

    /// <summary>
    /// Only active answer buttons get the entry trigger. PrenderSelector then waits for an
    /// animation event to clear isAnimating before it shows the selector.
    /// </summary>
    public void EntradaPreguntasAnimation()
    {
        isAnimating = true;

        for (int i = 0; i < preguntasAnimators.Length; i++)
        {
            if (preguntasAnimators[i].gameObject.activeSelf)
            {
                preguntasAnimators[i].SetTrigger(trigger_E_Opciones);
            }
        }

        StartCoroutine(PrenderSelector());
    }

    /// <summary>
    /// Plays the state directly and leaves isAnimating as it is.
    /// </summary>
    public void EntradaNPCPregunta()
    {
        canvasAnimator.Play(stateName_NpcEntrada);
    }

    public void SalirNPCPregunta()
    {
        isAnimating = true;
        canvasAnimator.Play(stateName_NpcSalida);
    }

    /// <summary>
    /// isAnimating is set before the coroutine starts, so its wait loop holds until an animation
    /// event arrives.
    /// </summary>
    public void EntradaInfoInitial()
    {
        isAnimating = true;

        StopCoroutine(InfoAnimInitial());
        StartCoroutine(InfoAnimInitial());
    }

    public void EntradaInfo()
    {
        isAnimating = true;

        StopCoroutine(InfoAnim());
        StartCoroutine(InfoAnim());
    }

    public void FinInfo()
    {
        isAnimating = true;

        StopCoroutine(InfoSalida());
        StartCoroutine(InfoSalida());
    }

    #endregion

    /// <summary>
    /// Puts back the speed of 1 on every animator changed by SpeedUpAnim.
    /// </summary>
    private void NormalSpeedAnim()
    {
        for (int i = 0; i < infoBoxesAnimator.Count; i++)
        {
            infoBoxesAnimator[i].speed = 1;
        }

        canvasAnimator.speed = 1;

        for (int i = 0; i < preguntasAnimators.Length; i++)
        {
            preguntasAnimators[i].speed = 1;
        }
    }

    /// <summary>
    /// Every array and canvasAnimator are filled only after the one-second wait and the end of that
    /// frame; public methods that use them depend on this having run.
    /// </summary>
    IEnumerator Setup()
    {
        yield return new WaitForSeconds(1);
        yield return new WaitForEndOfFrame();

        isAnimating = false;

        canvasAnimator = dialogCanvas.GetComponent<Animator>();
        selectorImg = selectorObj.GetComponent<Image>();

        // Each answer child holds its Animator and Dialog_Respuestas, and its first child holds
        // the Text. Registering the controller lets its animation events call AnimacionTerminada.
        for (int i = 0; i < dialogosPregunta.Length; i++)
        {
            dialogosPregunta[i] = dialogosPreguntaPadre.transform.GetChild(i).gameObject;
            dialogosPreguntaTextos[i] = dialogosPregunta[i].transform.GetChild(0).GetComponent<Text>();
            preguntasAnimators[i] = dialogosPregunta[i].GetComponent<Animator>();

            dialogosPregunta[i].GetComponent<Dialog_Respuestas>().SetDialogController(this);
        }

        // Info boxes are registered the same way, so their animation events also clear
        // isAnimating.
        for (int i = 0; i < dialogosInfo.transform.childCount; i++)
        {
            dialogosInfo.transform.GetChild(i).GetComponent<Dialog_Respuestas>().SetDialogController(this);
            infoBoxesAnimator.Add(dialogosInfo.transform.GetChild(i).GetComponent<Animator>());
        }
    }

    /// <summary>
    /// Unselected active buttons leave at once; the chosen one leaves after the 0.5 s delay in
    /// AnimBotonSeleccionado.
    /// </summary>
    public void SalidaCajasPregunta(int _selection)
    {
        for (int i = 0; i < preguntasAnimators.Length; i++)
        {
            if (preguntasAnimators[i].gameObject.activeSelf && i != _selection)
            {
                preguntasAnimators[i].SetTrigger(trigger_S_Opciones);
            }
        }

        StartCoroutine(AnimBotonSeleccionado(_selection));
    }

    /// <summary>
    /// isAnimating is set only after the delay, so an AnimacionTerminada that arrives in the first
    /// half second is overwritten and the loop waits for a later event. Afterwards speed is reset
    /// and CleanData prepares for the next question.
    /// </summary>
    IEnumerator AnimBotonSeleccionado(int _selection)
    {
        yield return new WaitForSeconds(0.5f);

        isAnimating = true;

        preguntasAnimators[_selection].SetTrigger(trigger_S_Opciones);
        SwitchSelector(false);

        while (isAnimating)
        {
            yield return null;
        }

        NormalSpeedAnim();

        CleanData();
    }

    /// <summary>
    /// The extra end-of-frame wait comes after the animation event and before the selector is
    /// placed on the first active button.
    /// </summary>
    IEnumerator PrenderSelector()
    {
        while (isAnimating)
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();

        SwitchSelector(true);

        NormalSpeedAnim();
    }

    /// <summary>
    /// Needs at least two picked boxes. Box 0 gets the F3 and F2 triggers together and is marked
    /// F3; 0.1 s later box 1 gets F2. isAnimating is set again first, so events from box 0 before
    /// that point do not end the wait.
    /// </summary>
    IEnumerator InfoAnimInitial()
    {

        infoFases[0].SetFase(RespuetasFases.Fase.F3);

        infoBoxesAUsarAnimator[0].SetTrigger(trigger_RespuestaF3);
        infoBoxesAUsarAnimator[0].SetTrigger(trigger_RespuestaF2);

        yield return new WaitForSeconds(0.1f);

        infoFases[1].SetFase(RespuetasFases.Fase.F2);
        isAnimating = true;
        infoBoxesAUsarAnimator[1].SetTrigger(trigger_RespuestaF2);

        while (isAnimating)
        {
            yield return null;
        }

        NormalSpeedAnim();
    }

    /// <summary>
    /// Moves each box one step. Boxes in F3 or F1 get F4 and move to F4 or F2. A box moved from F1
    /// to F2 is caught by the second pass and goes on to F3. Example: phases [F3, F2, F0] become
    /// [F4, F3, F2].
    /// </summary>
    IEnumerator InfoAnim()
    {
        //Esconder info anterior

        for (int i = 0; i < infoBoxesAUsarAnimator.Count; i++)
        {
            if (infoFases[i].GetFase() == RespuetasFases.Fase.F3 ||
                infoFases[i].GetFase() == RespuetasFases.Fase.F1)
            {
                infoFases[i].NextFase();
                infoBoxesAUsarAnimator[i].SetTrigger(trigger_RespuestaF4);
            }
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < infoBoxesAUsarAnimator.Count; i++)
        {
            if (infoFases[i].GetFase() == RespuetasFases.Fase.F2)
            {
                infoFases[i].NextFase();
                infoBoxesAUsarAnimator[i].SetTrigger(trigger_RespuestaF3);
            }
        }

        yield return new WaitForSeconds(0.05f);

        // Only the first box still in F0 enters; the flag stops later F0 boxes from entering in
        // the same call.
        bool firstFase0 = false;

        for (int i = 0; i < infoBoxesAUsarAnimator.Count; i++)
        {
            if (infoFases[i].GetFase() == RespuetasFases.Fase.F0 && !firstFase0)
            {
                firstFase0 = true;
                infoFases[i].SetFase(RespuetasFases.Fase.F2);
                infoBoxesAUsarAnimator[i].SetTrigger(trigger_RespuestaF2);
            }
        }
        while (isAnimating)
        {
            yield return null;
        }
        NormalSpeedAnim();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Needs at least two picked boxes. The second-last gets F4; 0.1 s later the last gets F4 and
    /// F3. If no event clears isAnimating, the counter forces it false on the 36th frame, so the
    /// coroutine always reaches NormalSpeedAnim and CleanData.
    /// </summary>
    IEnumerator InfoSalida()
    {
        infoBoxesAUsarAnimator[infoBoxesAUsarAnimator.Count - 2].SetTrigger(trigger_RespuestaF4);

        yield return new WaitForSeconds(0.1f);

        infoBoxesAUsarAnimator[infoBoxesAUsarAnimator.Count - 1].SetTrigger(trigger_RespuestaF4);
        infoBoxesAUsarAnimator[infoBoxesAUsarAnimator.Count - 1].SetTrigger(trigger_RespuestaF3);
        //halt count
        float repeticiones = 0;
        while (isAnimating)
        {
            repeticiones += 1;
            if (repeticiones > 35)
            {
                repeticiones = 0;
                isAnimating = false;
            }
            yield return null;
        }

        NormalSpeedAnim();
        CleanData();
    }

}
