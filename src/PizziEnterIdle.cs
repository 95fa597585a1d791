/*
 * Calls pizzi.ProcesaCombo each time the animator enters this behaviour's state.
 */
using UnityEngine;

public class PizziEnterIdle : StateMachineBehaviour {

	public Pizzicanatra pizzi;
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		pizzi.ProcesaCombo ();
	}
}
