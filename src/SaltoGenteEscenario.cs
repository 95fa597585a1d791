/*
 * Makes the crowd Animators on its direct children, gathered at Awake, jump in a shuffled order at
 * random moments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaltoGenteEscenario : MonoBehaviour
{
    List<Animator> animators;
    List<Animator> dummyAnimators;

    private void Awake()
    {
        animators = new List<Animator>();
        dummyAnimators = new List<Animator>();

        foreach (Transform child in transform)
        {

            animators.Add(child.GetComponent<Animator>());
        }

    }

    private void OnEnable()
    {
    }

    public void AnimaGente() {
        RandomizeList();

        dummyAnimators.Clear();

        for(int i = 0; i < animators.Count; i++) {

            dummyAnimators.Add(animators[i]);

            // Each pass queues one AnimaSalto after 0.1 to 3.7 seconds; the queue decides which
            // animator jumps, not which delay fires first.
            Invoke("AnimaSalto", Random.Range(0.1f, 3.7f));
        }
    }

    void AnimaSalto()
    {
        // Triggers the front of the shuffled copy and removes it, so the n scheduled calls use up
        // the n animators in shuffled order.
        dummyAnimators[0].SetTrigger("Salta");

        dummyAnimators.RemoveAt(0);
    }

    IEnumerator RealAnima()
    {

        for (int i = 0; i < animators.Count; i++)
        {

            animators[i].SetTrigger("Salta");

            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }

    void RandomizeList()
    {

        for (int i = 0; i < animators.Count; i++)
        {
            var temp = animators[i];

            int randomIndex = Random.Range(i, animators.Count);

            animators[i] = animators[randomIndex];
            animators[randomIndex] = temp;
        }
    }

}
