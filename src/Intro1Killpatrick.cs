/*
 * Runs a five-step intro. It waits for loading, shows the first animation after a second, and
 * moves to the next one on each NextAnim call. It loads the tutorial fight at the end, or earlier
 * when the menu button is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intro1Killpatrick : MonoBehaviour 
{
	public GameObject anim1, anim2, anim3, anim4, anim5;
	string iniciaMetodo = "Inicia";


	void Inicia()
	{
		anim1.SetActive(true);
	}

	void OnDisable()
	{
		// Unsubscribes so a disabled intro no longer reacts to input.
		InputManager.Instance.OnInput -= new InputManager.OnInputEvent(PlayerInput);
	}

	IEnumerator Start () 
	{
		while(LoadingManager.Instance.isLoading)
		{
			yield return null;
		}

		Invoke(iniciaMetodo, 1f);
		InputManager.Instance.OnInput += new InputManager.OnInputEvent(PlayerInput);
	}

	void PlayerInput(GlobalValues.PlayerInputs _playerInput)
	{
		switch (_playerInput) {
		case GlobalValues.PlayerInputs.BotonMenu:
			LoadingManager.Instance.Load(GlobalValues.ScenesNames.PeleaTutorial, LoadingManager.LoadingType.Fade);
			break;
		}
	}

	public void NextAnim(int i)
	{
		// Index i hides animation i+1 and shows i+2; 4 loads the tutorial fight; other values do
		// nothing.
		switch (i) {
		case 0:
			anim1.SetActive(false);
			anim2.SetActive(true);
			break;

		case 1:
			anim2.SetActive(false);
			anim3.SetActive(true);
			break;

		case 2:
			anim3.SetActive(false);
			anim4.SetActive(true);
			break;

		case 3:
			anim4.SetActive(false);
			anim5.SetActive(true);
			break;

		case 4:
			LoadingManager.Instance.Load(GlobalValues.ScenesNames.PeleaTutorial, LoadingManager.LoadingType.Fade);
			break;
		}
	}
}
