/*
 * Makes a prop break into its child objects when it is hit. AssignComponents runs from Reset in
 * the editor and again 0.1 s after Start; it gives the prop a collider and an AudioSource and
 * turns each child into a frozen trigger Rigidbody held in pieces. PlayInteractive then removes
 * the prop's collider, plays the break sound on a temporary object, destroys child lights, and
 * frees, detaches, pushes and later destroys each piece. During an active FloorManager minigame it
 * also lowers the remaining count and advances the combo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Breakable : MonoBehaviour, IInteractive {


	#region FRIENDS

	[SerializeField] bool exploded = false;
	[SerializeField] InteractionIcon UI_interactionIcon;
	[SerializeField] public AudioSource myAudio;
	[SerializeField] private AudioSource electricSound;

	/// <summary>
	/// These are static fields, so every Breakable shares one lifetime range for its pieces; each
	/// Start writes 2 and 5 seconds into it.
	/// </summary>
	struct DestroyTimes
	{
		public static float min;
		public static float max;
	}
	#endregion


	#region LOCALS


	const string breakable_tag = "Breakable";
	const string interactive_layerName = "Interactive";
	const string piece_layerName = "Piece";

	[SerializeField] public List<Rigidbody> pieces = new List<Rigidbody>();
	[SerializeField] List<GameObject> myLights = new List<GameObject>();
	/// <summary>
	/// Force and torque are multiplied by an unnormalized offset, so farther pieces are pushed
	/// harder.
	/// </summary>
	float forceMagnitude = 500f;
	float torqueMagnitude = 1000f;
	#endregion


	#region METHODS

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, so the setup exists
	/// before play starts.
	/// </summary>
	void Reset()
	{
		AssignComponents();
	}

	void Start()
	{
		DestroyTimes.min = 2f;
		DestroyTimes.max = 5f;
		StartCoroutine(DelayReference());
	}

	private IEnumerator DelayReference()
	{
		yield return new WaitForSeconds(0.1f);
		AssignComponents();
	}

	#region IInteractive
	public void PlayInteractive(Patobox3DController _patobox)
	{
		UI_interactionIcon.gameObject.SetActive(false);
		if (_patobox != null)
		{
			_patobox.interactiveTouching = null;
		}
		GetComponent<Collider>().enabled = false;

		// AssignComponents adds an AudioSource when one is missing, so props that have been set up
		// take this branch and lose their collider for good.
		if (GetComponent<AudioSource>())
		{
			Destroy(GetComponent<Collider>());
			// The sound plays on its own object at the prop's position, so it keeps playing after
			// the prop is destroyed; that object is removed after 5 s.
			GameObject breakSound = new GameObject("audioPlayer");
			breakSound.transform.position = transform.position;
			AudioSource myAudio = breakSound.AddComponent<AudioSource>();
			myAudio.clip = this.myAudio.clip;
			myAudio.Play();
			// This name test ignores case; such props also play the electricSound clip on a second
			// object.
			if (name.ToLower().Contains("fusible") || name.ToLower().Contains("impresora"))
			{
				GameObject sparkSound = new GameObject("electricSound");
				sparkSound.transform.position = transform.position;
				AudioSource electricSound = sparkSound.AddComponent<AudioSource>();
				electricSound.clip = this.electricSound.clip;
				electricSound.Play();
			}
			Destroy(breakSound, 5f);
		}

		if (myLights.Count > 0)
		{
			for (int j = 0; j < myLights.Count; j++)
			{
				Destroy(myLights[j]);
			}
		}

		for (int i = 0; i < pieces.Count; i++)
		{
			// The complement of FreezeAll has none of the freeze bits set, so the piece can move
			// and rotate freely.
			pieces[i].constraints = ~RigidbodyConstraints.FreezeAll;
			// The event goes out once per break, with the first piece.
			if (i == 0 && GetComponent<EventObject>() != null)
			{
				GetComponent<EventObject>().SentEvent();
			}
			// Pushes are horizontal only. Example: piece (3,2,0), player (0,1,0) gives direction
			// (3,0,0) and force (1500,0,0). The piece is higher, so elevation is -1 and torque is
			// (0,0,-3000).
			// With no player (a rolling object broke it) pieces are pushed away from the prop itself.
			Vector3 origin = _patobox != null ? _patobox.transform.position : transform.position;
			Vector3 direction = pieces[i].transform.position - origin;

			// This is 1 when the piece is at or below the push origin and -1 when it is above; it
			// flips the sign of the torque.
			float elevation = pieces[i].transform.position.y <= origin.y ? 1 : -1;
			direction = new Vector3(direction.x, 0, direction.z);


			pieces[i].AddForce(direction * forceMagnitude);
			pieces[i].AddTorque(new Vector3(direction.z, direction.y, direction.x) * torqueMagnitude * elevation);

			exploded = true;

			pieces[i].transform.SetParent(null);
			pieces[i].GetComponent<Collider>().isTrigger = false;
			Destroy(pieces[i].gameObject, Random.Range(DestroyTimes.min, DestroyTimes.max));
			// Vibrates at strength 10 on the side matching punchedLeft and 0 on the other for 0.1
			// s, once for each piece.
			InputManager.Instance.VibrateForSeconds((InputManager.Instance.punchedLeft ? 10f : 0f), (InputManager.Instance.punchedLeft ? 0f : 10f), 0.1f);

			// When the last child has been detached, the empty prop object itself is destroyed.
			if (transform.childCount <= 0)
			{
				Destroy(gameObject);
			}
		}


		if (FloorManager.Instance != null && FloorManager.Instance.minigameIsActive)
		{
			FloorManager.Instance.breakableCount--;
			FloorManager.Instance.leftToBreakAnim.SetTrigger("increase");
			FloorManager.Instance.comboCount++;
			FloorManager.Instance.comboTimer = FloorManager.Instance.maxComboTime;

			if (FloorManager.Instance.comboCount >= 2)
			{
				// Pitch rises with the combo: a combo of 2 gives 1.1 and a combo of 3 gives 1.2.
				FloorManager.Instance.cheers.pitch = 0.9f + FloorManager.Instance.comboCount * 0.1f;
				FloorManager.Instance.cheers.Play();
				FloorManager.Instance.comboAnim.SetTrigger("highlight");
				FloorManager.Instance.ongoingCombo = true;
			}

		}
	}

	/// <summary>
	/// Changes the icon only when its shown state differs from _value, so repeated calls with the
	/// same value do nothing.
	/// </summary>
	public void InteractMsg(bool _value, Patobox3DController _patobox)
	{
		if (_value)
		{
			if (!UI_interactionIcon.gameObject.activeSelf)
			{
				UI_interactionIcon.SetIcon(GlobalValues.TypeOfInteractive.Breakables);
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
	public void InteractionEnd()
	{

	}

	#endregion

	public void AssignComponents()
	{
		if (GetComponent<Collider>() == null)
		{
			gameObject.AddComponent<BoxCollider>();
		}
		gameObject.GetComponent<BoxCollider>().isTrigger = false;


		if (GetComponent<AudioSource>() == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
		myAudio = GetComponent<AudioSource>();
		myAudio.playOnAwake = false;

		// Pieces are gathered only once; a list filled in the inspector or by an earlier run is
		// kept as it is.
		if (pieces.Count <= 0)
		{

			for (int i = 0; i < transform.childCount; i++)
			{

				if (transform.GetChild(i).GetComponent<Rigidbody>() == null)
				{
					transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
				}

				if (transform.GetChild(i).GetComponent<BoxCollider>() == null)
				{
					transform.GetChild(i).gameObject.AddComponent<BoxCollider>();
				}

				transform.GetChild(i).gameObject.GetComponent<BoxCollider>().isTrigger = true;

				transform.GetChild(i).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				transform.GetChild(i).GetComponent<Rigidbody>().useGravity = true;

				if (transform.GetChild(i).GetComponent<Rigidbody>())
				{
					pieces.Add(transform.GetChild(i).GetComponent<Rigidbody>());
					// pieces started empty and gains one entry per child, so pieces[i] is child i
					// here.
					pieces[i].gameObject.layer = LayerMask.NameToLayer(piece_layerName);
				}
				if (transform.GetChild(i).GetComponent<Light>())
				{
					myLights.Add(transform.GetChild(i).gameObject);
				}
			}
		}

		// FindObjectsOfTypeAll also returns inactive objects; the first one tagged InteractionIcon
		// is kept, and the large jump of i ends the loop.
		InteractionIcon[] foundIcons = Resources.FindObjectsOfTypeAll<InteractionIcon>();
		for (int i = 0; i < foundIcons.Length; i++)
		{
			if (foundIcons[i].CompareTag("InteractionIcon"))
			{
				UI_interactionIcon = foundIcons[i];
				i += foundIcons.Length + 1;
			}
		}

		tag = breakable_tag;
		gameObject.layer = LayerMask.NameToLayer(interactive_layerName);

	}


	#endregion




}
