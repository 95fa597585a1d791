using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One button prompt of a tutorial sequence: shows its action's sprite, inverted once that step is
/// done, from the sprite set InputManager keeps for the plugged device.
/// </summary>
public class InvierteBoton : MonoBehaviour {
    public enum Accion
    {
        leftJab,
        rightJab,
        dodgeLeft,
        block,
        dodgeRight,
        up
    }

    [SerializeField]
    private Accion accion;

    Image imagen;

    void Awake()
    {
        imagen = GetComponent<Image>();
    }

    public void PrendeBoton()
    {
        imagen.sprite = Sprite(false);
        imagen.color = new Color(1, 1, 1, 0);
        imagen.DOFade(1, 1);
    }

    public void Invierte()
    {
        imagen.sprite = Sprite(true);
    }

    public void Regresa()
    {
        imagen.sprite = Sprite(false);
    }

    public void FadeBotones()
    {
        imagen.DOFade(0, 1);
    }

    Sprite Sprite(bool invertido)
    {
        InputManager.InputSprites sprites = InputManager.Instance.currentSprites;
        switch (accion)
        {
            case Accion.leftJab:
                return invertido ? sprites.leftJabInverted : sprites.leftJab;
            case Accion.rightJab:
                return invertido ? sprites.rightJabInverted : sprites.rightJab;
            case Accion.dodgeLeft:
                return invertido ? sprites.dodgeLeftInverted : sprites.dodgeLeft;
            case Accion.block:
                return invertido ? sprites.blockInverted : sprites.block;
            case Accion.dodgeRight:
                return invertido ? sprites.dodgeRightInverted : sprites.dodgeRight;
            default:
                return invertido ? sprites.upInverted : sprites.up;
        }
    }
}
