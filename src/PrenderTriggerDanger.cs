/*
 * When an object tagged Patobox enters, it turns on the danger trigger and destroys itself, so
 * this happens only once.
 */
using UnityEngine;

public class PrenderTriggerDanger : MonoBehaviour {

    [SerializeField]
    private GameObject triggerDanger;

    private const string tag_patobox = "Patobox";

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tag_patobox))
        {
            triggerDanger.SetActive(true);
            Destroy(this.gameObject);
        }
    }
}
