/*
 * Runs a door as a small state machine keyed on state. Close and Open swap on each interaction,
 * but only while the animator rests in DoorStill or DoorOpen, so a press during a swing does
 * nothing. A Locked door opens once the player has the card key, and an Unlocked door opens on the
 * next press. Both then become StayUnlocked with the collider off, after which InteractMsg ignores
 * the player. PassLock opens the password canvas, and PasswordOK turns the door Unlocked. Setup
 * waits one second after Start, so fields such as myAudio and passSystem stay unset until then.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InteractiveDoor : MonoBehaviour, IInteractive
{
	public bool haveTwin = false;
	public GlobalValues.DoorState state;
	[SerializeField] private InteractionIcon UI_interactionIcon;
	#region PRIVATE
	[SerializeField] private Animator doorAnimator;
	/// <summary>
	/// Holds the last value given to InteractMsg; EditMsg uses it to decide whether to bring the
	/// icon back.
	/// </summary>
	private bool interactLastValue;
	private Patobox3DController patoboxController;

	[SerializeField] private GameObject passWordCanvas;
	private PasswordSystem passSystem;
	public int[] passwordCodes;

	/// <summary>
	/// An optional second door animator that receives the open trigger, never the close one.
	/// </summary>
	[SerializeField] private Animator brotherDoor;


	const string param_openDoor = "OpenDoor";
	const string param_closeDoor = "CloseDoor";
	const string param_gyroDoor = "GyroDoor";

	const string state_still = "DoorStill";
	const string state_open = "DoorOpen";

	private AudioSource myAudio;

	[SerializeField] private AudioClip openDoor;
	[SerializeField] private AudioClip closeDoor;
	[SerializeField] private AudioClip unlockDoor;
	[SerializeField]
	private GameObject cardKeyNeeded;

	#endregion
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(DelayStart());

	}

	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(1f);
		doorAnimator = GetComponent<Animator>();
		AssignComponents();
		if(state == GlobalValues.DoorState.PassLock)
		{
			// The canvas's first child is expected to hold the PasswordSystem, which matches how
			// AssignComponents finds the canvas as the parent of a PasswordSystem.
			passSystem = passWordCanvas.transform.GetChild(0).GetComponent<PasswordSystem>();
		}
		interactLastValue = false;

		if (GetComponent<AudioSource>())
		{
			myAudio = GetComponent<AudioSource>();
		}
	}

	#region IInteractive
	public void PlayInteractive(Patobox3DController _patobox)
	{
		patoboxController = _patobox;
		switch (state)
		{
			case GlobalValues.DoorState.Close:
				{
					if (doorAnimator.GetCurrentAnimatorStateInfo(0).IsName(state_still))
					{
						// Stops a running EditMsg so it does not re-show the icon after this
						// change.
						StopAllCoroutines();

						doorAnimator.SetTrigger(param_openDoor);
						if (brotherDoor != null)
						{
							brotherDoor.SetTrigger(param_openDoor);
						}
						state = GlobalValues.DoorState.Open;
						myAudio.clip = openDoor;
						// Stopping first makes the new clip start from the beginning even if
						// another clip was playing.
						if (myAudio.isPlaying)
							myAudio.Stop();
						myAudio.Play();
					}
				}
				break;

			case GlobalValues.DoorState.Open:
				{
					if (doorAnimator.GetCurrentAnimatorStateInfo(0).IsName(state_open))
					{
						StopAllCoroutines();

						doorAnimator.SetTrigger(param_closeDoor);
						state = GlobalValues.DoorState.Close;
						myAudio.clip = closeDoor;
						if (myAudio.isPlaying)
							myAudio.Stop();
						myAudio.Play();
					}

				}
				break;

			case GlobalValues.DoorState.Locked:
				{
					if (_patobox.haveCardKey)
					{
						StopAllCoroutines();

						doorAnimator.SetTrigger(param_openDoor);
						if (brotherDoor != null)
						{
							brotherDoor.SetTrigger(param_openDoor);
						}
						state = GlobalValues.DoorState.StayUnlocked;
						GetComponent<BoxCollider>().enabled = false;
						myAudio.clip = unlockDoor;
						if (myAudio.isPlaying)
							myAudio.Stop();
						myAudio.Play();
						UI_interactionIcon.gameObject.SetActive(false);
					}
					else
					{
						// Turning the message off and on again restarts it even if it is already
						// showing.
						cardKeyNeeded.SetActive(false);
						cardKeyNeeded.SetActive(true);
					}
				}
				break;

			case GlobalValues.DoorState.Unlocked:
				{
					if (doorAnimator.GetCurrentAnimatorStateInfo(0).IsName(state_still))
					{
						StopAllCoroutines();

						doorAnimator.SetTrigger(param_openDoor);
						state = GlobalValues.DoorState.StayUnlocked;
						GetComponent<BoxCollider>().enabled = false;
						UI_interactionIcon.gameObject.SetActive(false);
						myAudio.clip = unlockDoor;
						if (myAudio.isPlaying)
							myAudio.Stop();
						myAudio.Play();
					}
				}
				break;

			case GlobalValues.DoorState.PassLock:
				{
					StartPasswordSystem();
				}
				break;
		}
	}

	public void InteractMsg(bool _value, Patobox3DController _patobox)
	{
		interactLastValue = _value;
		// A StayUnlocked door shows no icon; the value is still stored first.
		if (state == GlobalValues.DoorState.StayUnlocked)
		{
			return;
		}

		if (_value)
		{

			if (!UI_interactionIcon.gameObject.activeSelf)
			{
				UI_interactionIcon.SetIcon(GlobalValues.TypeOfInteractive.Document);
				// The icon stays hidden while the card-key message is on screen.
				if (cardKeyNeeded != null)
				{
					if (!cardKeyNeeded.activeSelf)
						UI_interactionIcon.gameObject.SetActive(true);
				}
				else
				{
					UI_interactionIcon.gameObject.SetActive(true);
				}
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
	public void InteractionEnd()
	{

	}
	#endregion

	/// <summary>
	/// The door becomes Unlocked rather than open, so the player still has to press again to open
	/// it.
	/// </summary>
	public void PasswordOK()
	{
		state = GlobalValues.DoorState.Unlocked;
		passSystem.enabled = false;
		passWordCanvas.SetActive(false);
		patoboxController.enabled = true;

	}
	/// <summary>
	/// Closes the password canvas and gives control back, leaving the door in PassLock.
	/// </summary>
	public void PasswordError()
	{
		passSystem.enabled = false;
		passWordCanvas.SetActive(false);
		patoboxController.enabled = true;
	}

	void StartPasswordSystem()
	{
		patoboxController.enabled = false;
		passWordCanvas.SetActive(true);
		passSystem.SetDoor(passwordCodes, this);
		passSystem.enabled = true;
	}

	/// <summary>
	/// Hides the icon for one second, then shows it again only if the last InteractMsg value was
	/// true.
	/// </summary>
	IEnumerator EditMsg(string _txt)
	{
		UI_interactionIcon.gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		UI_interactionIcon.gameObject.SetActive(interactLastValue);
	}

	public void AssignComponents()
	{
		// Clearing first forces the search every time, which replaces any icon set in the
		// inspector.
		UI_interactionIcon = null;

		if (UI_interactionIcon == null)
		{
			InteractionIcon[] foundIcons = Resources.FindObjectsOfTypeAll<InteractionIcon>();
			for (int i = 0; i < foundIcons.Length; i++)
			{
				if (foundIcons[i].CompareTag("InteractionIcon"))
				{
					UI_interactionIcon = foundIcons[i];
					i += foundIcons.Length + 1;
				}
			}
		}
		if(state == GlobalValues.DoorState.PassLock)
		{
			if (passWordCanvas == null)
			{
				PasswordSystem[] foundPass = Resources.FindObjectsOfTypeAll<PasswordSystem>();
				// Takes the parent of the first PasswordSystem found, inactive ones included; at
				// least one must exist.
				passWordCanvas = foundPass[0].transform.parent.gameObject;
			}
		}
		// Searches every loaded object, inactive ones too, for the first one tagged CardKeyNeeded;
		// the jump of i ends the loop.
		if (cardKeyNeeded == null && state == GlobalValues.DoorState.Locked)
		{
			GameObject[] gameObjects = Resources.FindObjectsOfTypeAll<GameObject>();
			for (int i = 0; i < gameObjects.Length; i++)
			{
				if (gameObjects[i].CompareTag("CardKeyNeeded"))
				{
					cardKeyNeeded = gameObjects[i];
					i += gameObjects.Length + 1;
				}
			}
		}

	}
}
