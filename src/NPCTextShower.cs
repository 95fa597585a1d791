/*
 * Shows a speech bubble when the Patobox enters the trigger, using one of three child texts: the
 * first one the first time, a random one afterwards. It can also copy the Patobox rotation each
 * frame.
 */
using System;
using UnityEngine;

public class NPCTextShower : MonoBehaviour 
{
	private const string tag_patobox = "Patobox";

	public Animator globo;
	[SerializeField]
	private bool lookAtCamera;

	private GameObject[] textos;
	private bool firstTime;
	private int random;
	private Transform patobox;

	void Start () 
	{
		textos = new GameObject[3];
		firstTime = true;
		// The bubble needs at least three children; the first three become the texts.
		textos[0] = globo.transform.GetChild(0).gameObject;
		textos[1] = globo.transform.GetChild(1).gameObject;
		textos[2] = globo.transform.GetChild(2).gameObject;

		patobox = GameObject.FindGameObjectWithTag(tag_patobox).transform;
	}

	void Update () 
	{
		if(lookAtCamera)
		{
			transform.rotation = patobox.rotation;
		}
	}

	void TurnOnRandomText()
	{
		if(firstTime)
		{
			random = 0;
			firstTime = false;
		}else{
			random = UnityEngine.Random.Range(0, 3);
		}

		for (int i = 0; i < textos.Length; i++) {
			textos[i].SetActive(false);
		}
		textos[random].SetActive(true);
	}

	void OnTriggerEnter(Collider col)
	{
		// The text is reshuffled when any collider enters, not only the Patobox; only the Show
		// trigger is filtered.
		TurnOnRandomText();

		if(col.gameObject.tag == tag_patobox)
		{
			globo.SetTrigger("Show");
		}
		print ("Show");
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == tag_patobox)
		{
			globo.SetTrigger("Gone");
		}
		print ("Gone");
	}
}
