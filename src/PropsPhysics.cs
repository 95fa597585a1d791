/*
 * Gives a prop a small horizontal push away from the Patobox on trigger contact, and freezes it
 * when it touches layer 9.
 */
using UnityEngine;

public class PropsPhysics : MonoBehaviour 
{
	private const string tag_patobox = "Patobox";
	private const float force = 0.5f;
	private const int layer_obstaculo = 9;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(tag_patobox))
		{
			print ("Trigger patobox");
			Vector3 dir = other.transform.position - this.transform.position;
			// Negated so the push points from the Patobox toward the prop. Because y is zeroed
			// after normalizing, steep contacts give less than 0.5.
			dir = -dir.normalized;
			dir = new Vector3(dir.x, 0, dir.z);
			GetComponent<Rigidbody>().AddForce(dir*force, ForceMode.Impulse);
		}else if(other.gameObject.layer == layer_obstaculo)
		{
			print ("Trigger pared");
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
}
