/*
 * Shakes the fighter's parent container when a block lands: ShakeBlock enables the animator and
 * restarts the shake, and TurnOff disables it again.
 */
using UnityEngine;

public class PatoContainerFight : MonoBehaviour
{
    private Animator myAnimator;
    private const string animShakeBlock = "ShakeBlock";

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    public void ShakeBlock()
    {
        myAnimator.enabled = true;
        // Restarts the ShakeBlock state on layer 0 from time 0, so repeated blocks replay the
        // shake from the beginning.
        myAnimator.Play(animShakeBlock, 0, 0);
    }

    public void TurnOff()
    {
        myAnimator.enabled = false;
    }
}
