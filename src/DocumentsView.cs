/*
 * UI viewer that pages through a document's sprites using two Image slots in turn. Enabling it
 * sets a non-exploring game state and subscribes PlayerInput to InputManager; disabling it
 * reverses both and clears the sprites. One of the SetViewData overloads loads the sprites, and
 * optionally text. Either punch button then calls Continue, which puts the next sprite into the
 * other slot and fires the matching page-switch trigger. Past the last sprite, Continue calls
 * DocumentEnd. isAnimating blocks input until AnimationEnd clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DocumentsView : MonoBehaviour {

    public bool isAnimating;
    [SerializeField]
    private Image[] images;
    private List<Sprite> imageSprites = new List<Sprite>();
    private InteractiveDocument iDoc;
    /// <summary>
    /// Number of loaded sprites; Continue ends the document once indexImagen goes past it.
    /// </summary>
    private int cantidadDeImagenes;
    /// <summary>
    /// 1-based page counter; the sprite shown is imageSprites[indexImagen - 1].
    /// </summary>
    private int indexImagen;
    /// <summary>
    /// Which of the two slots, 0 or 1, holds the current page.
    /// </summary>
    private int activeImage;

    private Animator animator;
    private const string param_SwitchPage1 = "SwitchPage1";
    private const string param_SwitchPage2 = "SwitchPage2";
    private const string param_Begin = "BeginDocumentEnter";
    private const string param_Restart = "Restart";
    
    /// <summary>
    /// OnEnable runs before Start on first activation, when animator is still null, so the restart
    /// animation is skipped until Start has set this.
    /// </summary>
    private bool startHappen;

    private void Start()
    {
        animator = GetComponent<Animator>();
        startHappen = true;
    }

    private void OnEnable()
    {
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
        InputManager.Instance.OnInput += PlayerInput;
        activeImage = 0;
        if (startHappen)
        {
            ReturnImagesPoisition();
        }
    }

    private void OnDisable()
    {
        InputManager.Instance.OnInput -= PlayerInput;
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.Explorando);
        for (int i = 0; i < images.Length; i++)
        {
            images[i].sprite = null;
        }
        
        iDoc = null;
    }

    public void AnimationEnd()
    {
        isAnimating = false;
    }

    /// <summary>
    /// Se invoca desde un animation events
    /// </summary>
    public void ChangeRenderOrder()
    {
        // Moves the slot that is not active behind the active one in draw order.
        if (activeImage == 1)
        {
            images[0].transform.SetAsFirstSibling();
        }
        else
        {
            images[1].transform.SetAsFirstSibling();
        }
    }

    public void PlayAnimatorStart()
    {
        isAnimating = true;
        animator.SetTrigger(param_Begin);
    }

    public void PlayerInput(GlobalValues.PlayerInputs _playerInput)
    {
        if (isAnimating == false)
        {
            switch (_playerInput)
            {
                case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                    Continue();
                    break;
                case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                    Continue();
                    break;
                default:
                    break;
            }
           
        }
    }

    /// <summary>
    /// Needs at least two sprites.
    /// </summary>
    public void SetViewData(InteractiveDocument _iDoc,Sprite[] _sprites)
    {
        // With three sprites: slot 0 gets sprite 0 and slot 1 gets sprite 1. Continue then shows
        // sprite 1 in slot 1 (SwitchPage1), then sprite 2 in slot 0 (SwitchPage2). At the fourth
        // step, 4 > 3 and DocumentEnd is called.
        activeImage = 0;
        imageSprites.Clear();
        iDoc = _iDoc;
        for (int i = 0; i < _sprites.Length; i++)
        {
            imageSprites.Add(_sprites[i]);
        }

        cantidadDeImagenes = imageSprites.Count;
        indexImagen = 1;
        images[activeImage].sprite = imageSprites[indexImagen - 1];
        // With fewer than two sprites this index is out of range, hence the two-sprite
        // requirement.
        images[activeImage + 1].sprite = imageSprites[indexImagen];
    }

    public void SetViewData(InteractiveDocument _iDoc,string _text,Sprite _sprite)
    {
        imageSprites.Clear();
        iDoc = _iDoc;
        imageSprites.Add(_sprite);

        cantidadDeImagenes = imageSprites.Count;
        indexImagen = 1;
        images[0].sprite = imageSprites[indexImagen - 1];
        
        // The text is the first child of slot 0; its box size depends on the document type, and
        // any other type keeps its current size.
        Text text = images[0].transform.GetChild(0).GetComponent<Text>();
        if (_iDoc.typeOfDcoument == GlobalValues.TypeOfDocument.Hoja)
        {
            text.rectTransform.sizeDelta = new Vector2(600f, 800f);
        }
        else if (_iDoc.typeOfDcoument == GlobalValues.TypeOfDocument.Nota)
        {
            text.rectTransform.sizeDelta = new Vector2(600f, 300f);
        }
        text.text = _text;
    }

    public void SetViewData(InteractiveDocument _iDoc, Sprite _sprite)
    {
        imageSprites.Clear();
        iDoc = _iDoc;
        imageSprites.Add(_sprite);
        cantidadDeImagenes = imageSprites.Count;
        indexImagen = 1;
        images[0].sprite = imageSprites[indexImagen - 1];
    }

    public void ReturnImagesPoisition()
    {
        isAnimating = true;
        animator.SetTrigger(param_Restart);
        // After a restart, slot 0 is drawn on top.
        images[0].transform.SetAsLastSibling();
    }

    private void Continue()
    {
        isAnimating = true;
        indexImagen++;
        activeImage++;
        if (activeImage > 1)
        {
            activeImage = 0;
        }

        if (indexImagen > cantidadDeImagenes)
        {
            iDoc.DocumentEnd();
            iDoc = null;
        }
        else
        {
            images[activeImage].sprite = imageSprites[indexImagen - 1];

            if (activeImage == 0)
            {
                animator.SetTrigger(param_SwitchPage2);
            }
            else
            {
                animator.SetTrigger(param_SwitchPage1);
            }
        }
        
    }
}
