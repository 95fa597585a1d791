using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one conversation from dialogData: block 0 always opens it, later blocks are reached by key
/// through nextBloque, and a block with key 99 closes it.
/// </summary>
public class CharacterDialog : MonoBehaviour
{


    //parte en la que se tiene que poner el ScriptableObject
    public CharacterDialogData dialogData;

    //Script de dialogo extra al controlador de dialogo, contiene todo lo que usa el dialogo
    DialogSystemController dsController;
    public IInteractive npc;
    //Informacion del bloque de dialogo que se va a usar
    BloqueInfo bloqueToLoad;
    //Bloque de dialogo en utilizacion
    BloqueInfo bloqueinUse;
    int respuestasCompletadas;

    //se pone activo si el bloque utilizado es de tipo respuesta
    [SerializeField]
    bool respuestasActive;
    //no se puede recibir input por default
    public bool canInput;

    
    void Awake()
    {
        dsController = GetComponent<DialogSystemController>();
    }

    void OnEnable()
    {
        respuestasActive = false;
        respuestasCompletadas = 0;
        InputManager.Instance.OnInput += PlayerInput;
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
        // Localization must be loaded before Init, which reads localized text right away.
        LocalizationManager.Instance.LoadLocalizationData(dialogData.jsonFileName + ".json");
        // Input stays closed until DialogStart runs and the entry animation ends.
        canInput = false;
        Init();
    }

    void OnDisable()
    {
        bloqueinUse = null;
        bloqueToLoad = null;
        // Stopping coroutines keeps a pending SetBloque from running on a closed dialog.
        StopAllCoroutines();
        canInput = false;
        respuestasActive = false;
        respuestasCompletadas = 0;
        InputManager.Instance.OnInput -= PlayerInput;
    }

    /// <summary>
    /// Opens input only after dsController stops animating, with an end-of-frame wait on each side.
    /// </summary>
    IEnumerator CanInput()
    {
        //esperar hacia el final del frame
        yield return new WaitForEndOfFrame();
        //es necesario que termine la animacion antes deque le den libertad de mostrar jugabilidad
        while (dsController.isAnimating)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        canInput = true;
    }

    public void DialogStart()
    {
        // PreguntaEspecial blocks match no branch here, in OnSelection or in SetBloque.
        if (bloqueinUse.miTipo == BloqueInfo.Tipo.Pregunta)
        {
            dsController.EntradaInfo();

            dsController.EntradaPreguntasAnimation();

            StartCoroutine(CanInput());
        }
        else if (bloqueinUse.miTipo == BloqueInfo.Tipo.Respuesta)
        {
            dsController.EntradaInfoInitial();
            StartCoroutine(CanInput());
        }
    }

    //Inicio de los dialogos
    void Init()
    {
        
        //hacemos un clean data por si acaso
        dsController.CleanData();
        //acabamos de entrar al dialogo, hacemos DUMMY el que siempre es el primero
        bloqueinUse = dialogData.bloques[0];

        //datos que cambian con el bloque que esta en uso
        dsController.SetNPCNoTween(dialogData.GetStill(bloqueinUse.stillToUse));

        //datos iguales siempre
        dsController.SetBackground(dialogData.backgroundSprite);


        //Preguntas
        if (bloqueinUse.miTipo == BloqueInfo.Tipo.Pregunta)
        {

            dsController.SetNpcQuestion(LocalizationManager.Instance.GetLocalizedValue( bloqueinUse.npcQuestionKey));
            
            dsController.SetPatoboxSelection(LocalizationManager.Instance.GetLocalizedValue( bloqueinUse.textKeys));
        }

        //respuestas
        else if (bloqueinUse.miTipo == BloqueInfo.Tipo.Respuesta)
        {
            respuestasActive = true;
            // The counter starts at 2: with 4 text keys, two presses show more text through
            // EntradaInfo and the third moves on; with 2 or fewer, the first press moves on.
            respuestasCompletadas = 2;

            dsController.SetInfoBoxes(LocalizationManager.Instance.GetLocalizedValue(bloqueinUse.textKeys),bloqueinUse.globosSprites);
        }
        //y el canvas llega en el maximo del patobox
        dsController.PrenderCanvas();
    }

    void PlayerInput(GlobalValues.PlayerInputs _input)
    {
        if (canInput)
        {
            // While dsController animates, any input only speeds the animation and never selects
            // or moves the selector.
            if (!dsController.isAnimating)
            {
                switch (_input)
                {
                    case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                        Selection();
                        break;
                    case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                        Selection();
                        break;

                    case GlobalValues.PlayerInputs.BotonMovimientoAdelante:
                        //mover el selector arriba
                        dsController.MoverSelector(-1);
                        break;

                    case GlobalValues.PlayerInputs.BotonMovimientoAtras:
                        //mover el selector abajo
                        dsController.MoverSelector(1);
                        break;
                }
            }
            else
            {
                //hay que dejar que el jugador acelere la animacion de los dialogos pero luego se tiene que evitar que interrumpa el dialogo
                SpeedUpAnim();
            }
        }
    }
    void SpeedUpAnim()
    {
        dsController.SpeedUpAnim();
    }

