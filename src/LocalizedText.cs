/*
 * Fills the Text on this object once in Start, using key to look up the value in
 * LocalizationManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;

    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = LocalizationManager.Instance.GetLocalizedValue(key);
    }
}
