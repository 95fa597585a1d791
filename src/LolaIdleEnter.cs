using UnityEngine;

/// <summary>
/// Animator state callback that resumes the combo whenever the idle state is entered.
/// </summary>
public class LolaIdleEnter : StateMachineBehaviour
{
    public Lola_Pizzicanatra lola;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        lola.ContinuaCombo();
    }

}
