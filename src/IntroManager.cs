/*
 * Forces the black Image fully opaque in Awake and fades it to transparent over 1.5 seconds;
 * FadeToBlack tweens it back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour {

    public Image fondoNegro;
    public bool exploration;

    void Awake()
    {
        fondoNegro.color = new Color(0, 0, 0, 1);

        FadeToWhite();
    }

    public void FadeToWhite()
    {
        fondoNegro.DOFade(0, 1.5f);
    }

    public void FadeToBlack()
    {
        fondoNegro.DOFade(1, 1.5f);
    }
}
