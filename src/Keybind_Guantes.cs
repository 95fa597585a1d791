/*
 * Forwards its two public calls to the assigned KeybindManager's ApagarBoton and
 * DetenerAnimaciones.
 */
using UnityEngine;

public class Keybind_Guantes : MonoBehaviour {
	public KeybindManager keybindController;

	public void AnimacionApagarBoton()
	{
		keybindController.ApagarBoton();
	}

	public void VolverAIdle()
	{
		keybindController.DetenerAnimaciones ();
	}
}
