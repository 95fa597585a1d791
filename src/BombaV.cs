/*
 * A pooled bomb run by a small state machine. SetBombType stores one of four directions, marks the
 * bomb Esperando and plays that direction's clip. PrendeBomba, called from the animations, shows
 * the object and marks it Activo. While the bomb is Activo, the matching player attack returns it
 * to Inactivo and hides it; CheckBomb also hides it but first deals 10 front damage to the player.
 * The manager reuses only bombs whose GetEstado is Inactivo.
 */
using UnityEngine;

public enum EstadoBomba { Activo, Esperando, CanPunch, Inactivo}

public enum BombaDir { DownLeft,UpLeft, DownRight, UpRight }

public class BombaV : MonoBehaviour {
    public FightingState fightingStatePlayer;
    private Animator myAnimator;
    private EstadoBomba myState;
    private BombaDir myDir;

    private const string animLeftUp = "Bomba_LeftUp";
    private const string animRightUp = "Bomba_RightUp";
    private const string animLeftDown = "Bomba_LeftDown";
    private const string animRightDown = "Bomba_RightDown";

    #region Funciones Unity
    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
        myState = EstadoBomba.Inactivo;
        gameObject.SetActive(false);
        // The subscription runs after SetActive(false) because Awake still finishes. The handler
        // keeps receiving attacks while the bomb is hidden and filters them by myState.
        fightingStatePlayer.OnPlayerAttack += OnPlayerAttack;
    }
    
    private void OnPlayerAttack(GlobalValues.PlayerInputs _playerInput)
    {
        // Each direction accepts one input: DownLeft the left punch, DownRight the right punch,
        // UpLeft and UpRight the forward-plus-punch combos. Any other input, or any state but
        // Activo, leaves the bomb unchanged.
        if (myState == EstadoBomba.Activo)
        {
            if (myDir == BombaDir.DownLeft && _playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo)
            {
                myState = EstadoBomba.Inactivo;
                gameObject.SetActive(false);
            }
            else if (myDir == BombaDir.DownRight && _playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho)
            {
                myState = EstadoBomba.Inactivo;
                gameObject.SetActive(false);
            }
            else if (myDir == BombaDir.UpLeft && _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo)
            {
                myState = EstadoBomba.Inactivo;
                gameObject.SetActive(false);
            }
            else if (myDir == BombaDir.UpRight && _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho)
            {
                myState = EstadoBomba.Inactivo;
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Funciones del BombaV
    public void SetBombType(BombaDir dir)
    {
        myState = EstadoBomba.Esperando;
        myDir = dir;
        switch (dir)
        {
            case BombaDir.UpLeft:
                myAnimator.Play(animLeftUp, 0, 0);
                break;
            case BombaDir.UpRight:
                myAnimator.Play(animRightUp, 0, 0);
                break;
            case BombaDir.DownLeft:
                myAnimator.Play(animLeftDown, 0, 0);
                break;
            case BombaDir.DownRight:
                myAnimator.Play(animRightDown, 0, 0);
                break;
            default:
                break;
        }
    }
    //ESTO LO LLAMO DESDE LAS ANIMACIONES
    public void PrendeBomba()
    {
        gameObject.SetActive(true);
        // Replays the stored direction's clip from time 0 after reactivation; the Esperando set
        // there is then replaced by Activo.
        SetBombType(myDir);
        myState = EstadoBomba.Activo;
    }

    public EstadoBomba GetEstado()
    {
        return myState;
    }

    public void CheckBomb()
    {
        fightingStatePlayer.GetHitFront(10);
        myState = EstadoBomba.Inactivo;
        gameObject.SetActive(false);
    }
    #endregion
}
