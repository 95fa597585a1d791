/*
 * Turns its own object off `time` seconds after each enable, restarting the countdown on every
 * enable.
 */
using UnityEngine;

public class ApagaParticula : MonoBehaviour
{
    public float time;

	void OnEnable ()
    {
        CancelInvoke();
        Invoke("Apagame", time);
	}

    void Apagame() {
        gameObject.SetActive(false);
    }

}
