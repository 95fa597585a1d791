/*
 * Drives the player's boxer during a fight. Button input starts dodge, punch and block animations,
 * and each incoming enemy attack is checked against the current layer-0 animator state to decide
 * whether it lands, misses or is blocked. Input is accepted only after loading ends and only from
 * the idle state. Damage flows through LifeDown, which keeps a health gate: the first knockout
 * leaves one life point for seven seconds, after which Update restores 70, while another knockout
 * during the gate plays the death animation and calls ILost. OnPlayerAttack reports dodges and
 * blocks at once, but reports punches only when ParticulaHit or ParticulaUpHit runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class FightingState : MonoBehaviour , IPlayerInput, IHealthSystem, IDamage
{
    /// <summary>
    /// Raised with the input behind a dodge or block as soon as it starts, and with the stored
    /// punch input when ChecaPunch runs.
    /// </summary>
    public delegate void OnPlayerAttackEvent(GlobalValues.PlayerInputs playerInput);
    public event OnPlayerAttackEvent OnPlayerAttack;

    public delegate void OnPlayerHealthGateEvent();
    public event OnPlayerHealthGateEvent OnPlayerHealthGate;

	/// <summary>
	/// Optional opponent reference; ILost notifies it only when assigned.
	/// </summary>
	[SerializeField]
	public KilPatrickIntro enemy;
    /// <summary>
    /// Current health, reset to maxLife by RestartValuesForBattles; it can go negative on a killing
    /// blow because LifeDown subtracts before it checks.
    /// </summary>
    [SerializeField]
    private int life;
    private int lowDamage;
    private int highDamage;
    /// <summary>
    /// True during the last-chance window after the first knockout; while set, Update advances
    /// healthGateTime and LifeDown treats any drop to zero as death.
    /// </summary>
    private bool healthGate;
    /// <summary>
    /// Damage tier of the last punch chosen in PlayerInput, exposed through DamageDone.
    /// </summary>
    private GlobalValues.TypeOfDamage myDamageDone;
    private Animator animator;
    /// <summary>
    /// Seconds spent in the current health gate, compared against healthGateTimeComplete.
    /// </summary>
    private float healthGateTime;
    private bool iAttacked;
    private PatoContainerFight patoContainer;
    /// <summary>
    /// Punch input held until ChecaPunch reports it, because punches are announced at the hit
    /// particle rather than at the button press.
    /// </summary>
    private GlobalValues.PlayerInputs inputHecho;
    private bool critHit;
    public ParticulasPeleaManager pManager;
    public PatoFightSounds pSounds;

    /// <summary>
    /// Seconds the health gate lasts before life is set back to 70.
    /// </summary>
    private const float healthGateTimeComplete = 7.0f;
    private const int maxLife = 100;
    /// <summary>
    /// Method names passed to Invoke by string; they must match DetenPatoBox and
    /// ReturnAnimatorSpeed exactly or the delayed calls will not run.
    /// </summary>
    private const string detenPato = "DetenPatoBox";
    private const string continuaPato = "ReturnAnimatorSpeed";
    /// <summary>
    /// Layer-0 idle state name; PlayerInput acts only while the animator is in it.
    /// </summary>
    private const string animIdle = "PatoBox_Idle";
    private const string triggerDodgeL = "DodgeLeft";
    private const string triggerDodgeR = "DodgeRight";
    private const string triggerPunchR = "NPunchRight";
    private const string triggerPunchL = "NPunchLeft";
    private const string triggerUpPunchL = "HPunchLeft";
    private const string triggerUpPunchR = "HPunchRight";
    private const string triggerHitLeft = "HitLeft";
    private const string triggerHitRight = "HitRight";
    private const string triggerHitFront = "HitFront";
    private const string triggerCritLeft = "CritLeft";
    private const string triggerCritRight = "CritRight";
    private const string triggerCritDeath = "CritDeath";
    private const string triggerBlock = "Block";
    /// <summary>
    /// State names compared with IsName on layer 0 to decide whether an incoming attack is dodged,
    /// blocked or ignored after death.
    /// </summary>
    private const string animDodgeLeft = "PatoBox_DodgeLeft";
    private const string animDodgeRight = "PatoBox_DodgeRight";
    private const string animReturnDL = "Patobox_ReturnDL";
    private const string animReturnDR = "Patobox_ReturnDR";
    private const string animDeath = "PatoBox_CritDeath";
    private const string animBlock = "PatoBox_Block";
    /// <summary>
    /// False until Start finishes waiting for loading, so input cannot act during a load.
    /// </summary>
    public bool canMove;

    /// <summary>
    /// The setter discards its value, so the animator can only be read through this property.
    /// </summary>
    public Animator Animator
    {
        get { return animator; }
        set { }
    }

	// Use this for initialization
	void Awake ()
    {
        // Needs a PatoContainerFight on the parent object; the block reactions in CheckDamageEasy
        // and CheckCritEasy call into it.
        patoContainer = transform.parent.GetComponent<PatoContainerFight>();
        animator = GetComponent<Animator>();
    }

    IEnumerator Start()
    {
        // Waits one frame at a time until LoadingManager reports that loading is over.
        while(LoadingManager.Instance.isLoading)
        {
            yield return null;
        }
        // Input is enabled and subscribed only after loading; OnDisable removes the same handler.
        canMove = true;
        InputManager.Instance.OnInput += PlayerInput;
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.Peleando);
        
    }


    void OnEnable()
    {

    }

    void OnDisable()
    {
        InputManager.Instance.OnInput -= PlayerInput;
    }

    public void PlayerInput(GlobalValues.PlayerInputs _playerInput)
    {  
        // Presses made while paused, before loading ends or outside the idle state are dropped,
        // not queued.
        if(!PausaManager.Instance.isPausa && canMove)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animIdle))
            {
                switch (_playerInput)
                {
                    case GlobalValues.PlayerInputs.BotonMenu:
                        // Passes this fighter's animator to the pause manager.
                        PausaManager.Instance.PrenderPausa(animator);
                        break;

                    // Dodges and the block raise OnPlayerAttack at once; the punch cases below
                    // only record the damage tier and input.
                    case GlobalValues.PlayerInputs.BotonMovimientoIzquierda:
                        pSounds.PlayDodge();
                        animator.SetTrigger(triggerDodgeL);
                        OnPlayerAttack(_playerInput);
                        break;

                    case GlobalValues.PlayerInputs.BotonMovimientoDerecha:
                        pSounds.PlayDodge();
                        animator.SetTrigger(triggerDodgeR);
                        OnPlayerAttack(_playerInput);
                        break;

                    // Straight punches count as Low damage; the event for them comes later from
                    // ChecaPunch.
                    case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                        animator.SetTrigger(triggerPunchR);
                        myDamageDone = GlobalValues.TypeOfDamage.Low;
                        inputHecho = _playerInput;
                        break;

                    case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                        animator.SetTrigger(triggerPunchL);
                        myDamageDone = GlobalValues.TypeOfDamage.Low;
                        inputHecho = _playerInput;
                        break;

                    // Forward-plus-punch combinations count as High damage.
                    case GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo:
                        animator.SetTrigger(triggerUpPunchL);
                        myDamageDone = GlobalValues.TypeOfDamage.High;
                        inputHecho = _playerInput;
                        break;

                        case GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho:
                        animator.SetTrigger(triggerUpPunchR);
                        myDamageDone = GlobalValues.TypeOfDamage.High;
                        inputHecho = _playerInput;
                        break;

                    case GlobalValues.PlayerInputs.BotonMovimientoAtras:
                        animator.SetTrigger(triggerBlock);
                        OnPlayerAttack(_playerInput);
                        break;
                }
            }
        }
    }

    public void Update()
    {
        // Example: once the gate opens, frame times add up in healthGateTime; when it reaches 7.0
        // the gate closes and Life becomes 70, so surviving the window leaves the player at 70
        // rather than 1.
        if(healthGate)
        {
            healthGateTime += Time.deltaTime;
            if(healthGateTime >= healthGateTimeComplete)
            {
                ActiveHealthGate(false);
                Life = 70;
                pSounds.StopBreath();
                // Removes the gate and low-health effects, since life is now 70, above the 50
                // threshold used in LifeDown.
                pManager.DesactivaEfectoGate();
                pManager.DesactivaDamagePato();
            }
        }
    }

    public void TrailLeft()
    {
        pManager.ActivaTrailLeft();
    }

    public void TrailRight()
    {
        pManager.ActivaTrailRight();
    }

    public void TrailUpRight()
    {
        pManager.ActivaTrailUpRight();
    }

    public void TrailUpLeft()
    {
        pManager.ActivaTrailUpLeft();
    }
    /// <summary>
    /// Shakes the camera, freezes the animator 0.2 s later through DetenPatoBox, and restores
    /// normal speed at 1.2 s, holding the pose for one second.
    /// </summary>
    public virtual void CritHitAnim()
    {
        pManager.ActivaCameraShake();
        critHit = true;
        Invoke(detenPato, 0.2f);
        Invoke(continuaPato, 1.2f);
    }
    public void ReturnAnimatorSpeed()
    {
        animator.speed = 1;
    }

    /// <summary>
    /// A front-left attack misses while the player is dodging right, returning from it, or dead;
    /// during a left dodge it lands from the left, otherwise it lands from the front.
    /// </summary>
    public void CheckDamageFrontLeft(int _damage)
    {
        if(!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDR))
            {
                if(!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft))
                    {
                        GetHitLeft(_damage);
                    }
                
                    else
                    {
                        GetHitFront(_damage);
                    }                
                }
            }
        }
    }
    /// <summary>
    /// Mirror of CheckDamageFrontLeft: the left dodge, its return or death avoid it, and a right
    /// dodge turns it into a right-side hit.
    /// </summary>
    public void CheckDamageFrontRight(int _damage)
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDL))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
                    {
                        GetHitRight(_damage);
                    }
                    else
                    {
                        GetHitFront(_damage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// No block state is checked here, so only the left dodge, its return or death prevent the
    /// right-side hit.
    /// </summary>
    public void CheckDamageRight(int _damage)
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDL))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                {
                    GetHitRight(_damage);
                }
            }
        }
    }

    public void CheckDamageFront(int _damage)
    {
    }

    /// <summary>
    /// Plays the normal left hit, not a crit animation; the right dodge, its return or death avoid
    /// it.
    /// </summary>
    public void CheckCritLeft(int _damage)
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDR))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                {
                    GetHitLeft(_damage);
                }
            }
        }
        
    }

    /// <summary>
    /// Any dodge, dodge return, block or death avoids the hit; otherwise Random.Range(0, 3) yields
    /// 0, 1 or 2 for a front, left or right hit animation, all with the same damage.
    /// </summary>
    public void CheckDamageEasy(int _damage)
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDL))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDR))
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animBlock))
                        {
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                            {
                                int randomAnim = Random.Range(0, 3);
                                if (randomAnim ==0)
                                {
                                    GetHitFront(_damage);
                                }
                                else if (randomAnim == 1)
                                {
                                    GetHitLeft(_damage);

                                }
                                else if (randomAnim == 2)
                                {
                                    GetHitRight(_damage);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Runs after the avoid chain, so a blocked attack still gets a block sound and a shake of
        // the parent container.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(animBlock))
        {
            pSounds.PlayBlock();
            patoContainer.ShakeBlock();
        }
    }

    /// <summary>
    /// Same avoid rules as CheckDamageEasy; Random.Range(0, 2) yields 0 or 1, picking the left or
    /// right crit.
    /// </summary>
    public void CheckCritEasy(int _damage)
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDL))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDR))
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animBlock))
                        {
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                            {
                                int randomAnim = Random.Range(0, 2);
                                if (randomAnim == 0)
                                {
                                    GetCritHitLeft(_damage);
                                }
                                else if (randomAnim == 1)
                                {
                                    GetCritHitRight(_damage);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(animBlock))
        {
            patoContainer.ShakeBlock();
            pSounds.PlayBlock();
        }
    }

    /// <summary>
    /// Each hit variant plays the damage sound, sets its own trigger and passes the damage to
    /// LifeDown; they are virtual, so a subclass can change the reaction.
    /// </summary>
    public virtual void GetHitLeft(int _damage)
    {
        pSounds.PlayDamage();
        animator.SetTrigger(triggerHitLeft);
        LifeDown(_damage);
    }

    public virtual void GetHitRight(int _damage)
    {
        pSounds.PlayDamage();
        animator.SetTrigger(triggerHitRight);
        LifeDown(_damage);
    }

    public virtual void GetHitFront(int _damage)
    {
        pSounds.PlayDamage();
        animator.SetTrigger(triggerHitFront);
        LifeDown(_damage);
    }

    /// <summary>
    /// Crit hits add the crowd cheer, flashes and blood on top of a normal hit.
    /// </summary>
    public virtual void GetCritHitLeft(int _damage)
    {
        pSounds.PlayDamage();
        pSounds.PlayCheer();
        pManager.ActivaFlahes();
        pManager.ActivaSangrePato();
        animator.SetTrigger(triggerCritLeft);
        LifeDown(_damage);
    }

    public virtual void GetCritHitRight(int _damage)
    {
        pSounds.PlayDamage();
        pSounds.PlayCheer();
        pManager.ActivaFlahes();
        pManager.ActivaFlahes();
        pManager.ActivaSangrePato();
        animator.SetTrigger(triggerCritRight);
        LifeDown(_damage);
    }

    /// <summary>
    /// Subtracts first, then decides. Outside the gate, for example, life 100 hit for 60 becomes 40
    /// and turns the low-health effect on, while life 20 hit for 25 becomes -5 and opens the gate
    /// at life 1.
    /// </summary>
    public void LifeDown(int _damage)
    {
        life -= _damage;
        if (!healthGate)
        {
            if (life <= 0)
            {
                ActiveHealthGate(true);
                healthGate = true;
                // Life is pinned to 1 so the gate always starts from the same value, whatever the
                // overshoot.
                life = 1;
                healthGateTime = 0.0f;
                pSounds.StartBreath();
                pManager.ActivaEfectoGate();
            }
            else
            {   
                // At 1 to 50 the low-health effect is shown; above 50 it is removed, for example
                // after a reset to full life.
                if(life > 0 && life <= 50)
                {
                    pManager.ActivaDamagePato();
                }
                else
                {
                    pManager.DesactivaDamagePato();
                }
            }
        }
        else
        {
            // Life is 1 inside the gate, so any damage of 1 or more is fatal; for example 1 minus
            // 10 gives -9, which plays CritDeath and calls ILost. Zero damage leaves life at 1 and
            // changes nothing.
            if(life <= 0)
            {
                pSounds.StopBreath();
                // Closing the gate first stops Update from later restoring life to 70 after death.
                ActiveHealthGate(false);
                animator.SetTrigger(triggerCritDeath);
                pManager.ActivaSangrePato();
                ILost();
            }
        }
    }

    /// <summary>
    /// Notifies the assigned enemy, then every active Pizzicanatra and Enemy found in the scene, so
    /// the loss reaches whichever opponent type is present.
    /// </summary>
    public virtual void ILost()
    {
        if (enemy != null)
            enemy.PierdePato();
        foreach (Pizzicanatra pizzi in FindObjectsOfType<Pizzicanatra>())
            pizzi.PierdePato();
        foreach (Enemy boss in FindObjectsOfType<Enemy>())
            boss.BattleWon();
    }

    /// <summary>
    /// Only sets the flag; the timer, sounds and effects are handled by LifeDown and Update.
    /// </summary>
    public void ActiveHealthGate(bool value)
    {
        healthGate = value;
    }

    /// <summary>
    /// Writes go straight to the field and skip LifeDown's gate and effect logic.
    /// </summary>
    public int Life
    {
        get { return life; }
        set { life = value; }
    }
    public int LowDamage
    {
        get { return lowDamage; }
        set { lowDamage = value; }
    }
    public int HighDamage
    {
        get { return highDamage; }
        set { highDamage = value; }
    }
    /// <summary>
    /// The setter ignores its value; the gate changes only through ActiveHealthGate, LifeDown and
    /// the reset.
    /// </summary>
    public bool HealthGate
    {
        get { return healthGate; }
        set { }
    }

    /// <summary>
    /// Requests the return animation only while a dodge is still playing.
    /// </summary>
    public void BackTrigger()
    {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft) || animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
                {
                    animator.SetTrigger("Back");
                }

    }

    /// <summary>
    /// The setter ignores its value; the tier is set only by PlayerInput.
    /// </summary>
    public GlobalValues.TypeOfDamage DamageDone
    {
        get
        {
            return myDamageDone;
        }
        set
        {

        }
    }

    /// <summary>
    /// Both the battle start and the move to the next battle state restore full life through the
    /// same reset.
    /// </summary>
    public void BattleStart()
    {
        RestartValuesForBattles();
    }

    public void BattleNextState()
    {
        RestartValuesForBattles();
    }

    public void BattleEnd()
    {

    }

    /// <summary>
    /// Resets only these three values; it calls none of the sound or particle methods used by
    /// LifeDown and Update.
    /// </summary>
    void RestartValuesForBattles()
    {
        Life = maxLife;
        healthGateTime = 0;
        healthGate = false;
    }
    /// <summary>
    /// Speed 0 freezes all animation on this animator until ReturnAnimatorSpeed or RegresaCrit sets
    /// it back to 1.
    /// </summary>
    public void DetenPatoBox()
    {
        animator.speed = 0;
    }

    /// <summary>
    /// Requests the return from a left dodge once InputManager.GetInput returns false for the
    /// DodgeLeft name.
    /// </summary>
    public void ChecaRegresoLeft()
    {
        if(!InputManager.Instance.GetInput(triggerDodgeL))
        {
            BackTrigger();
        }
    }

    public void ChecaRegresoRight()
    {
        if (!InputManager.Instance.GetInput(triggerDodgeR))
        {
            BackTrigger();
        }
    }

    public void ChecaCrit()
    {
    }

    /// <summary>
    /// Restores animator speed 0.7 s later; RegresaCrit is called by name, so renaming it stops the
    /// resume.
    /// </summary>
    public void CritActivado()
    {
        Invoke("RegresaCrit", 0.7f);
    }

    void RegresaCrit()
    {
        ReturnAnimatorSpeed();
    }

    public void ShakePato()
    {
        pManager.ShakePato();
    }
    /// <summary>
    /// Spawns the hit particle and raises OnPlayerAttack with the stored punch, which is when
    /// listeners learn that a punch was thrown.
    /// </summary>
    public void ParticulaHit()
    {
        pManager.ParticulaHit();
        ChecaPunch();
    }

    public void ParticulaUpHit()
    {
        pManager.ParticulaUpHit();
        ChecaPunch();
    }

    #region critAnimations

    /// <summary>
    /// Each crit particle hook forwards to the matching trail effect.
    /// </summary>
    public void CritParticle_Low_Left()
    {
        TrailLeft();
    }
    public void CritParticle_Low_Right()
    {
        TrailRight();
    }

    public void CritParticle_Up_Right()
    {
        TrailUpRight();
    }

    public void CritParticle_Up_Left()
    {
        TrailUpLeft();
    }
    #endregion

    #region tutorialMethods

    /// <summary>
    /// Same avoid rules as CheckDamageEasy but with zero damage, returning true when a hit
    /// animation played and false when avoided; a block here plays only the sound, with no
    /// container shake.
    /// </summary>
    public bool CheckDamageEasyTutorial()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeLeft))
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDL))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDodgeRight))
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animReturnDR))
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animBlock))
                        {
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animDeath))
                            {
                                int randomAnim = Random.Range(0, 3);
                                if (randomAnim == 0)
                                {
                                    GetHitFront(0);
                                }
                                else if (randomAnim == 1)
                                {
                                    GetHitLeft(0);

                                }
                                else if (randomAnim == 2)
                                {
                                    GetHitRight(0);
                                }
                                return true;
                            }
                        }
                    }
                }
            }
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(animBlock))
        {
            pSounds.PlayBlock();
        }
        return false;
    }

    /// <summary>
    /// Always plays a zero-damage crit, left or right at random, without checking dodge or block
    /// states.
    /// </summary>
    public void TutorialHitCrit()
    {
        int randomAnim = Random.Range(0, 2);
        if (randomAnim == 0)
        {
            GetCritHitLeft(0);
        }
        else if (randomAnim == 1)
        {
            GetCritHitRight(0);
        }
    }

#endregion
    /// <summary>
    /// Replays the input stored by the last punch in PlayerInput.
    /// </summary>
    void ChecaPunch()
    {
        OnPlayerAttack(inputHecho);
    }
    /// <summary>
    /// Disables the container's animator, leaving it in whatever pose the shake reached.
    /// </summary>
    void StopShakeBlock()
    {
        patoContainer.TurnOff();
    }

    public Animator GetAnimator()
    {
        return animator;
    }

    public void PlayCheer()
    {
        pSounds.PlayCheer();
    }
    public void PlayBackCheer()
    {
        pSounds.PlayCheerBack();
    }

    /// <summary>
    /// Returns the private crit trigger names so other code can set the same triggers on this
    /// animator.
    /// </summary>
    public string GetTriggerCritLeft()
    {
        return triggerCritLeft;
    }

    public string GetTriggerCritRight()
    {
        return triggerCritRight;
    }

    //--- Kilpatrick --- Dummy methods used to talk to Kilpatrick's
    public virtual void DropFoodR()
    {

    }

    public virtual void DropFoodL()
    {

    }

    public virtual void ThrowFoodR()
    {

    }

    public virtual void ThrowFoodL()
    {

    }

}
