/*
 * Holds the loading screen's renderers and animators and tracks whether its animation is running
 * through two setters. It also fills three panel renderers according to the scene being left,
 * either with random picks from the sprite arrays or with fixed sets from VinetasData.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class LoadingSceneReferences : MonoBehaviour 
{
	public SpriteRenderer sr_lastScene;
	public SpriteRenderer sr_nextScene;

	public Sprite[] vinetasSpriteA;
	public Sprite[] vinetasSpriteB;
	public Sprite[] vinetasSpriteD;

	public Animator loadingAnimator;
	public Animator loadingTextAnimator;
	public bool isAnimating;

	public VinetasData vinetaFloor1;
	public VinetasData vinetaPizzi;

	[SerializeField]
	private SpriteRenderer vinetaA;
	[SerializeField]
	private SpriteRenderer vinetaB;
	[SerializeField]
	private SpriteRenderer vinetaD;

	public void EndAnimating()
	{
		isAnimating = false;
	}

	public void StartAnimating()
	{
		isAnimating = true;
	}

	public void AddVinetas(string _actualSceneName)
	{
		// The name must match a ScenesNames member exactly, or Enum.Parse throws; scenes without a
		// case leave the panels unchanged.
		GlobalValues.ScenesNames actualScene = (GlobalValues.ScenesNames)Enum.Parse(typeof(GlobalValues.ScenesNames), _actualSceneName);

		switch(actualScene)
		{
		// Menu and LockerTutorial get random panels. Intro2 and Denscity_Floor1Base get fixed sets.
		case GlobalValues.ScenesNames.Menu:
			vinetaA.sprite = RandomSprite('A');
			vinetaB.sprite = RandomSprite('B');
			vinetaD.sprite = RandomSprite('D');
			break;
		case GlobalValues.ScenesNames.LockerTutorial:
			vinetaA.sprite = RandomSprite('A');
			vinetaB.sprite = RandomSprite('B');
			vinetaD.sprite = RandomSprite('D');
			break;
		case GlobalValues.ScenesNames.Intro2:
			vinetaA.sprite = vinetaFloor1.vinetaA;
			vinetaB.sprite = vinetaFloor1.vinetaB;
			vinetaD.sprite = vinetaFloor1.vinetaD;
			break;
		case GlobalValues.ScenesNames.Denscity_Floor1Base:
			vinetaA.sprite = vinetaPizzi.vinetaA;
			vinetaB.sprite = vinetaPizzi.vinetaB;
			vinetaD.sprite = vinetaPizzi.vinetaD;
			break;
		}
	}

	private Sprite RandomSprite(char _value)
	{
		// Range with int bounds excludes the maximum, so only indices 0 to 2 are used; each array
		// needs at least three sprites.
		int rand = UnityEngine.Random.Range(0,3);

		switch(_value)
		{
		case 'A':
			return vinetasSpriteA[rand];
		case 'B':
			return vinetasSpriteB[rand];
		case 'D':
			return vinetasSpriteD[rand];
		}

		// Any letter other than A, B or D yields no sprite.
		return null;
	}
}
