/*
 * On each enable, shuffles its direct child flashes and switches them on one at a time, 0.1 to 0.3
 * seconds apart. After a delay scaled by their count, it turns all of them off and then
 * deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlashParticle : MonoBehaviour
{
    List<GameObject> flashes;

	// Use this for initialization
	void Awake ()
    {
        flashes = new List<GameObject>();

		foreach (Transform child in transform) {

            flashes.Add(child.gameObject);
        }
        
	}

    private void OnEnable()
    {
        RandomizeList();

        // The delay allows 0.2 seconds per flash plus 0.5, so five flashes are switched off after
        // 1.5 seconds.
        Invoke("ApagaFlash", (0.2f*flashes.Count) + 0.5f);
        StartCoroutine(PrendeFlash());
    }

    IEnumerator PrendeFlash() {

        for (int i = 0; i < flashes.Count; i++) {

            flashes[i].SetActive(true);

            yield return new WaitForSeconds(Random.Range(0.1f,0.3f));
        }      
    }

    void ApagaFlash()
    {

        for (int i = 0; i < flashes.Count; i++)
        {

            flashes[i].SetActive(false);
        }

        gameObject.SetActive(false);
    }
    
    void RandomizeList() {

        // Swaps each slot with a random slot at or after it, which gives a uniform shuffle.
        for (int i = 0; i < flashes.Count; i++)
        {
            var temp = flashes[i];

            int randomIndex = Random.Range(i, flashes.Count);

            flashes[i] = flashes[randomIndex];
            flashes[randomIndex] = temp;
        }
    }
}
