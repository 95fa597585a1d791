/*
 * Drives camera shake in two ways: Animator triggers on this object and on a second camera, or a
 * DOTween position shake followed by a Return trigger. It also switches slow motion on and off
 * through the global time scale.
 */
using DG.Tweening;
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	private Animator myAnim;
	private const string shakeString = "Shake";
	private const string returnString = "Return";
	private const string returnCameraString = "ReturnCamera";
	public Animator animCamera2;
	public bool isPatoCamera;

	void Start () 
	{
		myAnim = GetComponent<Animator>();
	}

	public void ActivateShake()
	{
		myAnim.SetTrigger(shakeString);
		// When isPatoCamera is set, only this object's Animator gets the trigger.
		if(!isPatoCamera)
			animCamera2.SetTrigger(shakeString);
	}

	public void ShakeMe()
	{
		Camera.main.DOShakePosition(0.6f, new Vector3(20f, 10f, 0), 20, 90f, true);
		// Fires once the 0.6 s tween ends. Invoke runs on scaled time, so under SlowTime's 0.3
		// scale it waits about 2 s.
		Invoke(returnCameraString, 0.6f);
	}

	void ReturnCamera()
	{
		myAnim.SetTrigger(returnString);
		if(!isPatoCamera)
			animCamera2.SetTrigger(returnString);
	}

	public void SlowTime()
	{
		Time.timeScale = 0.3f;
	}

	public void ReturnTime()
	{
		Time.timeScale = 1f;
	}
}
