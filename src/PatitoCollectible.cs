/*
 * Makes a collectible duck bob and spin in place. When an object tagged Patobox enters its
 * trigger, it raises a counter shared by all ducks, saves it to PlayerPrefs, and destroys itself.
 */
using UnityEngine;

public class PatitoCollectible : MonoBehaviour {

    float x;
    float initialHeight;

    public static int ducksCollected = 0;

    float speed = 2f;
    float amplitude = 1f;

    const string tag_patobox = "Patobox";
    const string pref_duckCollected = "DucksCollected";
    Transform myTransform;
    
    void Start() {
        initialHeight = transform.position.y;
        PatitoCollectible.ducksCollected = PlayerPrefs.GetInt(pref_duckCollected);
        myTransform = GetComponent<Transform>();
    }

    void Update() {
        // x wraps back to 0 near 2π, so with speed 2 one full bob takes about π seconds.
        if (x >= Mathf.PI * 2 - speed * Time.deltaTime) {
            x = 0;
        } else {
            x += speed * Time.deltaTime;
        }

        // With speed 2 this spins 40 degrees per second.
        myTransform.Rotate(0, speed * Time.deltaTime * 20, 0);
        myTransform.position = new Vector3(myTransform.position.x, initialHeight + Mathf.Sin(x) * amplitude, myTransform.position.z);
    }

    void OnTriggerEnter(Collider col) {
        if (col.CompareTag(tag_patobox)) {
            // The pre-increment makes the saved value include this duck; every instance reloads
            // the shared count from PlayerPrefs in Start.
            PlayerPrefs.SetInt(pref_duckCollected, ++PatitoCollectible.ducksCollected);
            Destroy(gameObject);
        }
    }
    
}
