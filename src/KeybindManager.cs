/*
 * Runs a key-remapping menu whose eight options come from the children of menuKeybind. Entries 0
 * to 5 each rebind one action on InputManager.Instance.pc, 6 restores the factory bindings and 7
 * returns to the main menu. Menu input arrives through the InputManager.OnInput event, which moves
 * the selection gloves or opens a capture prompt. While selectingKey is true, Update reads the raw
 * keyboard instead and turns the pressed key into a KeyCode name for BindKey. Update also watches
 * the controller plug state, and leaving the menu goes through VolverAMenuInicial, which
 * reactivates the main menu objects and disables this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XboxCtrlrInput;


using UnityEngine.UI;



[RequireComponent(typeof(AudioSource))]
public class KeybindManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken.
	/// </summary>
	public static KeybindManager Instance{ get; private set; }
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// guantesAnimator is re-enabled by DetenerAnimaciones; guantesRightAnimator is switched off
	/// whenever a key capture opens.
	/// </summary>
	public Animator guantesAnimator, guantesRightAnimator;
	/// <summary>
	/// Placed on the selected option's position by TweenMoverGuantes, and hidden while the
	/// controller-change message is shown.
	/// </summary>
	public Transform guantesDeSeleccion;

	/// <summary>
	/// While true, the four movement inputs in OnInput do not move the selection;
	/// DetenerAnimaciones and OnEnable clear it.
	/// </summary>
	public bool runningPunchAnim;

	/// <summary>
	/// Index into menu_opciones, 0 to 7; values 0 to 5 also choose which pc key field a capture
	/// rebinds.
	/// </summary>
	[SerializeField] private int positionActual = 0;

	/// <summary>
	/// Chooses which main menu variant VolverAMenuInicial shows, the one with Continue when true;
	/// Start resets it to false.
	/// </summary>
	public bool saveStateActive;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the handler attached only while
		// the menu is active.
		InputManager.Instance.OnInput += this.OnInput;
		positionActual = 0;
		selectingKey = false;

		runningPunchAnim = false;

		// On the first enable OnEnable runs before Start has built menu_opciones, so both calls
		// that index it are skipped until then.
		if (menu_opciones != null)
			TweenMoverGuantes();

		InputManager.Instance.pc.SetKeyTexts();

		if (menu_opciones != null)
			ToggleFactorySettingsButton();

		// Resetting to false means a controller already plugged in when the menu opens counts as a
		// change on the first Update, which sends the player back to the main menu after four
		// seconds.
		previousControllerState = false;
		goingBack = false;

		guantesDeSeleccion.gameObject.SetActive(true);
	}

	IEnumerator Start()
	{
		// Delay para que se suscriban bien.
		yield return new WaitForSeconds(.2f);
		// Start runs once per component, so later re-enables reuse the array built below.
		InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
		runningPunchAnim = false;
		saveStateActive = false;
		// Needs menuKeybind to have at least eight children, each with an Image; the order of the
		// children defines the option indices.
		menu_opciones = new Image[8];
		for (int i = 0; i < menu_opciones.Length; i++)
		{
			menu_opciones[i] = menuKeybind.transform.GetChild(i).GetComponent<Image>();
		}

		guantesDeSeleccion.position = menu_opciones[0].transform.position;
		positionActual = 0;

		// Stores an unstarted enumerator, which StopKeySelect later passes to StopCoroutine.
		keySelect = StopKeySelect ();

		// Hides option 6 when the bindings already match factory settings.
		ToggleFactorySettingsButton();
	}

	void OnDisable()
	{
		InputManager.Instance.OnInput -= this.OnInput;
	}

	/// <summary>
	/// Handles menu input only while no key capture is running; all input is dropped while
	/// returning to the main menu or before Start has filled menu_opciones.
	/// </summary>
	public void OnInput(GlobalValues.PlayerInputs _playerInput)
	{
		if (goingBack || menu_opciones == null)
			return;

		if (!selectingKey)
		{
			switch (_playerInput)
			{
				// Forward maps to direction 0 (up) and back to 1 (down); the right and left inputs
				// below map to 3 and 2.
				case GlobalValues.PlayerInputs.BotonMovimientoAdelante:
					print ("Mover arriba");
					if (!runningPunchAnim)
						MoverGuantes (0);
					break;
				case GlobalValues.PlayerInputs.BotonMovimientoAtras:
					if (!runningPunchAnim)
						MoverGuantes (1);
					break;
				// Options 0 to 5 open a capture prompt for that action and make its button blink,
				// 6 restores factory bindings, and 7 leaves the menu.
				case GlobalValues.PlayerInputs.BotonMenu:
				{
					switch (positionActual)
					{
					default:
						StartCoroutine (StartKeySelect ());
						if (menu_opciones != null)
							menu_opciones [positionActual].gameObject.GetComponent<Animator> ().SetBool ("blinking", true);
						guantesRightAnimator.enabled = false;
						break;
					case 6:
						myAudio.clip = sfx [0];
						if (myAudio.isPlaying)
							myAudio.Stop ();
						myAudio.Play ();
						InputManager.Instance.pc.RestoreFactoryKeybind ();
						ToggleFactorySettingsButton ();
						// Once factory settings are on, the toggle above hides option 6, so the
						// selection moves to option 5, the last action row.
						positionActual = 5;
						TweenMoverGuantes ();
						break;
					case 7:
						VolverAMenuInicial ();
						break;
					}
					break;
				}
				// In this branch this input takes the player back to the main menu.
				case GlobalValues.PlayerInputs.BotonGolpeDerecho:
					if (selectingKey)
						StartCoroutine(StopKeySelect ());
					else
						VolverAMenuInicial ();
					break;
				// Acts like the menu button, but also schedules the hit sound after 0.5 s and
				// CargarOpcion after 1 s through Invoke, which looks methods up by name.
				case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
					switch (positionActual)
					{
					default:
						StartCoroutine (StartKeySelect ());
						menu_opciones [positionActual].gameObject.GetComponent<Animator> ().SetBool ("blinking", true);
						guantesRightAnimator.enabled = false;
						Invoke ("SonidoSeleccion", 0.5f);
						Invoke ("CargarOpcion", 1f);
						break;
					case 6:
						myAudio.clip = sfx[0];
						if (myAudio.isPlaying)
							myAudio.Stop ();
						myAudio.Play ();
						InputManager.Instance.pc.RestoreFactoryKeybind ();
						ToggleFactorySettingsButton ();
						positionActual = 5;
						TweenMoverGuantes ();
						break;
					case 7:
						VolverAMenuInicial ();
						break;
					}
					break;
				case GlobalValues.PlayerInputs.BotonMovimientoDerecha:
					if (!runningPunchAnim)
						MoverGuantes (3);
					break;
				case GlobalValues.PlayerInputs.BotonMovimientoIzquierda:
					if (!runningPunchAnim)
						MoverGuantes (2);
					break;
			}
		}
	}

	/// <summary>
	/// Key capture runs here because it needs the raw key, and the OnInput event only carries a
	/// PlayerInputs value.
	/// </summary>
	void Update()
	{
		if (goingBack)
			return;

		// A change in controller plug state, in either direction, schedules the return;
		// Call_MenuInicial sets goingBack, so this fires only once.
		if (previousControllerState != InputManager.Instance.Xbox360ControllerIsPlugged)
			StartCoroutine (Call_MenuInicial());
		
		if (selectingKey)
		{
			// Si estamos seleccionando key y apretamos escape, cancelar seleccion.
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				menu_opciones [positionActual].gameObject.GetComponent<Animator> ().SetBool ("blinking", false);
				StartCoroutine (StopKeySelect ());
				myAudio.clip = sfx[1];
				if (myAudio.isPlaying)
					myAudio.Stop ();
				myAudio.Play ();
				return;
			}

			// anyKeyDown also fires for mouse and joystick buttons; those are ignored, so only
			// keyboard keys get bound and the prompt stays open.
			if (Input.anyKeyDown)
			{
				if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1) || Input.GetMouseButtonDown (2)
					|| XCI.GetButtonDown (XboxButton.A)
					|| XCI.GetButtonDown (XboxButton.B)
					|| XCI.GetButtonDown (XboxButton.X)
					|| XCI.GetButtonDown (XboxButton.Y)
					|| XCI.GetButtonDown (XboxButton.LeftBumper)
					|| XCI.GetButtonDown (XboxButton.RightBumper)
					|| XCI.GetButtonDown (XboxButton.Back)
					|| XCI.GetButtonDown (XboxButton.Start)
					|| XCI.GetButtonDown (XboxButton.LeftStick)
					|| XCI.GetButtonDown (XboxButton.RightStick)
					|| XCI.GetButtonDown (XboxButton.DPadUp)
					|| XCI.GetButtonDown (XboxButton.DPadDown)
					|| XCI.GetButtonDown (XboxButton.DPadLeft)
					|| XCI.GetButtonDown (XboxButton.DPadRight)
				)
					return;
				// The first child of the option's Image holds the label that shows the bound key.
				Text botonApretadoText = menu_opciones[positionActual].transform.GetChild(0).GetComponent<Text>();

				string playerKey = string.Empty;
				string playerKeyRef = string.Empty;
				if (playerKey.Length > 0)
					playerKey = playerKey.Substring (0, 1);

				// inputString holds the characters typed this frame. Upper-casing makes letters
				// match KeyCode names, so typing q gives Q, and a digit gets the Alpha prefix, so
				// 7 becomes Alpha7.
				playerKeyRef = Input.inputString.ToUpper ();
				if (playerKeyRef.Length > 1)
					playerKeyRef = playerKeyRef.Substring (0, 1);
				if (playerKeyRef.Length == 1 && char.IsDigit (playerKeyRef [0]))
					playerKeyRef = "Alpha" + playerKeyRef;
				
				// Keys that type nothing, or type a character whose KeyCode name differs, are
				// named here. These branches overwrite the name taken from inputString: Keypad5,
				// which types 5, binds Keypad5 and not Alpha5, and Space, which types a blank,
				// binds Space.
				if (Input.GetKeyDown (KeyCode.Space))
				{
					playerKey = KeycodeToNormalString (KeyCode.Space);
					playerKeyRef = "Space";
				} else if (Input.GetKeyDown (KeyCode.Return))
				{
					playerKey = KeycodeToNormalString (KeyCode.Return);
					playerKeyRef = "Return";
				} else if (Input.GetKeyDown (KeyCode.KeypadEnter))
				{
					playerKey = KeycodeToNormalString (KeyCode.KeypadEnter);
					playerKeyRef = "KeypadEnter";
				} else if (Input.GetKeyDown (KeyCode.LeftControl))
				{
					playerKey = KeycodeToNormalString (KeyCode.LeftControl);
					playerKeyRef = "LeftControl";
				} else if (Input.GetKeyDown (KeyCode.RightControl))
				{
					playerKey = KeycodeToNormalString (KeyCode.RightControl);
					playerKeyRef = "RightControl";
				} else if (Input.GetKeyDown (KeyCode.LeftShift))
				{
					playerKey = KeycodeToNormalString (KeyCode.LeftShift);
					playerKeyRef = "LeftShift";
				} else if (Input.GetKeyDown (KeyCode.RightShift))
				{
					playerKey = KeycodeToNormalString (KeyCode.RightShift);
					playerKeyRef = "RightShift";
				} else if (Input.GetKeyDown (KeyCode.CapsLock))
				{
					playerKey = KeycodeToNormalString (KeyCode.CapsLock);
					playerKeyRef = "CapsLock";
				} else if (Input.GetKeyDown (KeyCode.Numlock))
				{
					playerKey = KeycodeToNormalString (KeyCode.Numlock);
					playerKeyRef = "Numlock";
				} else if (Input.GetKeyDown (KeyCode.Backspace))
				{
					playerKey = KeycodeToNormalString (KeyCode.Backspace);
					playerKeyRef = "Backspace";
				} else if (Input.GetKeyDown (KeyCode.Tab))
				{
					playerKey = KeycodeToNormalString (KeyCode.Tab);
					playerKeyRef = "Tab";
				} else if (Input.GetKeyDown (KeyCode.Keypad0))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad0);
					playerKeyRef = "Keypad0";
				} else if (Input.GetKeyDown (KeyCode.Keypad1))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad1);
					playerKeyRef = "Keypad1";
				} else if (Input.GetKeyDown (KeyCode.Keypad2))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad2);
					playerKeyRef = "Keypad2";
				} else if (Input.GetKeyDown (KeyCode.Keypad3))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad3);
					playerKeyRef = "Keypad3";
				} else if (Input.GetKeyDown (KeyCode.Keypad4))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad4);
					playerKeyRef = "Keypad4";
				} else if (Input.GetKeyDown (KeyCode.Keypad5))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad5);
					playerKeyRef = "Keypad5";
				} else if (Input.GetKeyDown (KeyCode.Keypad6))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad6);
					playerKeyRef = "Keypad6";
				} else if (Input.GetKeyDown (KeyCode.Keypad7))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad7);
					playerKeyRef = "Keypad7";
				} else if (Input.GetKeyDown (KeyCode.Keypad8))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad8);
					playerKeyRef = "Keypad8";
				} else if (Input.GetKeyDown (KeyCode.Keypad9))
				{
					playerKey = KeycodeToNormalString (KeyCode.Keypad9);
					playerKeyRef = "Keypad9";
				} else if (Input.GetKeyDown (KeyCode.Home))
				{
					playerKey = KeycodeToNormalString (KeyCode.Home);
					playerKeyRef = "Home";
				} else if (Input.GetKeyDown (KeyCode.End))
				{
					playerKey = KeycodeToNormalString (KeyCode.End);
					playerKeyRef = "End";
				} else if (Input.GetKeyDown (KeyCode.PageUp))
				{
					playerKey = KeycodeToNormalString (KeyCode.PageUp);
					playerKeyRef = "PageUp";
				} else if (Input.GetKeyDown (KeyCode.PageDown))
				{
					playerKey = KeycodeToNormalString (KeyCode.PageDown);
					playerKeyRef = "PageDown";
				} else if (Input.GetKeyDown (KeyCode.UpArrow))
				{
					playerKey = KeycodeToNormalString (KeyCode.UpArrow);
					playerKeyRef = "UpArrow";
				} else if (Input.GetKeyDown (KeyCode.DownArrow))
				{
					playerKey = KeycodeToNormalString (KeyCode.DownArrow);
					playerKeyRef = "DownArrow";
				} else if (Input.GetKeyDown (KeyCode.RightArrow))
				{
					playerKey = KeycodeToNormalString (KeyCode.RightArrow);
					playerKeyRef = "RightArrow";
				} else if (Input.GetKeyDown (KeyCode.LeftArrow))
				{
					playerKey = KeycodeToNormalString (KeyCode.LeftArrow);
					playerKeyRef = "LeftArrow";
				} else if (Input.GetKeyDown (KeyCode.Delete))
				{
					playerKey = KeycodeToNormalString (KeyCode.Delete);
					playerKeyRef = "Delete";
				} else if (Input.GetKeyDown (KeyCode.LeftAlt))
				{
					playerKey = KeycodeToNormalString (KeyCode.LeftAlt);
					playerKeyRef = "LeftAlt";
				} else if (Input.GetKeyDown (KeyCode.RightAlt))
				{
					playerKey = KeycodeToNormalString (KeyCode.RightAlt);
					playerKeyRef = "RightAlt";
				} else if (Input.GetKeyDown (KeyCode.LeftCommand))
				{
					playerKey = KeycodeToNormalString (KeyCode.LeftCommand);
					playerKeyRef = "LeftCommand";
				} else if (Input.GetKeyDown (KeyCode.RightCommand))
				{
					playerKey = KeycodeToNormalString (KeyCode.RightCommand);
					playerKeyRef = "RightCommand";
				} else if (Input.GetKeyDown (KeyCode.LeftApple))
				{
					playerKey = KeycodeToNormalString (KeyCode.LeftApple);
					playerKeyRef = "LeftApple";
				} else if (Input.GetKeyDown (KeyCode.RightApple))
				{
					playerKey = KeycodeToNormalString (KeyCode.RightApple);
					playerKeyRef = "RightApple";
				}

				// Keys not listed above show their KeyCode name on the label, such as Q or Alpha7.
				if (playerKey == string.Empty || playerKey == " ")
				{
					playerKey = playerKeyRef;
				}

				if (Input.GetKeyDown(KeyCode.Escape))
				{
					menu_opciones [positionActual].gameObject.GetComponent<Animator> ().SetBool ("blinking", false);
					selectingKey = false;
				} 
				else 
				{
					// A key with no KeyCode name (a function key, Insert, punctuation) binds nothing;
					// the prompt stays open.
					if (!System.Enum.IsDefined (typeof(KeyCode), playerKeyRef))
						return;
					// Finalmente cambiamos la key de lo que queramos. Mostramos la key en UI, si es que la rebindeamos.
					switch (positionActual)
					{
					case 0:
						// BindKey returning false means the key is taken; the prompt stays open so
						// the player can choose again.
						if (!InputManager.Instance.pc.BindKey (ref InputManager.Instance.pc.leftJabKC, (KeyCode)System.Enum.Parse (typeof(KeyCode), playerKeyRef), "leftJab")){
							keyPressMsg.text = already_str;
							myAudio.clip = sfx[2];
							if (myAudio.isPlaying)
								myAudio.Stop();
							myAudio.Play();
							return;
						}
						break;
					case 1:
						if (!InputManager.Instance.pc.BindKey (ref InputManager.Instance.pc.rightJabKC, (KeyCode)System.Enum.Parse (typeof(KeyCode), playerKeyRef), "rightJab")){
							keyPressMsg.text = already_str;
							myAudio.clip = sfx[2];
							if (!myAudio.isPlaying)
								myAudio.Play();
							return;
						}
						break;
					case 2:
						if (!InputManager.Instance.pc.BindKey (ref InputManager.Instance.pc.upKC, (KeyCode)System.Enum.Parse (typeof(KeyCode), playerKeyRef), "up")){
							keyPressMsg.text = already_str;
							myAudio.clip = sfx[2];
							if (!myAudio.isPlaying)
								myAudio.Play();
							return;
						}
						break;
					case 3:
						if (!InputManager.Instance.pc.BindKey (ref InputManager.Instance.pc.leftKC, (KeyCode)System.Enum.Parse (typeof(KeyCode), playerKeyRef), "left")){
							keyPressMsg.text = already_str;
							myAudio.clip = sfx[2];
							if (!myAudio.isPlaying)
								myAudio.Play();
							return;
						}
						break;
					case 4:
						if (!InputManager.Instance.pc.BindKey (ref InputManager.Instance.pc.downKC, (KeyCode)System.Enum.Parse (typeof(KeyCode), playerKeyRef), "down")){
							keyPressMsg.text = already_str;
							myAudio.clip = sfx[2];
							if (!myAudio.isPlaying)
								myAudio.Play();
							return;
						}
						break;
					case 5:
						if (!InputManager.Instance.pc.BindKey (ref InputManager.Instance.pc.rightKC, (KeyCode)System.Enum.Parse (typeof(KeyCode), playerKeyRef), "right")){
							keyPressMsg.text = already_str;
							myAudio.clip = sfx[2];
							if (!myAudio.isPlaying)
								myAudio.Play();
							return;
						}
						break;
					}
					// Reached only after a successful bind: it plays sfx[0], writes the label,
					// stops the blink and closes the prompt.
					myAudio.clip = sfx[0];
					if (myAudio.isPlaying)
						myAudio.Stop();
					myAudio.Play();
					botonApretadoText.text = playerKey;
					
					menu_opciones [positionActual].gameObject.GetComponent<Animator> ().SetBool ("blinking", false);
					StartCoroutine (StopKeySelect ());
				}

			}
		} else
		{
			if (Input.GetKeyDown (KeyCode.Escape))
				VolverAMenuInicial ();
		}
		
		
		previousControllerState = InputManager.Instance.Xbox360ControllerIsPlugged;
	}

	/// <summary>
	/// The 0.1 s wait lets the frame of the press that opened the prompt pass. Otherwise Update,
	/// which reads GetKeyDown, could take that same press as the new key.
	/// </summary>
	IEnumerator StartKeySelect()
	{
		myAudio.clip = sfx[3];
		if (myAudio.isPlaying)
			myAudio.Stop();
		myAudio.Play();
		yield return new WaitForSeconds (0.1f);
		selectingKey = true;
		keyPressMsg.transform.parent.gameObject.SetActive (true);
		keyPressMsg.text = set_str;
	}

	/// <summary>
	/// selectingKey stays true until the end of the frame, so input handled later in the same frame
	/// still counts as part of the capture.
	/// </summary>
	IEnumerator StopKeySelect()
	{
		StopCoroutine (keySelect);
		ToggleFactorySettingsButton();
		yield return new WaitForEndOfFrame ();
		selectingKey = false;
		keyPressMsg.transform.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Invoked by name with a 0.5 s delay from OnInput.
	/// </summary>
	void SonidoSeleccion()
	{
		MusicManager.Instance.PlayHitCara ();
	}

	/// <summary>
	/// Hides the currently selected option; Keybind_Guantes calls it.
	/// </summary>
	public void ApagarBoton()
	{
		menu_opciones [positionActual].gameObject.SetActive (false);
	}

	/// <summary>
	/// Direction 0 is up, 1 down, 2 left and 3 right; after a move, a hidden target is skipped by
	/// one more step the same way. Up from 7 gives 6, which is clamped to 5, and down from 5 gives
	/// 6, or 7 when reset is hidden. Right from 0 to 5 jumps to 6, or 7 when hidden, and left from
	/// 7 gives 6, or 5 when hidden; left from 0 to 5 stays put.
	/// </summary>
	private void MoverGuantes(int _dir)
	{
		if (_dir == 0)		// Mover arriba
		{
			positionActual--;
			if (positionActual < 0)
				positionActual = 0;
			else if (positionActual > 5)
				positionActual = 5;
			if (!menu_opciones [positionActual].gameObject.activeSelf)
				positionActual--;
		} else if (_dir == 2)	// Mover izquierda... Pasar de izquierda a derecha si es la key izquierda
		{
			if (positionActual > 5)
				positionActual -= 1;
			if (!menu_opciones [positionActual].gameObject.activeSelf)
				positionActual -= 1;
		}
		else if (_dir == 3)	// Mover derecha... Pasar de derecha a izquierda si es la key derecha
		{
			if (positionActual < 6)
				positionActual = 6;
			else if (positionActual < 7)
				positionActual += 1;
			if (!menu_opciones [positionActual].gameObject.activeSelf)
				positionActual += 1;
		}
		else
		{
			positionActual++;
			if (positionActual >= menu_opciones.Length)
				positionActual = menu_opciones.Length-1;
			if (!menu_opciones [positionActual].gameObject.activeSelf)
				positionActual++;
		}

		TweenMoverGuantes ();
	}

	/// <summary>
	/// Moves the gloves straight onto the selected option, with no tween, and needs menu_opciones
	/// to be built.
	/// </summary>
	private void TweenMoverGuantes()
	{
		guantesDeSeleccion.position = menu_opciones [positionActual].transform.position;
	}

	/// <summary>
	/// Re-enables the glove animator and allows navigation again; Keybind_Guantes calls it.
	/// </summary>
	public void DetenerAnimaciones()
	{
		guantesAnimator.enabled = true;
		runningPunchAnim = false;
	}

	IEnumerator DelaySubscription()
	{
		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Gives the label shown on an option button: the listed keys get a readable name, and any
	/// other key returns its enum name, so KeyCode.A gives A.
	/// </summary>
	public string KeycodeToNormalString(KeyCode _code)
	{
		string normalstring = string.Empty;
		if (_code == KeyCode.Space) normalstring = "SPACEBAR";
			else if (_code == KeyCode.Return) normalstring = "ENTER";
			else if (_code == KeyCode.KeypadEnter) normalstring = "NUMPAD ENTER";
			else if (_code == KeyCode.LeftControl) normalstring = "LEFT CTRL";
			else if (_code == KeyCode.RightControl) normalstring = "RIGHT CTRL";
			else if (_code == KeyCode.LeftShift) normalstring = "LEFT MAYUS";
			else if (_code == KeyCode.RightShift) normalstring = "RIGHT MAYUS";
			else if (_code == KeyCode.CapsLock) normalstring = "CAPS LOCK";
			else if (_code == KeyCode.Numlock) normalstring = "NUM LOCK";
			else if (_code == KeyCode.Backspace) normalstring = "BACKSPACE";
			else if (_code == KeyCode.Tab) normalstring = "TAB";
			else if (_code == KeyCode.Keypad0) normalstring = "NUMPAD 0";
			else if (_code == KeyCode.Keypad1) normalstring = "NUMPAD 1";
			else if (_code == KeyCode.Keypad2) normalstring = "NUMPAD 2";
			else if (_code == KeyCode.Keypad3) normalstring = "NUMPAD 3";
			else if (_code == KeyCode.Keypad4) normalstring = "NUMPAD 4";
			else if (_code == KeyCode.Keypad5) normalstring = "NUMPAD 5";
			else if (_code == KeyCode.Keypad6) normalstring = "NUMPAD 6";
			else if (_code == KeyCode.Keypad7) normalstring = "NUMPAD 7";
			else if (_code == KeyCode.Keypad8) normalstring = "NUMPAD 8";
			else if (_code == KeyCode.Keypad9) normalstring = "NUMPAD 9";
			else if (_code == KeyCode.Home) normalstring = "HOME";
			else if (_code == KeyCode.End) normalstring = "END";
			else if (_code == KeyCode.PageUp) normalstring = "PAGE UP";
			else if (_code == KeyCode.PageDown) normalstring = "PAGE DOWN";
			else if (_code == KeyCode.UpArrow) normalstring = "UP ARROW";
			else if (_code == KeyCode.DownArrow) normalstring = "DOWN ARROW";
			else if (_code == KeyCode.RightArrow) normalstring = "RIGHT ARROW";
			else if (_code == KeyCode.LeftArrow) normalstring = "LEFT ARROW";
			else if (_code == KeyCode.Delete) normalstring = "DELETE";
			else if (_code == KeyCode.LeftAlt) normalstring = "LEFT ALT";
			else if (_code == KeyCode.RightAlt) normalstring = "RIGHT ALT";
			else if (_code == KeyCode.LeftCommand) normalstring = "LEFT COMMAND";
			else if (_code == KeyCode.RightCommand) normalstring = "RIGHT COMMAND";
			else if (_code == KeyCode.LeftApple) normalstring = "LEFT APPLE";
			else if (_code == KeyCode.RightApple) normalstring = "RIGHT APPLE";
			else
				return _code.ToString();

		return normalstring;
	}

	/// <summary>
	/// Option 6, factory reset, is shown only while pc.FactorySettingsAreOn reports false.
	/// </summary>
	private void ToggleFactorySettingsButton()
	{
		if (InputManager.Instance.pc.FactorySettingsAreOn ()) {
			menu_opciones [6].gameObject.SetActive (false);
		}
		else{
			menu_opciones [6].gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Returns true, and logs, when any of the listed Xbox buttons went down this frame; these are
	/// the same buttons Update filters out during capture.
	/// </summary>
	bool PressingXboxButton()
	{
		if (XCI.GetButtonDown (XboxButton.A) ||
			XCI.GetButtonDown (XboxButton.B) ||
			XCI.GetButtonDown (XboxButton.X) ||
			XCI.GetButtonDown (XboxButton.Y) ||
			XCI.GetButtonDown (XboxButton.LeftBumper) ||
			XCI.GetButtonDown (XboxButton.RightBumper) ||
			XCI.GetButtonDown (XboxButton.Back) ||
			XCI.GetButtonDown (XboxButton.Start) ||
			XCI.GetButtonDown (XboxButton.LeftStick) ||
			XCI.GetButtonDown (XboxButton.RightStick) ||
			XCI.GetButtonDown (XboxButton.DPadUp) ||
			XCI.GetButtonDown (XboxButton.DPadDown) ||
			XCI.GetButtonDown (XboxButton.DPadLeft) ||
			XCI.GetButtonDown (XboxButton.DPadRight)
		)
		{
			print ("Pressed an Xbox Button. Nope");
			return true;
		}
		return false;
	}
		
	/// <summary>
	/// goingBack makes OnInput and Update ignore input for the four seconds the message is shown,
	/// after which the menu closes.
	/// </summary>
	IEnumerator Call_MenuInicial()
	{
		StopKeySelect ();
		goingBack = true;
		selectingKey = true;
		guantesDeSeleccion.gameObject.SetActive (false);
		keyPressMsg.transform.parent.gameObject.SetActive (true);
		keyPressMsg.text = plugged_str;
		if (myAudio.isPlaying)
			myAudio.Stop ();
		myAudio.clip = sfx [4];
		myAudio.Play ();
		yield return new WaitForSeconds (4.0f);
		VolverAMenuInicial ();
	}

	/// <summary>
	/// The back sound plays on a new temporary GameObject because this object is deactivated at the
	/// end, which would stop its own AudioSource. The temporary object is destroyed after two
	/// seconds.
	/// </summary>
	void VolverAMenuInicial()
	{
		print ("Volviendo a menu inicial. saveSateActive: " + saveStateActive);
		GameObject sound = new GameObject ();
		AudioSource myAud = sound.AddComponent <AudioSource>();
		myAud.clip = sfx [1];
		myAud.Play ();
		Destroy (sound, 2.0f);

		if (saveStateActive)
		{
			menuConContinue.SetActive (true);
			optionsButtonConContinue.SetActive (true);
		}
		else
		{
			menuSinContinue.SetActive (true);
			optionsButtonSinContinue.SetActive (true);
		}
		title.SetActive (true);
		menuInicialController.SetActive (true);
		guantesMenuInicial.SetActive (true);
		keyPressMsg.transform.parent.gameObject.SetActive (false);

		// Deactivating runs OnDisable, which unsubscribes from OnInput.
		gameObject.SetActive (false);
	}

	[SerializeField] private GameObject title;
	
	[SerializeField] private GameObject guantesMenuInicial;
	[SerializeField] private GameObject menuConContinue;
	[SerializeField] private GameObject menuSinContinue;
	[SerializeField] private GameObject menuInicialController;
	[SerializeField] private GameObject optionsButtonConContinue;
	[SerializeField] private GameObject optionsButtonSinContinue;
	
	[SerializeField] private GameObject menuKeybind;

	/// <summary>
	/// Filled in Start and null until then, which OnInput and OnEnable both check.
	/// </summary>
	private Image[] menu_opciones;

	/// <summary>
	/// True while Update is capturing a key; OnInput handles no input while it is set.
	/// </summary>
	private bool selectingKey = false;

	private IEnumerator keySelect;

	public Text keyPressMsg;

	/// <summary>
	/// Plug state recorded at the end of the last full Update and compared each frame to detect a
	/// change.
	/// </summary>
	private bool previousControllerState;

	/// <summary>
	/// Set once the return to the main menu is scheduled; OnInput and Update then do nothing.
	/// </summary>
	private bool goingBack;

	private const string blinking_animState = "blinking";

	// Costante para textos de los inputs
	private const string set_str = "PRESS THE KEY YOU WANT TO SET, <ESC> TO  CANCEL";
	/// <summary>
	/// Shown when BindKey rejects a key.
	/// </summary>
	private const string already_str = "THAT KEY IS ALREADY IN USE! CHOOSE ANOTHER KEY OR CANCEL WITH <ESC>";
	private const string plugged_str = "A CONTROLLER WAS PLUGGED. RETURNING TO MAIN MENU.";


	/// <summary>
	/// Six labels, one per bindable action.
	/// </summary>
	public InputTexts inputTexts;

	[Serializable]
	public class InputTexts
	{
		public Text leftJab;
		public Text rightJab;
		public Text up;
		public Text left;
		public Text down;
		public Text right;
	}
	// Sonidos de Keybind
	[SerializeField] private AudioClip[] sfx = new AudioClip[5];

	/// <summary>
	/// Plays every menu sound except the return-to-menu one, with clips taken from sfx by index: 0
	/// for a bind or reset, 1 for cancelling, 2 for a taken key, 3 for opening a capture and 4 for
	/// a controller change.
	/// </summary>
	[SerializeField] private AudioSource myAudio;
}
