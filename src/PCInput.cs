/*
 * Turns keyboard and Xbox controller input into game events. MiInput is called with the current
 * game state and picks a mapping for that state. It sends at most one PlayerInputs event per call
 * to InputManager, and in exploration it also sends the stick axes on every call. Stick pushes
 * become single presses through the lock flags: the helpers raise them and CheckAxisXbox clears
 * them once the stick returns toward center. Start loads the six rebindable keys from PlayerPrefs,
 * falling back to the defaults, and BindKey, RestoreFactoryKeybind and SetKeyTexts keep the
 * fields, the stored prefs and KeybindManager's labels in step.
 */
using UnityEngine;
using XboxCtrlrInput;

public class PCInput : MonoBehaviour {
	/// <summary>
	/// Each lock is raised when a stick push has already produced an event, and that same push is
	/// ignored until CheckAxisXbox clears the lock.
	/// </summary>
	bool lockDown;
	bool lockLeft;
	bool lockRight;
	bool lockUp;

	//InputAxis
	Vector2 leftAxis;
	/// <summary>
	/// In exploration only the y of leftAxis (from Vertical) and the x of rightAxis (from
	/// Horizontal) are filled, and the other components stay zero.
	/// </summary>
	Vector2 rightAxis;

	//KEY CODES
	#region Teclas
	public KeyCode leftJabKC;
	public KeyCode rightJabKC;
	public KeyCode upKC;
	public KeyCode leftKC;
	public KeyCode downKC;
	public KeyCode rightKC;
	#endregion

    #region DefaultKeybindings
    /// <summary>
    /// These defaults serve as the PlayerPrefs fallbacks in Start and are also used by
    /// RestoreFactoryKeybind and FactorySettingsAreOn.
    /// </summary>
    public const KeyCode default_leftJab = KeyCode.Z;
    public const KeyCode default_rightJab = KeyCode.X;
    public const KeyCode default_up = KeyCode.UpArrow;
    public const KeyCode default_left = KeyCode.LeftArrow;
    public const KeyCode default_down = KeyCode.DownArrow;
    public const KeyCode default_right = KeyCode.RightArrow;
    #endregion


	// Use this for initialization
	void Start () {
		#region InitializeKeybinds
		// The fields get the defaults first so that their names act as the fallback when a
		// PlayerPrefs key is missing.
		leftJabKC = default_leftJab;
		rightJabKC = default_rightJab;
		upKC = default_up;
		leftKC = default_left;
		downKC = default_down;
		rightKC = default_right;
		#endregion

		lockDown = false;
		lockLeft = false;
		lockRight = false;
		
		// Each pref holds a KeyCode name. For example, a missing "leftJab" key gives "Z", which is
		// parsed back to KeyCode.Z. A stored string that is not a KeyCode name makes Enum.Parse
		// throw, and Start stops here.
		leftJabKC =(KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("leftJab", leftJabKC.ToString()));
		rightJabKC =(KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("rightJab", rightJabKC.ToString()));
		upKC =(KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("up", upKC.ToString()));
		leftKC =(KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("left", leftKC.ToString()));
		downKC =(KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("down", downKC.ToString()));
		rightKC =(KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("right", rightKC.ToString()));

		// The values are written back only when a keybinding screen exists, which creates any
		// missing prefs with their defaults. SetKeyTexts needs that instance to fill the labels.
		if(KeybindManager.Instance != null){
			PlayerPrefs.SetString("leftJab", leftJabKC.ToString());
			PlayerPrefs.SetString("rightJab", rightJabKC.ToString());
			PlayerPrefs.SetString("up", upKC.ToString());
			PlayerPrefs.SetString("left", leftKC.ToString());
			PlayerPrefs.SetString("down", downKC.ToString());
			PlayerPrefs.SetString("right", rightKC.ToString());

			SetKeyTexts();
		}
	}

    public void OnEnable (){
    }

