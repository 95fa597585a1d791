/*
 * Reports whether a joystick of the requested type is connected. It matches a fixed name fragment
 * against the joystick names Unity reports and writes the outcome to a debug text. Each enum value
 * maps to exactly one fragment. The match is a substring test, so any reported name that contains
 * the fragment counts.
 */
using UnityEngine;
using UnityEngine.UI;


public class JoystickCheck : MonoBehaviour
{

    private string[] joysticks;
    private string joystickList;
    public Text debugText;

    public enum Joystick
    {
        Xbox360,
        PSVita,
        PS3,
        PS4,
        Joy_Con
    }

    public bool CheckForJoystick(Joystick _joystick)
    {
        // The names are re-read on every call, so a controller plugged in or removed between calls
        // is seen.
        joysticks = Input.GetJoystickNames();
        string joystickToCheck = string.Empty;

        switch (_joystick)
        {
            case Joystick.Xbox360:
                joystickToCheck = "XBOX 360";
                break;
            case Joystick.PSVita:
                joystickToCheck = "PS Vita";
                break;
            case Joystick.PS3:
                joystickToCheck = "DualShock 3";
                break;
            case Joystick.PS4:
                joystickToCheck = "DualShock 4";
                break;
            case Joystick.Joy_Con:
                joystickToCheck = "Joy-Con";
                break;
        }

        // Every return path below overwrites this default text.
        debugText.text = "No joysticks found. Reached the end of the function";

        // Unity reports disconnected slots as empty names; the list counts as empty only when every
        // slot is, and empty names simply fail the match below.
        if (joysticks.Length == 0 || System.Array.TrueForAll(joysticks, string.IsNullOrEmpty))
        {
            debugText.text = "No joysticks found";
            
            return false;
        }
        else
        {
            joystickList = "Joysticks connected: ";


            // Just to list the ones connected.
            foreach (string JoystickName in joysticks)
            {
                joystickList += JoystickName + "; ";
            }

            foreach (string joystickName in joysticks)
            {
                // This is a case-sensitive substring test, so a reported name such as "Controller
                // (XBOX 360 For Windows)" would match Xbox360.
                if (joystickName.Contains(joystickToCheck))
                {
                    debugText.text = "Checked for " + joystickToCheck + " and found it!";
                    return true;
                }

            }
            debugText.text = "No joysticks found";
            return false;
        }
    }

}
