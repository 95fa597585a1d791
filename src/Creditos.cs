/*
 * Plays the credits animation once loading finishes. While the object is enabled it listens for
 * input, which can speed the animation up, slow it back down, or skip to the menu. When the
 * animation ends, a return to the menu is scheduled.
 */
using UnityEngine;
using System.Collections;

public class Creditos : MonoBehaviour { 

	const string loading = "Loading";
   
    Animator animator;

    float speed;
    

    IEnumerator Start()
    {
        
       
        animator = GetComponent<Animator>();
        // The animator is enabled only after loading ends, so the credits start after the loading
        // screen has gone.
        while (LoadingManager.Instance.isLoading)
        {
            yield return null;
        }
        animator.enabled = true;
    }
    

    void OnEnable()
    {
        InputManager.Instance.OnInput += PlayerInput;
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.OtraCosa);
    }

    void OnDisable()
    { 
        InputManager.Instance.OnInput -= PlayerInput;
    }

    void PlayerInput(GlobalValues.PlayerInputs _playerInput)
    {
        switch (_playerInput)
        {
            case GlobalValues.PlayerInputs.BotonMenu:
                Loading();
                break;
            case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                // Six times normal speed; the other hit button sets it back to 1.
                animator.speed = 6;
                
                break;
						
            case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                animator.speed = 1;
                
                break;


        }
    }

    public void TerminoAnimacion()
    {
        // This calls Loading by its name after 4 seconds, so renaming that method would break this
        // call.
        Invoke(loading,4);
    }

    void Loading()
    {
        LoadingManager.Instance.Load(GlobalValues.ScenesNames.Menu, LoadingManager.LoadingType.Comic);
    }
    
}
