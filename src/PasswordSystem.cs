/*
 * Handles a four-entry keypad for an InteractiveDoor. While enabled, it sets the game state to
 * Password and receives player input. Each mapped button writes a digit from 1 to 6 into the next
 * slot and flashes its pressed sprite for 0.1 s. After the fourth entry, the input is compared
 * with the codes given to SetDoor, an ok or error notification shows for one second, and then the
 * door is told the result. Disabling restores the exploring state and clears the door and codes,
 * so SetDoor has to be called again before the next use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PasswordSystem : MonoBehaviour {
    public Image[] UIbuttons;
    public Image[] UIDisplay;
    public Sprite[] codeButtons;
    public Sprite[] codeButtonsPress;
    public Sprite[] displayCode;
    public Image ok, error;
    public Sprite notificacion, notificacionNormal;

    /// <summary>
    /// canEnterPassword blocks input while a press is animating and after the fourth entry;
    /// codeCount is the next slot, from 0 to 4.
    /// </summary>
    bool started, canEnterPassword;
    int codeCount;

    [SerializeField]
    int[] doorCodes = new int[4];
    [SerializeField]
    int[] inputCodes = new int[4];

    # region On/Off
    
    void OnEnable() {
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.Password);
        InputManager.Instance.OnInput += PlayerInput;
        // Enabling is the only place codeCount and the display are reset, so a wrong code can only
        // be retried after a disable and enable.
        canEnterPassword = true;
        codeCount = 0;
        for (int i = 0; i < UIDisplay.Length; i++) {
            UIDisplay[i].sprite = null;
        }
    }

    void OnDisable() {
        InputManager.Instance.OnInput -= PlayerInput;
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.Explorando);
        iDoor = null;
        doorCodes = null;
    }
    
    # endregion

    InteractiveDoor iDoor;

    public void SetDoor(int[] _codes, InteractiveDoor _iDoor) {
        doorCodes = _codes;
        iDoor = _iDoor;
    }
    
    /// <summary>
    /// Each button's digit also serves, minus one, as the index into the button and display sprite
    /// arrays, so those need six entries; Menu and Select are ignored.
    /// </summary>
    public void PlayerInput(GlobalValues.PlayerInputs _playerInput) {
        if (canEnterPassword) {
            switch(_playerInput) {
                
                case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                    AddInput(6);
                    break;
                case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                    AddInput(5);
                    break;
                case GlobalValues.PlayerInputs.BotonMovimientoAdelante:
                    AddInput(3);
                    break;
                case GlobalValues.PlayerInputs.BotonMovimientoAtras:
                    AddInput(4);
                    break;
                case GlobalValues.PlayerInputs.BotonMovimientoDerecha:
                    AddInput(2);
                    break;
                case GlobalValues.PlayerInputs.BotonMovimientoIzquierda:
                    AddInput(1);
                    break;
                case GlobalValues.PlayerInputs.BotonMenu:
                    break;
                case GlobalValues.PlayerInputs.BotonSeleccionar:
                    break;
            }
        }
    }

    /// <summary>
    /// Stops at the first mismatch: with doorCodes {3,1,4,2} and input {3,1,2,2}, slot 2 differs
    /// and the error path runs.
    /// </summary>
    void CheckPassword() {
        for (int i = 0; i < doorCodes.Length; i++) {
            if (inputCodes[i] != doorCodes[i]) {
                StartCoroutine(NotificacionError());
                return;
            }
        }
        StartCoroutine(NotificacionOk());
    }

    void AddInput(int _input) {
        // Input stays locked until UnPress restores the button sprite.
        canEnterPassword = false;
        UIDisplay[codeCount].sprite = displayCode[_input-1];
        PressCode(_input);
        inputCodes[codeCount] = _input;
        codeCount++;
    }

    void PressCode(int _code) {
        UIbuttons[_code - 1].sprite = codeButtonsPress[_code - 1];
        StartCoroutine(UnPress(_code));
    }

    /// <summary>
    /// After the fourth digit, input stays locked and the check runs once the last press has been
    /// shown.
    /// </summary>
    IEnumerator UnPress(int _code) {
        yield return new WaitForSeconds(0.1f);
        UIbuttons[_code - 1].sprite = codeButtons[_code - 1];
        canEnterPassword = true;
        if (codeCount == 4) {
            canEnterPassword = false;
            CheckPassword();
        }
    }

    IEnumerator NotificacionOk() {
        ok.sprite = notificacion;
        yield return new WaitForSeconds(1);
        ok.sprite = notificacionNormal;
        // The door is told the result only after the one-second notification.
        iDoor.PasswordOK();
    }

    IEnumerator NotificacionError() {
        error.sprite = notificacion;
        yield return new WaitForSeconds(1);
        error.sprite = notificacionNormal;
        iDoor.PasswordError();
    }
}
