/*
 * Runs the pause menu as a singleton reached through Instance. PrenderPausa subscribes PlayerInput
 * to InputManager's events, saves the current game state, switches to OtraCosa and shows the
 * canvas. Forward and back move a glove cursor between two options, and any punch or menu event
 * selects. A selection blocks further input, plays a glove animation and waits in a coroutine
 * until canContinue is true again. It then either restores the saved state and animators or loads
 * the menu scene.
 */
using UnityEngine;
using System.Collections;

public class PausaManager : MonoBehaviour {
	public Canvas canvasPausa;
	public GameObject[] opciones;
	public GameObject guantes;
	public bool isPausa;
	public Animator guantesAnimator;
	/// <summary>
	/// Gates input and the selection coroutines. Seleccion clears it, and within this class only
	/// OnEnable sets it back to true.
	/// </summary>
	public bool canContinue;

	private Animator patoboxAnimator;
	/// <summary>
	/// Holds the game state in force before pausing, which ApagarPausa restores.
	/// </summary>
	GlobalValues.Gamestate gameStateTemp;

	void Awake(){
		Instance = this;
	}
	void Start () {
		guantesAnimator.GetComponent<Animator>();
	}

	/// <summary>
	/// Stops the scene's animators and keeps the given animator so that ApagarPausa can reset its
	/// speed to 1.
	/// </summary>
	public void PrenderPausa(Animator _patoboxAnimator){
		patoboxAnimator = _patoboxAnimator;
		SearchAllAnimators.Instance.StopsAnimators();
		isPausa = true;
		posicionActual = 0;
		guantes.transform.localPosition = opciones[posicionActual].transform.localPosition;
		// The handler is added here and removed in ApagarPausa or OnDisable, so menu input reaches
		// PlayerInput only while the game is paused.
		InputManager.Instance.OnInput += PlayerInput;
		gameStateTemp = InputManager.Instance.GetGameState();
		InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
		canvasPausa.enabled = true;
	}

	public void PrenderPausa(){
		isPausa = true;
		posicionActual = 0;
		guantes.transform.localPosition = opciones[posicionActual].transform.localPosition;
		InputManager.Instance.OnInput += PlayerInput;
		gameStateTemp = InputManager.Instance.GetGameState();
		InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
		canvasPausa.enabled = true;
	}
	
	void OnEnable(){
		canContinue = true;
	}
	void OnDisable(){
		InputManager.Instance.OnInput -= PlayerInput;
	}

	#region PAUSA
	#region Player input
	public void PlayerInput(GlobalValues.PlayerInputs _input)
	{
		// Input is ignored while a selection animation is waiting, so one press cannot select
		// twice.
		if(!canContinue)
			return;
		switch(_input){
			case GlobalValues.PlayerInputs.BotonGolpeDerecho:
				Seleccion();
				break;
			case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
				Seleccion();
			break;
			case GlobalValues.PlayerInputs.BotonMenu:
				Seleccion();
				break;
			case GlobalValues.PlayerInputs.BotonMovimientoAdelante:
				MoverGuantes(-1);
				break;
			case GlobalValues.PlayerInputs.BotonMovimientoAtras:
				MoverGuantes(1);
				break;
		}
	}
	#endregion
	int posicionActual;
	const string param_back = "Back";
	const string param_quit = "Quit";

	/// <summary>
	/// Moves the cursor one slot and clamps it to 0..1, so only the first two options can be
	/// reached. For example, from 0 a move of -1 stays at 0, and a move of +1 goes to 1.
	/// </summary>
	void MoverGuantes(int _direction){
		if(_direction == 1){
			posicionActual++;
			if(posicionActual>1)
				posicionActual = 1;

		}else if(_direction == -1){
			posicionActual--;
			if(posicionActual<0)
				posicionActual = 0;

		}
		

		guantes.transform.localPosition = opciones[posicionActual].transform.localPosition;

	}
	/// <summary>
	/// Option 0 resumes play and option 1 goes to the menu.
	/// </summary>
	void Seleccion(){
		canContinue = false;
		if(posicionActual == 0){
			StartCoroutine(WaitAnimToApagarPausa());
		}else if(posicionActual == 1){
			StartCoroutine(WaitAnimToLoad());
		}
	}

	void ApagarPausa(){
		print("Apagar canvas pausa");

		// Unsubscribes before restoring the state, so the pause no longer handles input once play
		// resumes.
		InputManager.Instance.OnInput -= PlayerInput;
		InputManager.Instance.ModificarGameState(gameStateTemp);
		
		if(patoboxAnimator != null){
			patoboxAnimator.speed = 1;
			patoboxAnimator = null;
		}
		// The animators are played even when the overload without an animator opened the pause.
		SearchAllAnimators.Instance.PlayAnimators();
		isPausa = false;
		canvasPausa.enabled = false;
	}

	void IrAlMenu(){
		//Quitarpelea
		print("Ir a menu");
		LoadingManager.Instance.Load(GlobalValues.ScenesNames.Menu, LoadingManager.LoadingType.Fade);
	}

	IEnumerator WaitAnimToLoad(){
		guantesAnimator.SetTrigger(param_quit);
		// Yields to the end of the frame before polling canContinue, which Seleccion has just set
		// to false.
		yield return new WaitForEndOfFrame();
		while (!canContinue) {
			yield return null;
		}
		IrAlMenu();
	}
	IEnumerator WaitAnimToApagarPausa(){
		guantesAnimator.SetTrigger(param_back);
		yield return new WaitForEndOfFrame();
		while (!canContinue) {
			yield return null;
		}
		ApagarPausa();
	}
	#endregion

	 public static PausaManager Instance {get;set;}
}
