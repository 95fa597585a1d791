/*
 * Sets the icon sprite by interaction type: Document uses index 0, Npcs 1 and Breakables 2, so the
 * array needs at least three entries. Any other value leaves the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionIcon : MonoBehaviour {

    [SerializeField]
    private Image icon;
    [SerializeField]
    private Sprite[] iconsSprites;

    public void SetIcon(GlobalValues.TypeOfInteractive _interactive)
    {
        switch (_interactive)
        {
            case GlobalValues.TypeOfInteractive.Breakables:
                icon.sprite = iconsSprites[2];
                break;
            case GlobalValues.TypeOfInteractive.Document:
                icon.sprite = iconsSprites[0];
                break;
            case GlobalValues.TypeOfInteractive.Npcs:
                icon.sprite = iconsSprites[1];
                break;
        }
    }
}
