/*
 * Holds a searchlight parent object and an on/off flag; it declares no methods.
 */
using UnityEngine;

public class SearchlightTrigger : MonoBehaviour {

    public GameObject searchlightsParent;
    public bool onOrOff;


}
