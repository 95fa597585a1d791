/*
 * Passes an index up to the parent Intro1Killpatrick to advance its sequence.
 */
using UnityEngine;

public class AvisaIntro : MonoBehaviour 
{
	public void AvisaPadre(int i)
	{
		transform.parent.GetComponent<Intro1Killpatrick>().NextAnim(i);
	}
}
