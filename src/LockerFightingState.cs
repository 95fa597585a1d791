/*
 * Fighting state variant with an extra locker animator and empty Start and Update.
 */
using UnityEngine;
using DG.Tweening;

public class LockerFightingState : FightingState
{
    public Animator lockerAnim;

    private void Start()
    {

    }

    private void Update()
    {

    }
}
