/*
 * Runs the title menu, showing the entries without Continue and moving a pair of selection gloves
 * between them on forward and back input. A select or punch input plays the glove animation, then
 * a hit sound at 0.5 seconds and the chosen action at 1 second. It listens to InputManager.OnInput
 * between enable and disable. While an Xbox 360 controller is plugged, it hides the options entry
 * and shifts the entries below it up. Menu_Guantes relays animation callbacks here to swap the hit
 * sprite, hide the button, fire particles and return to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuInicialController : MonoBehaviour
{
    public Animator guantesAnimator;
    public Animator guantesLeftAnimator;
    public Animator guantesRightAnimator;

    public GameObject menuConContinue;
    public GameObject menuSinContinue;

    public Transform guantesDeSeleccion;

    /// <summary>
    /// Index in menu_opciones of the entry the gloves are on.
    /// </summary>
    [SerializeField]
    private int positionActual;

    public GameObject particulasOnePuchRight;
    public GameObject particulasOnePuchLeft;
    public GameObject particulasTwoPunch;

    /// <summary>
    /// Set once a selection starts; OnInput then ignores all input until OnEnable clears it.
    /// </summary>
    private bool presionar;

    /// <summary>
    /// True while the punch animation runs; it blocks moving between entries.
    /// </summary>
    public bool runningPuchAnim;
    private bool saveStateActive;

    [SerializeField]
    private Image[] menu_opciones;

    [SerializeField]
    private GameObject title;

    [SerializeField]
    private KeybindManager keybindManager;

	[SerializeField]
	private bool previouslyDisabled;

    public Sprite[] golpeados = new Sprite[4];

    /// <summary>
    /// Starting anchors of each entry, captured in Start, used to shift entries when the options
    /// entry hides and to restore them later; five slots cover the larger menu.
    /// </summary>
    private Vector2[] anchorMins = new Vector2[5];
    private Vector2[] anchorMaxs = new Vector2[5];

    /// <summary>
    /// Index of the options entry, which ToggleOptionsButton hides and shows.
    /// </summary>
    private int optionsIndex;

    /// <summary>
    /// True until Start finishes, so Update does nothing meanwhile and OnEnable leaves subscribing
    /// to Start.
    /// </summary>
    private bool starting = true;

    /// <summary>
    /// Starts false, so a controller already plugged at the first Update hides the options entry.
    /// </summary>
    private bool previousControllerState;

    private IEnumerator Start()
    {
        starting = true;
        // Resumes at least one frame later, before touching InputManager.Instance.
        yield return new WaitForSeconds(0.0f);
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
        InputManager.Instance.OnInput += OnInput;

        runningPuchAnim = false;
        saveStateActive = false;

        if (saveStateActive)
        {
            menuConContinue.SetActive(true);
            menuSinContinue.SetActive(false);

            menu_opciones = new Image[5];

            for (int i = 0; i < menu_opciones.Length; i++) {

                menu_opciones[i] = menuConContinue.transform.GetChild(i).GetComponent<Image>();
            }

            guantesDeSeleccion.position = menu_opciones[0].transform.position;

            optionsIndex = 0;
        }
        else
        {
            menuConContinue.SetActive(false);
            menuSinContinue.SetActive(true);

            menu_opciones = new Image[4];

            for (int i = 0; i < menu_opciones.Length; i++)
            {
                // Entries are read from the first four children in order, so child order sets
                // option order; the options entry is the second child, index 1.
                menu_opciones[i] = menuSinContinue.transform.GetChild(i).GetComponent<Image>();
            }

            guantesDeSeleccion.position = menu_opciones[0].transform.position;

            optionsIndex = 1;
        }

        presionar = false;
        positionActual = 0;

        for (var i = 0; i < menu_opciones.Length; i++) {

            anchorMins[i] = menu_opciones[i].gameObject.GetComponent<RectTransform>().anchorMin;
            anchorMaxs[i] = menu_opciones[i].gameObject.GetComponent<RectTransform>().anchorMax;
        }

        starting = false;
    }

    private void Update()
	{
        if (starting)
        {
            return;
        }

        // Acts only on a change, so the layout is rebuilt once per plug or unplug, not every
        // frame.
        if (previousControllerState != InputManager.Instance.Xbox360ControllerIsPlugged)
		{
            ToggleOptionsButton(!InputManager.Instance.Xbox360ControllerIsPlugged);
		}

        previousControllerState = InputManager.Instance.Xbox360ControllerIsPlugged;
	}

    /// <summary>
    /// When onOrOff is true, the options entry is shown and the two entries after it get their own
    /// anchors back. When false, it is hidden and each of those two takes the anchors of the slot
    /// above, closing the gap. With optionsIndex 1, entry 2 moves to slot 1 and entry 3 to slot 2.
    /// </summary>
    private void ToggleOptionsButton(bool onOrOff) {

        if (onOrOff) {

            menu_opciones[optionsIndex].gameObject.SetActive(true);

                print(menu_opciones[optionsIndex].gameObject.name);

                menu_opciones[optionsIndex + 1].gameObject.GetComponent<RectTransform>().anchorMax = anchorMaxs[optionsIndex + 1];
                menu_opciones[optionsIndex + 1].gameObject.GetComponent<RectTransform>().anchorMin = anchorMins[optionsIndex + 1];

                menu_opciones[optionsIndex + 2].gameObject.GetComponent<RectTransform>().anchorMax = anchorMaxs[optionsIndex + 2];
                menu_opciones[optionsIndex + 2].gameObject.GetComponent<RectTransform>().anchorMin = anchorMins[optionsIndex + 2];

            // Entries after optionsIndex changed place, so the gloves are snapped onto the current
            // entry's new position; entry 0 never moves.
            if (positionActual > 0)
            {
                TweenMoverGuantes();
            }
        } else {

            menu_opciones[optionsIndex].gameObject.SetActive(false);
            menu_opciones[optionsIndex + 1].gameObject.GetComponent<RectTransform>().anchorMax = anchorMaxs[optionsIndex];
            menu_opciones[optionsIndex + 1].gameObject.GetComponent<RectTransform>().anchorMin = anchorMins[optionsIndex];

            menu_opciones[optionsIndex + 2].gameObject.GetComponent<RectTransform>().anchorMax = anchorMaxs[optionsIndex + 1];
            menu_opciones[optionsIndex + 2].gameObject.GetComponent<RectTransform>().anchorMin = anchorMins[optionsIndex + 1];

            if (positionActual > 0) {

                TweenMoverGuantes();
            }

            // If the gloves were on the hidden entry, they move to the next one, which now sits in
            // its slot.
            if (positionActual == optionsIndex) {

                positionActual = optionsIndex + 1;
                TweenMoverGuantes();
            }
        }
    }

    private void OnEnable()
	{
        // The first time, Start subscribes once InputManager.Instance exists.
        if (!starting)
            InputManager.Instance.OnInput += OnInput;
        runningPuchAnim = false;
        presionar = false;

        particulasTwoPunch.SetActive(false);
    }

	private void OnDisable()
    {
        // Pairs with the subscription in Start or OnEnable, so a disabled menu receives no input.
        InputManager.Instance.OnInput -= OnInput;

		previouslyDisabled = true;
	}

    /// <summary>
    /// Called via Menu_Guantes.AnimacionCambioSprite; without save state the sprite index is one
    /// above the position, so position 2 uses golpeados[3].
    /// </summary>
    public void CambiarSprite() {
        int spriteArrayValue = positionActual;

        if (!saveStateActive) {
            spriteArrayValue = positionActual + 1;
        }

        menu_opciones[positionActual].sprite = golpeados[spriteArrayValue];
    }


    /// <summary>
    /// Select and both punch inputs do the same thing: start the Enter animation, stop the side
    /// glove animators, and schedule the hit sound at 0.5 seconds and CargarOpcion at 1 second.
    /// Setting presionar blocks any repeat.
    /// </summary>
    public void OnInput(GlobalValues.PlayerInputs _playerInput) {
        if (!presionar)
        {
            switch (_playerInput)
            {
                case GlobalValues.PlayerInputs.BotonMenu:

                    guantesAnimator.SetTrigger("Enter");
                    guantesLeftAnimator.enabled = false;
                    guantesRightAnimator.enabled = false;
                    runningPuchAnim = true;
                    Invoke("SonidoSeleccion", 0.5f);
                    Invoke("CargarOpcion", 1f);                    

                    presionar = true;

                    break;

                case GlobalValues.PlayerInputs.BotonMovimientoAdelante:
                    print("Mover arriba");
                    if (!runningPuchAnim) {
                        MoverGuantes(0);
                    }
                    
                    break;

                case GlobalValues.PlayerInputs.BotonMovimientoAtras:
                    print("mover abajo");
                    if (!runningPuchAnim)
                    {
                        MoverGuantes(1);
                    }
                   
                    break;

                case GlobalValues.PlayerInputs.BotonGolpeDerecho:

                    presionar = true;

                    guantesAnimator.SetTrigger("Enter");
                    guantesLeftAnimator.enabled = false;
                    guantesRightAnimator.enabled = false;
                    runningPuchAnim = true;
                    Invoke("SonidoSeleccion", 0.5f);
                    Invoke("CargarOpcion", 1f);                    

                    break;

                case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:

                    guantesAnimator.SetTrigger("Enter");
                    presionar = true;
                    guantesLeftAnimator.enabled = false;
                    guantesRightAnimator.enabled = false;
                    runningPuchAnim = true;
                    Invoke("SonidoSeleccion", 0.5f);
                    Invoke("CargarOpcion", 1f);                    

                    break;
            }
        }
    }

    private void SonidoSeleccion() {
        MusicManager.Instance.PlayHitCara();
    }

    public void ApagarBoton() {
        menu_opciones[positionActual].gameObject.SetActive(false);
    }

    public void PrenderParticulas(int _lado, Vector3 _pos) {

        //0 es derecha y 1 es izquierda

        if(_lado == 0) {
            // The particle is placed before it is activated; values of _lado other than 0 or 1 do
            // nothing.
            particulasOnePuchRight.transform.position = _pos;
            particulasOnePuchRight.SetActive(true);
        } else if (_lado == 1) {
            particulasOnePuchLeft.transform.position = _pos;
            particulasOnePuchLeft.SetActive(true);
        }
    }

    public void PrenderParticulaGrande(Vector3 _pos) {

        particulasTwoPunch.transform.position = _pos;
        particulasTwoPunch.SetActive(true);
    }



    #region Metodos Menu
    /// <summary>
    /// Moves one step, skips at most one inactive entry, then clamps to the list. With four entries
    /// and entry 1 hidden, up from 2 gives 1, which is inactive, so the result is 0; down from 0
    /// gives 1, inactive, so the result is 2. Going up never skips entry 0, and going down never
    /// skips the last entry.
    /// </summary>
    private void MoverGuantes(int _dir) {

        if (_dir == 0) { 
            positionActual--;

            if (positionActual > 0 && !menu_opciones[positionActual].gameObject.activeSelf) {

                positionActual--;
            }

            if (positionActual < 0) {

                positionActual = 0;
            }

            TweenMoverGuantes();
        } else {
            positionActual++;

            if (positionActual < menu_opciones.Length - 1 && !menu_opciones[positionActual].gameObject.activeSelf)
            {

                positionActual++;
            }

            if (positionActual>= menu_opciones.Length) {

                positionActual = menu_opciones.Length - 1;
            }

            TweenMoverGuantes();
        }


    }

	private void TweenMoverGuantes()
	{
		guantesDeSeleccion.position = menu_opciones[positionActual].transform.position;
	}

    /// <summary>
    /// Runs 1 second after the selecting input and acts on positionActual at that moment. Without
    /// save state, 0 loads the locker tutorial through a comic loading screen, 1 opens key
    /// bindings, 2 loads the credits and 3 quits the application.
    /// </summary>
    private void CargarOpcion() {

        if (saveStateActive)
        {
            switch (positionActual)
            {
                case 0: //Continue
                    break;
                case 1: // New Game

                    LoadingManager.Instance.Load(GlobalValues.ScenesNames.LockerTutorial, LoadingManager.LoadingType.Comic);
                    break;
                case 2:
					OpenKeybindMenu();
                    break;
                case 3: //Credits
                    break;
                case 4: //Quit
                    break;
            }
        }
        else
        {

            switch (positionActual)
            {

                case 0: //Empezar
                    LoadingManager.Instance.Load(GlobalValues.ScenesNames.LockerTutorial, LoadingManager.LoadingType.Comic);

                    break;
                case 1: //Options

                    OpenKeybindMenu();
                    break;
                case 2: //Creditos
                    LoadingManager.Instance.Load(GlobalValues.ScenesNames.Creditos, LoadingManager.LoadingType.Comic);

                    break;
                case 3: //Exit
                    Application.Quit();

                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Called via Menu_Guantes.VolverAIdle; turns the main glove animator back on and clears
    /// runningPuchAnim.
    /// </summary>
    public void DetenerAnimaciones() {
        guantesAnimator.enabled = true;
        runningPuchAnim = false;
    }

    private IEnumerator DelaySubscription()
    {
        yield return new WaitForSeconds(0.1f);
    }

	/// <summary>
	/// Hides the menu and gloves and shows the KeybindManager with the current save state. It then
	/// disables this object, whose OnDisable unsubscribes from input.
	/// </summary>
	private void OpenKeybindMenu()
	{
		title.SetActive(false);
		guantesDeSeleccion.gameObject.SetActive(false);
		menuConContinue.SetActive(false);
		menuSinContinue.SetActive(false);
		keybindManager.gameObject.SetActive(true);
		keybindManager.GetComponent<KeybindManager>().saveStateActive = saveStateActive;
		gameObject.SetActive(false);
	}
}
