/*
 * Pushes and spins a rolling object away from the player on interaction. On impact it breaks
 * Breakable and SplitMeshIntoTriangles objects, passing them the last player who pushed it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SillaRodante : MonoBehaviour, IInteractive 
{
	[SerializeField]
	private Rigidbody rb;
	private float forceMagnitude = 500f;
	private float torqueMagnitude = 1000f;
	private float minBreakVelocity = 0.1f;
	private AudioSource myAudio;
	[SerializeField]
	private AudioClip[] ballSounds;
	private Patobox3DController patobox;


	void Start () 
	{
		myAudio = GetComponent<AudioSource>();
	}

	public void PlayInteractive(Patobox3DController _patobox)
	{
		if(_patobox != null)
		{
			_patobox.interactiveTouching = null;
		}
		// Kept for OnCollisionEnter. It is null until the first interaction, and until then null
		// is passed to whatever this breaks.
		this.patobox = _patobox;

		if(_patobox.punching)
			return;

		// The offset isn't normalized, so the push grows with horizontal distance; the spin flips
		// direction when the object sits above the player.
		Vector3 dir = transform.position - _patobox.transform.position;
		float val = (transform.position.y <= _patobox.transform.position.y)? 1 : -1;
		dir = new Vector3(dir.x, 0, dir.z);
		rb.AddForce(dir*forceMagnitude);
		rb.AddTorque(Vector3.up*torqueMagnitude*val);
		if(myAudio.isPlaying)
		{
			myAudio.Stop();
		}
		myAudio.Play();
		StartCoroutine(DelayedNullification());
	}

	public void InteractMsg(bool _value, Patobox3DController _patobox){}

	public void InteractionEnd()
	{}

	IEnumerator DelayedNullification()
	{
		// Clears the player's touching reference again 0.1 s later.
		yield return new WaitForSeconds(0.1f);
		patobox.interactiveTouching = null;
	}

	void OnCollisionEnter(Collision col)
	{
		if(rb.velocity.magnitude >= minBreakVelocity)
		{
			Breakable breakable = col.gameObject.GetComponent<Breakable>();
			if(breakable)
			{
				breakable.PlayInteractive(patobox);
				// Ignoring that collider stops repeat hits on it.
				Physics.IgnoreCollision(GetComponent<Collider>(), col.collider);
			}

			SplitMeshIntoTriangles triangles = col.gameObject.GetComponent<SplitMeshIntoTriangles>();
			if(triangles)
			{
				triangles.PlayInteractive(patobox);
				Physics.IgnoreCollision(GetComponent<Collider>(), col.collider);
			}
		}
		// Both names must contain billar in any letter case, and ballSounds needs at least two
		// clips.
		if(name.ToLower().Contains("billar") && col.gameObject.name.ToLower().Contains("billar"))
		{
			myAudio.clip = ballSounds[1];
			if(myAudio.isPlaying)
			{
				myAudio.Stop();
			}
			myAudio.Play();
		}
	}
}
