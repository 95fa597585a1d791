/*
 * Loads the menu scene directly by its enum name, with no loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour 
{
	public void NextScene()
	{
		SceneManager.LoadScene(GlobalValues.ScenesNames.Menu.ToString());
	}
}
