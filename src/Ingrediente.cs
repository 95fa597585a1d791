/*
 * Shows one ingredient's picture in the thought bubble. FoodGenerator calls SetupImagen once for
 * each name of the chosen dish, and the sprite is picked by the enum's integer value.
 */
using UnityEngine;

public class Ingrediente : MonoBehaviour
{
    public Sprite[] sprites;
    SpriteRenderer mySpriteR;
    private void Awake()
    {
        mySpriteR = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Every case indexes sprites by its own value, so sprites must follow NombreComida's order and
    /// cover all nine names. A value outside these cases leaves the current sprite as it is.
    /// </summary>
    public void SetupImagen(NombreComida nombre)
    {
        switch (nombre)
        {
            case NombreComida.Queso:
                mySpriteR.sprite = sprites[(int)NombreComida.Queso];
                break;
            case NombreComida.Rata:
                mySpriteR.sprite = sprites[(int)NombreComida.Rata];
                break;
            case NombreComida.Tomate:
                mySpriteR.sprite = sprites[(int)NombreComida.Tomate];
                break;
            case NombreComida.Calcetin:
                mySpriteR.sprite = sprites[(int)NombreComida.Calcetin];
                break;
            case NombreComida.Zanahoria:
                mySpriteR.sprite = sprites[(int)NombreComida.Zanahoria];
                break;
            case NombreComida.Carne:
                mySpriteR.sprite = sprites[(int)NombreComida.Carne];
                break;
            case NombreComida.Apio:
                mySpriteR.sprite = sprites[(int)NombreComida.Apio];
                break;
            case NombreComida.Pescado:
                mySpriteR.sprite = sprites[(int)NombreComida.Pescado];
                break;
            case NombreComida.Cebolla:
                mySpriteR.sprite = sprites[(int)NombreComida.Cebolla];
                break;
        }
    }
}
