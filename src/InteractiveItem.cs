/*
 * Handles a pickup that is collected either by a punch or by touching it. Collide items load the
 * saved duck count, bob and spin in Update, and are collected when the Patobox-tagged object
 * enters their trigger. Punch items are collected in PlayInteractive, which also grants the card
 * key. Both paths end in ShowGetItemMsg, which fills the shared item message, updates the saved
 * count and the danger room, and destroys the item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class InteractiveItem : MonoBehaviour, IInteractive
{


	#region INTERFACES
	public Sprite tokenSprite;
	[SerializeField] InteractionIcon UI_interactionIcon;
	public enum CollectMode
	{
		Punch,
		Collide
	}
	#endregion

	#region LOCALS

	[SerializeField] CollectMode collectMode;
	[SerializeField] GameObject getItemMsg;


	const string singularArticle = "A ";
	const string trigger_next = "next";
	const string tag_patobox = "Patobox";
	const string name_token = "token";
	const string name_dangerRoom = "DangerRoom";

	public static int ducksCollected;
	[SerializeField] GlobalValues.ItemName itemName;
	string screenName;
	Patobox3DController patobox;
	#endregion

	#region PRIVATE
	float speed = 2f;
	float amplitude = 1f;
	float x;
	float initialHeight;

	#endregion


	#region METHODS

	// Use this for initialization
	void Start()
	{
		// Only CardKey and Token get a screenName, and ShowGetItemMsg reads it.
		switch (itemName)
		{
			case (GlobalValues.ItemName.CardKey):
				screenName = "CARD KEY";
				break;

			case (GlobalValues.ItemName.Token):
				screenName = "TOKEN";
				break;
		}
		// Only Collide items run AssignComponents, so Punch items need the icon and message set in
		// the inspector.
		if (collectMode == CollectMode.Collide)
		{
			initialHeight = transform.position.y;
			PatitoCollectible.ducksCollected = PlayerPrefs.GetInt("DucksCollected");
			StartCoroutine(DelayReference());
		}
	}

	private IEnumerator DelayReference()
	{
		yield return new WaitForSeconds(0.1f);
		AssignComponents();
	}

	void Update()
	{
		if (collectMode == CollectMode.Collide)
		{
			// Wraps the phase back to 0 before it passes 2π; at speed 2 one bob takes about 3.1 s,
			// and the item spins 40 degrees per second.
			if (x >= 2f * Mathf.PI - speed * Time.deltaTime)
			{
				x = 0f;
			}
			else
			{
				x += speed * Time.deltaTime;
			}
			transform.Rotate(0f, speed * Time.deltaTime * 20f, 0f);
			// Height swings between initialHeight - 1 and initialHeight + 1.
			transform.position = new Vector3(transform.position.x, initialHeight + Mathf.Sin(x) * amplitude, transform.position.z);
		}
	}
	#region INTERFACEMThODS
	public void PlayInteractive(Patobox3DController _patobox)
	{
		if (collectMode != CollectMode.Punch)
		{
			return;
		}
		patobox = _patobox;
		// This name test ignores case; haveCardKey is what a Locked InteractiveDoor checks.
		if (name.ToLower().Contains("card"))
		{
			patobox.haveCardKey = true;
		}
		ShowGetItemMsg();
		if (GetComponent<EventObject>() != null)
		{
			GetComponent<EventObject>().SentEvent();
		}
		UI_interactionIcon.gameObject.SetActive(false);
	}

	public void InteractMsg(bool _value, Patobox3DController _patobox)
	{
		if (collectMode == CollectMode.Collide)
		{
			return;
		}

		if (_value)
		{
			if (!UI_interactionIcon.gameObject.activeSelf)
			{
				UI_interactionIcon.SetIcon(GlobalValues.TypeOfInteractive.Document);
				UI_interactionIcon.gameObject.SetActive(true);
			}
		}
		else
		{
			if (UI_interactionIcon.gameObject.activeSelf)
			{
				UI_interactionIcon.gameObject.SetActive(false);
			}
		}
	}
	#endregion
	void OnTriggerEnter(Collider col)
	{
		if (collectMode == CollectMode.Collide && col.CompareTag(tag_patobox))
		{
			patobox = col.GetComponent<Patobox3DController>();
			ShowGetItemMsg();
		}
	}

	void ShowGetItemMsg()
	{
		// Gives the player the message's animator if it has none yet.
		if (patobox.getItemMsgAnim == null)
		{
			patobox.getItemMsgAnim = getItemMsg.GetComponent<Animator>();
		}
		getItemMsg.SetActive(true);
		getItemMsg.GetComponent<Animator>().SetTrigger(trigger_next);
		string articleTxt = string.Empty;
		// Names ending in S get no article, while TOKEN becomes "YOU GOT A TOKEN".
		if (screenName.Substring(screenName.Length - 1) == "S")
		{
			articleTxt = "YOU GOT " + screenName;
		}
		else
		{
			articleTxt = "YOU GOT " + singularArticle + screenName;
		}

		// Child 2's first child holds the text and child 1 holds the image, so the layout of
		// getItemMsg must match.
		getItemMsg.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = articleTxt;
		if (GetComponent<SpriteRenderer>())
		{
			getItemMsg.transform.GetChild(1).GetComponent<Image>().sprite = GetComponent<SpriteRenderer>().sprite;
		}
		patobox.interactiveTouching = null;

		// Unlike the card test, this test is case-sensitive; tokens add one to the saved
		// DucksCollected and show tokenSprite.
		if (name.Contains(name_token))
		{
			PlayerPrefs.SetInt("DucksCollected", ++PatitoCollectible.ducksCollected);
			getItemMsg.transform.GetChild(1).GetComponent<Image>().sprite = tokenSprite;
		}

		// A card taken inside an object named DangerRoom removes the searchlights at once and
		// turns the room lights on.
		if (transform.parent != null && transform.parent.name == name_dangerRoom && name.ToLower().Contains("card"))
		{

			DestroyImmediate(InteractiveRoom.Instance.searchlights);
			InteractiveRoom.Instance.LightsOn();
		}

		Destroy(gameObject);
	}

	public void InteractionEnd()
	{

	}

	public void AssignComponents()
	{
		// Takes the first InteractionIcon found, without the tag check the other interactives use.
		if (UI_interactionIcon == null)
		{
			InteractionIcon[] foundIcons = Resources.FindObjectsOfTypeAll<InteractionIcon>();
			UI_interactionIcon = foundIcons[0];
		}

		if (getItemMsg == null)
		{
			// Inactive objects are found too. The first one tagged ItemGet is used.
			ItemGetSound[] allTxt = Resources.FindObjectsOfTypeAll<ItemGetSound>();
			foreach (ItemGetSound txt in allTxt)
			{
				if (txt.CompareTag("ItemGet"))
				{
					getItemMsg = txt.gameObject;
					return;
				}
			}
		}
	}
	#endregion
}