	 /// <summary>
	 /// Call this once per frame with the current state, because the Down checks only fire in the
	 /// frame a key or button goes down. Each branch is an else-if chain, so earlier entries win:
	 /// in a frame with both a punch and the menu pressed, only the punch is sent.
	 /// </summary>
	 public void MiInput(GlobalValues.Gamestate _state){
		 //menu
		if(_state == GlobalValues.Gamestate.Explorando){
			// Holding Start and Back together restarts the game, and the return skips the rest so
			// no event goes out in that frame.
			if(XCI.GetButton(XboxButton.Start) && XCI.GetButton(XboxButton.Back)){
				HardReset();
				return;
			}
			leftAxis = new Vector2(0, Input.GetAxis("Vertical"));
			rightAxis = new Vector2(Input.GetAxis("Horizontal"), 0);
			InputManager.Instance.SendEventExploration(leftAxis, rightAxis);
			if (Input.GetButtonDown ("PunchLeft") || XCI.GetButtonDown(XboxButton.X) || XCI.GetButtonDown(XboxButton.A)) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonGolpeIzquierdo);
				// This records which side punched last (true for left, false for right). The menu
				// event leaves it unchanged.
				InputManager.Instance.punchedLeft = true;
			} else if (Input.GetButtonDown ("PunchRight") || XCI.GetButtonDown(XboxButton.Y) || XCI.GetButtonDown(XboxButton.B)) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonGolpeDerecho);
				InputManager.Instance.punchedLeft = false;
			} else if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Return) || XCI.GetButtonDown(XboxButton.Start)) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMenu);
			}

			 //pelea
		}else if(_state == GlobalValues.Gamestate.Peleando){
			if(XCI.GetButton(XboxButton.Start) && XCI.GetButton(XboxButton.Back)){
				HardReset();
				return;
			}
			// A punch counts as plain only while Up is not held on the keyboard or the pad; with
			// Up held, the combination branches below take it. UpButtonXbox has no lock, so a held
			// stick works as a modifier.
			if((Input.GetButtonDown ("PunchLeft") || XCI.GetButtonDown(XboxButton.X) || XCI.GetButtonDown(XboxButton.A)) && !Input.GetButton("Up") && !UpButtonXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonGolpeIzquierdo);
			}else if((Input.GetButtonDown ("PunchRight") || XCI.GetButtonDown(XboxButton.Y) || XCI.GetButtonDown(XboxButton.B)) && !Input.GetButton("Up") && !UpButtonXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonGolpeDerecho);
			}else if((Input.GetKeyDown(KeyCode.Z) || XCI.GetButtonDown(XboxButton.X) || XCI.GetButtonDown(XboxButton.A)) && (Input.GetButton("Up") || UpButtonXbox())) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo);
			}else if((Input.GetKeyDown(KeyCode.X) || XCI.GetButtonDown(XboxButton.Y) || XCI.GetButtonDown(XboxButton.B)) && (Input.GetButton("Up") || UpButtonXbox())) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho);
			}else if(Input.GetButtonDown ("DodgeLeft") || LeftDodgeXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoIzquierda);
			}else if(Input.GetButtonDown ("DodgeRight") || RightDodgeXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoDerecha);
			}else if (Input.GetKeyDown (KeyCode.DownArrow) || DownButtonXbox()) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMovimientoAtras);
			}else if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Return) || XCI.GetButtonDown(XboxButton.Start)) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMenu);
			}else if(Input.GetKeyDown(KeyCode.Space)){
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonSeleccionar);
			}
			// Locks are released after the chain, so a push that set a lock in this call keeps it
			// until a later call sees the stick back toward center.
			CheckAxisXbox();
			//Otra cosa
		}else if( _state == GlobalValues.Gamestate.OtraCosa){
			if(XCI.GetButton(XboxButton.Start) && XCI.GetButton(XboxButton.Back)){
				HardReset();
				return;
			}
			// The keyboard uses the rebindable keys. Pad X and A count only when no KeybindManager
			// exists or it is not active and enabled, so pad presses on the keybinding screen do
			// not punch.
			if((Input.GetKeyDown(leftJabKC) || ((XCI.GetButtonDown(XboxButton.X) || XCI.GetButtonDown(XboxButton.A)) && (((KeybindManager.Instance != null && !KeybindManager.Instance.isActiveAndEnabled) ||KeybindManager.Instance == null)))) && !Input.GetButton("Up") && !UpButtonXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonGolpeIzquierdo);
			}else if((Input.GetKeyDown(rightJabKC) ||((XCI.GetButtonDown(XboxButton.Y) || XCI.GetButtonDown(XboxButton.B)) && (((KeybindManager.Instance != null && !KeybindManager.Instance.isActiveAndEnabled) ||KeybindManager.Instance == null)))) && !Input.GetButton("Up") && !UpButtonXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonGolpeDerecho);
			}else if(Input.GetKeyDown(upKC) || UpButtonPassXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoAdelante);
			}else if(Input.GetKeyDown(leftKC) || LeftDodgeXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoIzquierda);
			}else if(Input.GetKeyDown(rightKC) || RightDodgeXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoDerecha);
			}else if (Input.GetKeyDown(downKC) || DownButtonPassXbox()) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMovimientoAtras);

			}else if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Return) || XCI.GetButtonDown(XboxButton.Start)) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMenu);
			}else if(Input.GetKeyDown(KeyCode.Space)){
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonSeleccionar);
			}
			CheckAxisXbox();
		}else if(_state == GlobalValues.Gamestate.Password){
			if(XCI.GetButton(XboxButton.Start) && XCI.GetButton(XboxButton.Back)){
				HardReset();
				return;
			}
			// UpButtonPassXbox sets lockUp as a side effect, so the punch checks read the held stick
			// through UpButtonXbox and leave the push to the up check.
			if((Input.GetKeyDown(leftJabKC) || XCI.GetButtonDown(XboxButton.X) || XCI.GetButtonDown(XboxButton.A)) && !Input.GetButton("Up") && !UpButtonXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonGolpeIzquierdo);
			}else if((Input.GetKeyDown(rightJabKC) || XCI.GetButtonDown(XboxButton.Y) || XCI.GetButtonDown(XboxButton.B)) && !Input.GetButton("Up") && !UpButtonXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonGolpeDerecho);
			}else if(Input.GetKeyDown(upKC) || UpButtonPassXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoAdelante);
			}else if(Input.GetKeyDown(leftKC) || LeftDodgePassXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoIzquierda);
			}else if(Input.GetKeyDown(rightKC) || RightDodgePassXbox()) {
				InputManager.Instance.SendEvent(GlobalValues.PlayerInputs.BotonMovimientoDerecha);
			}else if (Input.GetKeyDown(downKC) || DownButtonPassXbox()) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMovimientoAtras);
			}else if (Input.GetButtonDown ("Submit") || XCI.GetButtonDown(XboxButton.Start)) {
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonMenu);
			}else if(Input.GetKeyDown(KeyCode.Space)){
				InputManager.Instance.SendEvent (GlobalValues.PlayerInputs.BotonSeleccionar);
			}
			CheckAxisXbox();
		}

	}

	//Check axis
	void CheckAxisXbox(){
		// Horizontal locks release once the stick is back inside the 0.5 mark: lockLeft set at
		// -0.8 clears at -0.4. Because this is an else-if, at most one of the two clears per call.
		if(XCI.GetAxis(XboxAxis.LeftStickX) >= -.5f && lockLeft == true){
			lockLeft = false;
		} else if(XCI.GetAxis(XboxAxis.LeftStickX) <= .5f && lockRight == true) {
			lockRight = false;
		}
		// Vertical locks wait for the stick to reach or cross center: lockDown set at -0.7 stays
		// set at -0.3 and clears at 0.
		if(XCI.GetAxis(XboxAxis.LeftStickY) >= 0  && lockDown == true){
			lockDown = false;
		}
		if(XCI.GetAxis(XboxAxis.LeftStickY) <= 0 && lockUp == true){
			lockUp = false;
		}
	}

	/// <summary>
	/// Pushing the stick left past -0.5 fires once per push and raises lockLeft. The D-pad uses
	/// GetButton, so it reports true on every call while held.
	/// </summary>
	bool LeftDodgeXbox(){
		if(XCI.GetAxis(XboxAxis.LeftStickX) < -.5f && lockLeft == false){
			lockLeft = true;
			return true;
		}
		
		if(XCI.GetButton(XboxButton.DPadLeft))
			return true;
		return false;
	}

	bool RightDodgeXbox(){
		if(XCI.GetAxis(XboxAxis.LeftStickX) > .5f && lockRight == false){
			lockRight = true;
			return true;
		}

		if(XCI.GetButton(XboxButton.DPadRight))
			return true;
		return false;
	}
	/// <summary>
	/// This helper has no lock: it returns true on every call while the stick is above 0.5 or D-pad
	/// up is held, which suits its use as a held modifier.
	/// </summary>
	bool UpButtonXbox(){
		if(XCI.GetAxis(XboxAxis.LeftStickY) > .5f)
			return true;

		if(XCI.GetButton(XboxButton.DPadUp))
			return true;
		return false;
	}

	/// <summary>
	/// A stick push fires once through lockDown. Unlike the dodge helpers, the D-pad counts only in
	/// the frame it goes down.
	/// </summary>
	bool DownButtonXbox(){

		if(XCI.GetAxis(XboxAxis.LeftStickY) < -.5f && lockDown == false){
			lockDown = true;
			return true;
		}

		if(XCI.GetButtonDown(XboxButton.DPadDown))
			return true;
		return false;
	}

	//Inputs solo para el tutorial y el password
	bool LeftDodgePassXbox(){
		// This matches LeftDodgeXbox, except that the D-pad counts only in the frame it is
		// pressed. It shares lockLeft with LeftDodgeXbox.
		if(XCI.GetAxis(XboxAxis.LeftStickX) < -.5f && lockLeft == false){
			lockLeft = true;
			return true;
		}
		
		if(XCI.GetButtonDown(XboxButton.DPadLeft))
			return true;
		return false;
	}

	bool RightDodgePassXbox(){
		// This mirrors LeftDodgePassXbox for the right side and shares lockRight with
		// RightDodgeXbox.
		if(XCI.GetAxis(XboxAxis.LeftStickX) > .5f && lockRight == false){
			lockRight = true;
			return true;
		}

		if(XCI.GetButtonDown(XboxButton.DPadRight))
			return true;
		return false;
	}
	bool UpButtonPassXbox(){
		// This is the locked counterpart of UpButtonXbox: a stick push above 0.5 fires once and
		// raises lockUp, which CheckAxisXbox clears when the stick drops to 0 or below.
		if(XCI.GetAxis(XboxAxis.LeftStickY) > .5f && !lockUp){
			lockUp = true;
			return true;
		}

		if(XCI.GetButtonDown(XboxButton.DPadUp))
			return true;
		return false;
	}
	
	bool DownButtonPassXbox(){
		// This behaves like DownButtonXbox and shares lockDown with it.
		if(XCI.GetAxis(XboxAxis.LeftStickY) < -.5f && !lockDown){
			lockDown = true;
			return true;
		}

		if(XCI.GetButtonDown(XboxButton.DPadDown))
			return true;
		return false;
		
	}

	/// <summary>
	/// Starts loading the splash scene, then destroys the loading and music managers, if present,
	/// and this object. DestroyImmediate removes them at once rather than at the end of the frame.
	/// </summary>
	void HardReset(){
		UnityEngine.SceneManagement.SceneManager.LoadScene(GlobalValues.ScenesNames.SplashScreen.ToString());
		if(LoadingManager.Instance != null)
			DestroyImmediate(LoadingManager.Instance.gameObject);
		if(MusicManager.Instance != null)
			DestroyImmediate(MusicManager.Instance.gameObject);
		DestroyImmediate(this.gameObject);
	}
	
	#region Configurar Keybinds
	
	/// <summary>
	/// Writes the requested key through the ref argument and saves its name under the given pref.
	/// It returns true without changes when the slot already holds that key, and false when any of
	/// the six bindings already uses it, so no key serves two actions. For example, with upKC on
	/// UpArrow, binding leftKC to UpArrow returns false. The duplicate check only covers this
	/// class's six fields, so pass one of them by ref.
	/// </summary>
	public bool BindKey(ref KeyCode _keyToSet, KeyCode _requestedKey, string _prefToset){
		if(_keyToSet == _requestedKey)
    		return true;

    	
		if(_requestedKey == leftJabKC || _requestedKey == rightJabKC || _requestedKey == upKC || _requestedKey == downKC || _requestedKey == leftKC || _requestedKey == rightKC){
			return false;
		}


		if(_keyToSet == _requestedKey)
			return true;
		_keyToSet = _requestedKey;
		PlayerPrefs.SetString(_prefToset, _requestedKey.ToString());
        return true;
    }

    void Update(){
    	// Holding both Control keys restores the defaults on every frame they stay held. It only
    	// has an effect while a KeybindManager exists.
    	if(Input.GetKey(KeyCode.RightControl) && Input.GetKey(KeyCode.LeftControl)){
			RestoreFactoryKeybind();
		}
    }

	public void RestoreFactoryKeybind(){
		// Without a keybinding screen nothing changes, neither the fields nor the prefs.
		if(KeybindManager.Instance == null){
			return;
		}

		leftJabKC = default_leftJab;
		rightJabKC = default_rightJab;
		upKC = default_up;
		leftKC = default_left;
		downKC = default_down;
		rightKC = default_right;

		PlayerPrefs.SetString("leftJab", leftJabKC.ToString());
		PlayerPrefs.SetString("rightJab", rightJabKC.ToString());
		PlayerPrefs.SetString("up", upKC.ToString());
		PlayerPrefs.SetString("left", leftKC.ToString());
		PlayerPrefs.SetString("down", downKC.ToString());
		PlayerPrefs.SetString("right", rightKC.ToString());
		KeybindManager.Instance.inputTexts.leftJab.text = KeybindManager.Instance.KeycodeToNormalString(leftJabKC);
		KeybindManager.Instance.inputTexts.rightJab.text = KeybindManager.Instance.KeycodeToNormalString(rightJabKC);
		KeybindManager.Instance.inputTexts.up.text = KeybindManager.Instance.KeycodeToNormalString(upKC);
		KeybindManager.Instance.inputTexts.left.text = KeybindManager.Instance.KeycodeToNormalString(leftKC);
		KeybindManager.Instance.inputTexts.down.text = KeybindManager.Instance.KeycodeToNormalString(downKC);
		KeybindManager.Instance.inputTexts.right.text = KeybindManager.Instance.KeycodeToNormalString(rightKC);
	}

	/// <summary>
	/// This needs KeybindManager.Instance to be set, because it does not check for null.
	/// </summary>
	public void SetKeyTexts(){
		KeybindManager.Instance.inputTexts.leftJab.text = KeybindManager.Instance.KeycodeToNormalString(leftJabKC);
		KeybindManager.Instance.inputTexts.rightJab.text = KeybindManager.Instance.KeycodeToNormalString(rightJabKC);
		KeybindManager.Instance.inputTexts.up.text = KeybindManager.Instance.KeycodeToNormalString(upKC);
		KeybindManager.Instance.inputTexts.left.text = KeybindManager.Instance.KeycodeToNormalString(leftKC);
		KeybindManager.Instance.inputTexts.down.text = KeybindManager.Instance.KeycodeToNormalString(downKC);
		KeybindManager.Instance.inputTexts.right.text = KeybindManager.Instance.KeycodeToNormalString(rightKC);
	}

	/// <summary>
	/// Returns true only when all six bindings equal their defaults.
	/// </summary>
	public bool FactorySettingsAreOn(){
		if(leftJabKC == default_leftJab && rightJabKC == default_rightJab && upKC == default_up && leftKC == default_left && downKC == default_down && rightKC == default_right)
			return true;
		return false;
	}
	#endregion
}
