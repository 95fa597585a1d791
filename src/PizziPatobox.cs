/*
 * Tracks whether each glove holds food and parents held food under that glove's transform.
 * AttachFood sets the flag, and the throw, place and drop methods clear it before calling into the
 * glove's first child, passing true for the left glove.
 */
using UnityEngine;

public class PizziPatobox : MonoBehaviour {

	public Transform leftGlove;
	public Transform rightGlove;
	bool ocupadoLeft = false;
	bool ocupadoRight = false;


	public void AttachFood(bool left, Transform food)
	{
		if(left){
			ocupadoLeft = true;
			food.parent = leftGlove;
			food.GetComponent<Food>().CheckRata();
		}
		else{
			ocupadoRight = true;
			food.parent = rightGlove;
			food.GetComponent<Food>().CheckRata();
		}
		// Zeroing localPosition after reparenting puts the food at the glove's pivot.
		food.localPosition = Vector3.zero;
	}

	public bool GetOcupadoLeft()
	{
		return ocupadoLeft;
	}

	public bool GetOcupadoRight()
	{
		return ocupadoRight;
	}

	public void ThrowItemR()
	{
		if(ocupadoRight){
			ocupadoRight = false;
			// Only child 0 is acted on, so the held food must be the glove's first child.
			rightGlove.GetChild (0).GetComponent<Food> ().Lanzame ( false);
		}
	}

	public void ThrowItemL()
	{
		if(ocupadoLeft){
			ocupadoLeft = false;
			leftGlove.GetChild (0).GetComponent<Food> ().Lanzame ( true);
		}
	}

	public void PlaceItemR()
	{
		if(ocupadoRight){
			ocupadoRight = false;
			rightGlove.GetChild (0).GetComponent<Food> ().Sueltame ( false);
		}
	}

	public void PlaceItemL()
	{
		if(ocupadoLeft){
			ocupadoLeft = false;
			leftGlove.GetChild (0).GetComponent<Food> ().Sueltame ( true);
		}
	}

	public void DropFood()
	{
		if(ocupadoLeft){
			ocupadoLeft = false;
			leftGlove.GetChild (0).GetComponent<Food> ().DropMeL();
		}
		if(ocupadoRight){
			ocupadoRight = false;
			rightGlove.GetChild (0).GetComponent<Food> ().DropMeR ();
		}
	}
}