    void Selection()
    {
        //aqui tenemos dos opciones, la primera si tenemos mas de un texto que tenemos que mostrar mientas que respuestas = true (if)
        if (respuestasActive && respuestasCompletadas < bloqueinUse.textKeys.Length)
        {
            respuestasCompletadas++;
            dsController.EntradaInfo();

        }
        //aqui siginifica que llego el primer input de seleccion y estamos en preguntas (else)
        else
        {
            OnSelection();
        }
    }

    void OnSelection()
    {
        //Preguntas
        if (bloqueinUse.miTipo == BloqueInfo.Tipo.Pregunta)
        {
            ReleaseBloque();          
        }
        //respuestas
        else if (bloqueinUse.miTipo == BloqueInfo.Tipo.Respuesta)
        {
            ReleaseBloqueRespuesta();
            
        }
    }

    void ReleaseBloqueRespuesta()
    {
        // Answer blocks always continue to their first nextBloque entry.
        bloqueToLoad = dialogData.GetBloqueByKey(bloqueinUse.nextBloque[0]);
        dsController.FinInfo();
        StartCoroutine(SetBloque(bloqueToLoad));
    }

    void ReleaseBloque()
    {
        // Maps the pressed button to nextBloque: one option only continues on button 1, two
        // options on buttons 0 and 2, three on 0, 1 and 2; any other count or button leaves
        // keytoLoad at -1.
        int number = dsController.GetButton();
        int keytoLoad = -1;
        switch (bloqueinUse.GetCantidadPreguntas())
        {
            case 1:
                //solo hay un boton asi que el valor es que cosa, no importa???
                if (number == 1) keytoLoad = bloqueinUse.nextBloque[0];
                break;
            case 2:
                if (number == 0) keytoLoad = bloqueinUse.nextBloque[0];
                else if (number == 2) keytoLoad = bloqueinUse.nextBloque[1];
                break;
            case 3:
                if (number == 0) keytoLoad = bloqueinUse.nextBloque[0];
                else if (number == 1) keytoLoad = bloqueinUse.nextBloque[1];
                else if (number == 2) keytoLoad = bloqueinUse.nextBloque[2];
                break;
        }
        // The lookup runs before the check, so a -1 key also logs from GetBloqueByKey and then
        // nothing else happens.
        bloqueToLoad = dialogData.GetBloqueByKey(keytoLoad);
        if (keytoLoad < 0) Debug.LogError("Esto no deberia pasar, no se encontro bloque a donde ir");
        else
        {
            dsController.SalirNPCPregunta();
            dsController.SalidaCajasPregunta(number);
            StartCoroutine(SetBloque(bloqueToLoad));
        }
            
    }
    
    /// <summary>
    /// Waits for the exit animations so the next block's content is set only after the old one has
    /// left.
    /// </summary>
    IEnumerator SetBloque(BloqueInfo _bloque)
    {
        //esperar a que termine la animacion y luego al final del frame
        while (dsController.isAnimating) 
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        //error feo pero funciona :D
        if(_bloque.keyBloque == 99)
        {
            // Key 99 ends the conversation: input closes, npc is told, and no further block is
            // shown; npc must be assigned.
            canInput = false;
            npc.InteractionEnd();
            dsController.CleanData();
            yield break;
        }
        //preguntas
        if (_bloque.miTipo == BloqueInfo.Tipo.Pregunta)
        {
            respuestasActive = false;
            dsController.SetNpcQuestion(LocalizationManager.Instance.GetLocalizedValue(_bloque.npcQuestionKey));
            
            dsController.SetPatoboxSelection(LocalizationManager.Instance.GetLocalizedValue(_bloque.textKeys));
            dsController.PrenderBotonesSelection(_bloque.GetCantidadPreguntas());

            dsController.EntradaNPCPregunta();
            dsController.EntradaPreguntasAnimation();
        }

        //respuestas
        else if (_bloque.miTipo == BloqueInfo.Tipo.Respuesta)
        {
            respuestasActive = true;
            // Same counter start as in Init.
            respuestasCompletadas = 2;

            dsController.SetInfoBoxes(LocalizationManager.Instance.GetLocalizedValue(_bloque.textKeys), _bloque.globosSprites);

            dsController.EntradaInfoInitial();
        }

        // Later blocks swap the still with a tween, unlike the opening block.
        dsController.SetNPC(dialogData.GetStill(_bloque.stillToUse));

        // bloqueinUse changes only here, after the new content is set, so Selection keeps reading
        // the previous block until then.
        bloqueinUse = _bloque;
    }

}
