/*
 * Holds empty PlayInteractive and InteractMsg methods; the class does not implement IInteractive.
 */
using UnityEngine;

public class InteractiveNPC : MonoBehaviour {


	#region METHODS
	public void PlayInteractive(Patobox3DController _patobox)
	{
	}

	public void InteractMsg(bool _value, Patobox3DController _patobox)
	{
	}
	#endregion
}
