/*
 * Alternates its renderer between the assigned sprite and the sprite it started with, waiting a
 * random whole 1 to 14 seconds before each swap.
 */
using UnityEngine;

public class GenteEscenario : MonoBehaviour
{
    public Sprite sprite;

    Sprite originalSprite;

    SpriteRenderer myRenderer;

	// Use this for initialization
	void Awake ()
    {
        myRenderer = GetComponent<SpriteRenderer>();
        originalSprite = myRenderer.sprite;

        Invoke("AnimaCara", Random.Range(1,15));
	}
	
	void AnimaCara() {
        myRenderer.sprite = sprite;

        Invoke("RegresaCara", Random.Range(1, 15));
    }

    void RegresaCara() {

        myRenderer.sprite = originalSprite;

        Invoke("AnimaCara", Random.Range(1, 15));
    }
}
