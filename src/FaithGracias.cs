/*
 * Fades to white on start, then after five seconds loads the splash screen with a fade.
 */
using UnityEngine;

public class FaithGracias : MonoBehaviour 
{
	public IntroManager iManager;

	void Start () 
	{
		iManager.FadeToWhite();
		Invoke("CargaInicio", 5f);
	}

	void CargaInicio()
	{
		LoadingManager.Instance.Load(GlobalValues.ScenesNames.SplashScreen, LoadingManager.LoadingType.Fade);
	}
	
	void Update () 
	{
	}
}
