/*
 * Plays drop and shake animations on three utensil animators, chosen by a phase number, at reduced
 * speeds. A coroutine started on every call puts all three back to speed 1 after 1.2 seconds.
 * Phase 0 drops the first utensil and shakes the other two, phase 1 drops the second and shakes
 * the third, and phase 2 drops only the third.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FondoCocina : MonoBehaviour
{
    public Animator utensilio1, utensilio2, utensilio3;

    const string shakeTrigger = "Shake";
    const string dropTrigger = "Drop";

    public void ActivaUtensilios(int fase)
    {
        StartCoroutine(ShakeUtensilios());

        if (fase == 0)
        {
            utensilio1.speed = 0.6f;
            utensilio1.SetTrigger(dropTrigger);

            utensilio2.speed = 0.7f;
            utensilio2.SetTrigger(shakeTrigger);

            utensilio3.speed = 0.4f;
            utensilio3.SetTrigger(shakeTrigger);
        }
        else if (fase == 1)
        {
            utensilio2.speed = 0.7f;
            utensilio2.SetTrigger(dropTrigger);

            utensilio3.speed = 0.4f;
            utensilio3.SetTrigger(shakeTrigger);
        }
        else if (fase == 2)
        {
            utensilio3.speed = 0.4f;
            utensilio3.SetTrigger(dropTrigger);
        }
    }

    /// <summary>
    /// Each call starts its own copy of this coroutine. With overlapping calls, each copy resets
    /// all three speeds 1.2 s after its own start.
    /// </summary>
    IEnumerator ShakeUtensilios()
    {
        yield return new WaitForSeconds(1.2f);

        utensilio1.speed = utensilio2.speed = utensilio3.speed = 1.0f;
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
