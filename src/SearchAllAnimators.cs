/*
 * Pause helper reached through Instance, which the last Awake sets. StopsAnimators finds and
 * caches every scene Animator and sets speed 0 on those not tagged Pausa. PlayAnimators restores
 * speed 1 only on the array cached by the last StopsAnimators call.
 */
using UnityEngine;

public class SearchAllAnimators : MonoBehaviour {

    public static SearchAllAnimators Instance { get; set; }

    public Animator[] animatorsOnScene;

    const string tag_pausa = "Pausa";

    private void Awake()
    {
        Instance = this;
    }

    public void StopsAnimators()
    {
        animatorsOnScene = FindObjectsOfType<Animator>();

        for (int i = 0; i < animatorsOnScene.Length; i++)
        {
            if (!animatorsOnScene[i].CompareTag(tag_pausa))
            {
                animatorsOnScene[i].speed = 0;
            }            
        }
    }

    public void PlayAnimators()
    {
        for (int i = 0; i < animatorsOnScene.Length; i++)
        {
            if (!animatorsOnScene[i].CompareTag(tag_pausa))
            {
                animatorsOnScene[i].speed = 1;
            }            
        }
    }
}
