/*
 * Keeps one input hub, the static Instance, alive across scene loads. Each frame it passes the
 * current game state to a PCInput component and relays input to listeners through two events:
 * OnInput when SendEvent is called and OnInputExploration when SendEventExploration is called.
 * Update also reads the XCI plugged-controller count to switch the button sprite set between the
 * Xbox 360 and keyboard versions. CheckForJoystick matches connected device names against a
 * substring for each pad, and it runs in Start and after every scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour {
    public delegate void OnInputEvent(GlobalValues.PlayerInputs playerInput);
    public event OnInputEvent OnInput;

    public delegate void OnInputEventExploration(Vector2 xAxis, Vector2 yAxis);
    public event OnInputEventExploration OnInputExploration;

    [SerializeField]
    private GlobalValues.Gamestate gameState;
    [HideInInspector]
    public PCInput pc;
    GameObject inputManager;

    [System.Serializable]
    public class InputSprites
    {
        public Sprite leftJab, leftJabInverted;
        public Sprite rightJab, rightJabInverted;
        public Sprite dodgeLeft, dodgeLeftInverted;
        public Sprite block, blockInverted;
        public Sprite dodgeRight, dodgeRightInverted;
        public Sprite up, upInverted;
    }

    public enum Joystick
    {
        Xbox360,
        PSVita,
        PS3,
        PS4,
        Joy_Con
    }

    public InputSprites keyboardSprites;
    public InputSprites xbox360Sprites;
    public InputSprites currentSprites;
    public InputSprites previousSprites;

    string[] joysticks;
    string joystickList;
    int previousControllerNum;
    public bool Xbox360ControllerIsPlugged;
    public bool punchedLeft;

    public static InputManager Instance { get; set; }

    void Awake()
    {
        // The first instance claims Instance; a later copy destroys its own GameObject, so one
        // manager survives scene changes.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        inputManager = this.gameObject;

        // PCInput must exist before the first Update, because Update calls pc.MiInput without
        // checking.
        if (pc == null)
        {
            pc = this.gameObject.AddComponent<PCInput>();
        }
    }

    void Start () {

        if (CheckForJoystick(Joystick.Xbox360))
        {
            currentSprites = xbox360Sprites;
        }
        else
        {
            currentSprites = keyboardSprites;
        }
    }
	
	void Update ()
    {
        pc.MiInput(gameState);

        Xbox360ControllerIsPlugged = ((XboxCtrlrInput.XCI.GetNumPluggedCtrlrs() >= 1) ? true : false);

        // This is recomputed every frame, so from the first Update on it replaces the set chosen
        // in Start.
        currentSprites = Xbox360ControllerIsPlugged ? xbox360Sprites : keyboardSprites;
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed manager no longer
        // receives sceneLoaded.
        SceneManager.sceneLoaded += OnSceneFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneFinishedLoading;
    }

    public void SendEvent(GlobalValues.PlayerInputs _input)
    {
        // The null check avoids invoking an event with no subscribers; handlers run synchronously
        // inside this call.
        if (OnInput != null)
        {
            OnInput(_input);
        }
    }

    public GlobalValues.Gamestate GetGameState()
    {
        return gameState;
    }

    public void SendEventExploration(Vector2 leftAxis, Vector2 rightAxis)
    {
        if (OnInputExploration != null)
        {
            OnInputExploration(leftAxis, rightAxis);
        }
    }

    public void ModificarGameState(GlobalValues.Gamestate _gameState)
    {
        gameState = _gameState;
    }

    public bool GetInput(string nombreBoton)
    {
        // Input.GetButton is true on every frame the named button is held, and it throws when the
        // name is not defined in the project's input settings.
        return Input.GetButton(nombreBoton);
    }

    public bool CheckForJoystick(Joystick _joystick)
    {
        joysticks = Input.GetJoystickNames();
        string joystickName = string.Empty;

        switch(_joystick)
        {
            case Joystick.Xbox360:
                joystickName = "XBOX 360";
                break;

            case Joystick.PSVita:
                joystickName = "PS Vita";
                break;

            case Joystick.PS3:
                joystickName = "DualShock 3";
                break;

            case Joystick.PS4:
                joystickName = "DualShock 4";
                break;

            case Joystick.Joy_Con:
                joystickName = "Joy-Con";
                break;
        }

        // Only the first entry is tested for emptiness: an empty first name returns false even if
        // later entries are filled.
        if (joysticks.Length == 0 || joysticks[0] == string.Empty)
        {
            return false;
        }

        joystickList = "Joysticks connected: ";
        // For names {"A","B"} the list becomes "Joysticks connected: A; B; ".
        for (int i = 0; i < joysticks.Length; i++)
        {
            joystickList = joystickList + joysticks[i] + "; ";
        }

        for (int i = 0; i < joysticks.Length; i++)
        {
            // This is a case-sensitive substring match, so a device reported as "Controller (XBOX
            // 360 For Windows)" matches Xbox360.
            if (joysticks[i].Contains(joystickName))
            {
                return true;
            }
        }

        return false;
    }

    void OnSceneFinishedLoading(Scene currentScene, LoadSceneMode mode)
    {
        // The result is not used here; the call refreshes the joysticks and joystickList fields.
        CheckForJoystick(Joystick.Xbox360);
    }

    public void VibrateForSeconds(float _leftForce, float _rightForce, float _duration)
    {
    }

    void StopVibration()
    {
    }
}
