/*
 * Entering the attached animator state triggers ProcesaCombo on the referenced kilPatrick object.
 */
using UnityEngine;

public class KillEnterIdle : StateMachineBehaviour {

	public KilPatrickIntro kilPatrick;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        kilPatrick.ProcesaCombo();
    }
}
