/*
 * Companion sprite that keeps pizzi's combo going. When its Animator enters a state carrying
 * LolaIdleEnter, ContinuaCombo runs and, while pizzi is cooking or fighting, asks pizzi for the
 * next combo step.
 */
using UnityEngine;

public class Lola_Pizzicanatra : MonoBehaviour
{
    public Pizzicanatra pizzi;
    Animator pizziAnim;

    SpriteRenderer myRenderer;
    Animator myAnimator;

    const string animFrente = "Pizzi_Golpe_Frente";
    const string animLangosta = "Pizzi_Golpe_Langosta";
    const string animGolpeSopaL = "Pizzi_Golpe_SopaL";
    const string animGolpeSopaR = "Pizzi_Golpe_SopaR";

    // Use this for initialization
    void Start ()
    {
        pizziAnim = pizzi.GetComponent<Animator>();
        myRenderer = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();

        // Links the animator's LolaIdleEnter back to this object at runtime. GetBehaviour returns
        // only the first match.
        myAnimator.GetBehaviour<LolaIdleEnter>().lola = this;        
    }
	
    public void ContinuaCombo()
    {
        myAnimator.speed = 1;
        if(pizzi.GetEstado() == PizziEstados.Cocinando || pizzi.GetEstado() == PizziEstados.Peleando)
        {
            pizzi.ProcesaCombo();
        }
    }

    /// <summary>
    /// Hides the sprite by making it fully transparent instead of disabling it, so the animator and
    /// its state callbacks keep running.
    /// </summary>
    public void Oculta(bool hidden)
    {
        if(hidden)
        {
            myRenderer.color = Color.clear;
        }
        else
        {
            myRenderer.color = Color.white;

        }
    }
}
