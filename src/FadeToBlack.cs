/*
 * On each enable, fades its sprite from transparent white to opaque over timeToBlack, holds for
 * timeStill, fades out over timeToFade, and then deactivates its parent, which must exist.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeToBlack : MonoBehaviour
{
    public float timeToBlack;
    public float timeStill;
    public float timeToFade;

    SpriteRenderer image;


    private void Awake()
    {
        image = GetComponent<SpriteRenderer>();
    }

    void OnEnable ()
    {
        image.color = new Color(1, 1, 1, 0);

        image.DOFade(1, timeToBlack).OnComplete(() =>
        {
            Invoke("FadeB", timeStill);
        });
	}

    void FadeB() {
        image.DOFade(0, timeToFade).OnComplete(() =>
        {
            transform.parent.gameObject.SetActive(false);
        });
    }
}
