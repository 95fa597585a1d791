/*
 * Drives a two-phase boxing boss: a coroutine picks an attack sequence, animation callbacks step
 * through its attacks, and the boss can be hurt only inside windows that those callbacks open.
 * Player punches while the boss is idle are blocked, dodged or answered with a counter, while
 * punches inside a window make it dizzy and cost life. Emptying life in the Normal phase freezes
 * the fight for a critical hit, refills life and plays a cutscene, then the Angry phase resumes
 * with faster, harder sequences; emptying it again ends the battle. sequenceCorutina,
 * sequenceCounter and activeSequence are shared between the coroutine and the handlers, and
 * ReturnToIdleState restarts the cycle after each attack, hit or defense.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class KilPatrickV1 : Enemy {
	/// <summary>
	/// Attack sequences store these states as integers and Attack casts them back, so the
	/// declaration order is part of the sequence data: inserting or reordering members changes the
	/// animation that every sequence plays. Each name is also used as an animator state name
	/// through ToString.
	/// </summary>
	public enum States {
        KillPatrick_AttackLeft,
		KillPatrick_AttackLeftCounter,
        KillPatrick_AttackRight,
		KillPatrick_AttackRightCounter,
        KillPatrick_UppercutSlow,
        KillPatrick_Idle,
        KillPatrick_AttackRightSlow,
        KillPatrick_Uppercut,
        KillPatrick_block,
        KillPatrick_AttackLeftSlow,
        KillPatrick_HitLeft,
        KillPatrick_HitRight,
        KillPatrick_Hit_Down_Right,
        KillPatrick_Hit_Down_Left,
        KillPatrick_Dizzy,
        KillPatrick_block_low,
        KillPatrick_Tired,
        KillPatrick_DodgeLeft,
        KillPatrick_DodgeRight,
        KillPatrick_Death,
        KillPatrick_Victory,
        KillPatrick_UppercutLeft,
        KillPatrick_AttackLeftFast,
        KillPatrick_AttackRightFast,
        None
	}

    public ParticulasPeleaManager pManager;
    public IntroManager iManager;
    public GameObject animacionDrogas;
    public GameObject camaraPato;

    /// <summary>
    /// Attack patterns built in ConstructSequences; the Normal phase draws from secuencia1 and
    /// secuencia2, the Angry phase from secuencia4 to secuencia7.
    /// </summary>
    private AttackSequences secuencia1;
    private AttackSequences secuencia2;
    private AttackSequences secuencia3;
    private AttackSequences secuencia4;
    private AttackSequences secuencia5;
    private AttackSequences secuencia6;
    private AttackSequences secuencia7;
    /// <summary>
    /// Index of the current attack within activeSequence.Ataques; it is reset to 0 whenever the
    /// cycle restarts or an uppercut sequence repeats.
    /// </summary>
    private int sequenceCounter;
    private AttackSequences activeSequence;
    /// <summary>
    /// When true, the active sequence replays until uppercutCount exceeds uppercutLimit instead of
    /// opening a vulnerable window at its end.
    /// </summary>
    private bool uppercutSequence;
    private int uppercutLimit;
    private int uppercutCount;
    /// <summary>
    /// True once a sequence is chosen and pending, so SelectSequence attacks at once instead of
    /// choosing and waiting again. It is cleared when a sequence finishes and set at random after a
    /// counter.
    /// </summary>
    private bool sequenceReady;
    private Enemystate myStatus;
    private bool imDizzy;
    /// <summary>
    /// Window opened and closed from animations through SetVulnerable; a second window comes from
    /// activeSequence.Vulnerable after a finished sequence.
    /// </summary>
    private bool iCanTakeDamage;
    /// <summary>
    /// Set only during the Normal-to-Angry critical hit; while true, ReturnToIdleState shows idle
    /// without restarting the attack cycle.
    /// </summary>
    private bool critico;
    /// <summary>
    /// Player punches absorbed while idle; when this reaches blocksToCounter the boss counters.
    /// Both are floats but only ever hold whole numbers.
    /// </summary>
    private float blockCounter;
    private float blocksToCounter;
    private bool imDead;
    /// <summary>
    /// Seconds a landed hit keeps the boss dizzy, unless four follow-up hits end it sooner.
    /// </summary>
    private const float dizzyTime = 2;
    private const int normalDamage = 5;
    private const int angryDamage = 25;
    /// <summary>
    /// Method name that Invoke calls to undo the animator freeze; it must match ReturnAnimatorSpeed
    /// exactly.
    /// </summary>
    private const string returnSpeed = "ReturnAnimatorSpeed";

    /// <summary>
    /// Handle of the running SelectSequence, kept so ReturnToIdleState and BattleNextState can stop
    /// it before another starts.
    /// </summary>
    private IEnumerator sequenceCorutina;
    /// <summary>
    /// Hits taken during the current dizzy spell, not counting the hit that started it.
    /// </summary>
    private int currentGolpes;


	// Use this for initialization
	void Start () {		
		EnemyStart();

        // The first child holds the blood effect that GetHitBlood replays, so the order of
        // children matters.
        particulaBlood = transform.GetChild(0).gameObject;

        BattleStart();
        MusicManager.Instance.PlayCampana();
	}

    public void AnimationTakeDamage(int value) {
    }

    /// <summary>
    /// 0 opens the damage window and any other value closes it.
    /// </summary>
    public void SetVulnerable(int value) {
        if (value == 0) {
            iCanTakeDamage = true;
        }
        else {
            iCanTakeDamage = false;
        }
    }

    /// <summary>
    /// Runs when a hit reaction finishes. The critical hit that ended the Normal phase comes first:
    /// the phase has already switched to Angry, so it leads into the dizzy pose and the
    /// Intermission cutscene. Otherwise a dead boss stays put, a dizzy one keeps the dizzy
    /// animation until DizzyOff, and any other case returns to idle.
    /// </summary>
    public void AnimationHitEnded() {

        if (critico) {
            critico = false;
            //Combate mas enojado
            if (myStatus == Enemystate.Angry) {
                MusicManager.Instance.PlayCampana();

                RunStateAnimation(States.KillPatrick_Dizzy.ToString());
                StartCoroutine(Intermission());
            }
            else {
                ReturnToIdleState();
            }

            return;
        }

        if (imDead) {
            return;
        }

        if (imDizzy) {
            RunStateAnimation(States.KillPatrick_Dizzy.ToString());
        }
        else {
            ReturnToIdleState();            
        }
    }

    /// <summary>
    /// Cutscene between phases, about 23.3 seconds of waits (1.5 + 1.5 + 13 + 1 + 1.3 + 5): fade
    /// out, swap the fight camera for the drug animation, swap back, blur, then release the player
    /// and restart the attack cycle. critico was cleared before this starts, so the final
    /// ReturnToIdleState does restart SelectSequence.
    /// </summary>
    IEnumerator Intermission() {
        yield return new WaitForSeconds(1.5f);

        iManager.FadeToBlack();

        yield return new WaitForSeconds(1.5f);

        RunStateAnimation(States.KillPatrick_Idle.ToString());
        iManager.FadeToWhite();

        camaraPato.SetActive(false);
        animacionDrogas.SetActive(true);

        yield return new WaitForSeconds(13);

        iManager.FadeToBlack();

        yield return new WaitForSeconds(1f);

        animacionDrogas.SetActive(false);
        camaraPato.SetActive(true);

        iManager.FadeToWhite();

        yield return new WaitForSeconds(1.3f);

        pManager.ActivaBlur();

        yield return new WaitForSeconds(5f);

        MusicManager.Instance.PlayCampana();

        // The player was frozen in BattleNextState, and movement comes back only here.
        fightingStatePlayer.canMove = true;

        ReturnToIdleState();
    }

    public void AnimationDefenseEnded() {
		ReturnToIdleState();
    }

	/// <summary>
	/// Half the time the next cycle skips choosing and waiting, so SelectSequence attacks at once
	/// with the sequence already active.
	/// </summary>
	public void AnimationCounterEnded() {

        //aleatorizar contador
        int temp = Random.Range(0, 2);
        sequenceReady = temp == 0 ? true : false;

        //Termina animacion de contador y regresa a animacion Idle.
		ReturnToIdleState();
	}

    /// <summary>
    /// Advances through the active sequence one attack per finished animation. At the end, a normal
    /// sequence opens the vulnerable window for VulnerableTime seconds, while an uppercut sequence
    /// that is not already vulnerable loops instead. Example: with uppercutLimit 3 the counts 1, 2
    /// and 3 restart it and the count of 4 stops it, so the uppercut plays four times with no
    /// window.
    /// </summary>
    public void AnimationAttackEnded() {
        sequenceCounter ++;
        if (sequenceCounter < activeSequence.Ataques.Count) {
            Attack();
        }
        else {
            if (uppercutSequence) {
                if (!activeSequence.Vulnerable) {
                    uppercutCount ++;
                    if (uppercutCount > uppercutLimit) {
                        sequenceReady = false;
                        print("3");
                        ReturnToIdleState();
                    }
                    else {
                        sequenceCounter = 0;
                        Attack();
                    }
                    return;
                }
            }

            // The window ends when the delayed ReturnToIdleState starts a new selection, which
            // clears Vulnerable, or earlier when a player hit clears it.
            activeSequence.Vulnerable = true;
            sequenceReady = false;
            Invoke("ReturnToIdleState", activeSequence.VulnerableTime);
        }
    }

    /// <summary>
    /// Ordinary punch check: every case except the player blocking while the boss is in an uppercut
    /// animation goes to CheckPunchEasy, with damage chosen by phase (5 or 25).
    /// </summary>
    public void CheckPunchEasyFix() {
        if (!(fightingStatePlayer.Animator.GetCurrentAnimatorStateInfo(0).IsName("PatoBox_Block") 
            && (animator.GetCurrentAnimatorStateInfo(0).IsName(States.KillPatrick_UppercutSlow.ToString()) 
                || animator.GetCurrentAnimatorStateInfo(0).IsName(States.KillPatrick_Uppercut.ToString())))) {
            if (myStatus == Enemystate.Normal) {
                CheckPunchEasy(normalDamage);
            }
            else if (myStatus == Enemystate.Angry) {
                CheckPunchEasy(angryDamage);
            }
        }
    }

    /// <summary>
    /// Critical blow check: a blocked uppercut only plays the block sound, and anything else calls
    /// ActivaFlahes and CheckCritEasy with the phase damage.
    /// </summary>
    public void CheckCritEasyFix() {
        if (fightingStatePlayer.Animator.GetCurrentAnimatorStateInfo(0).IsName("PatoBox_Block") 
            && (animator.GetCurrentAnimatorStateInfo(0).IsName(States.KillPatrick_UppercutSlow.ToString()) 
                || animator.GetCurrentAnimatorStateInfo(0).IsName(States.KillPatrick_Uppercut.ToString()))) {
            MusicManager.Instance.PlayBloqueo();
        }
        else {
            if (myStatus == Enemystate.Normal) {
                pManager.ActivaFlahes();
                CheckCritEasy(normalDamage);
            }
            else if (myStatus == Enemystate.Angry) {
                pManager.ActivaFlahes();
                CheckCritEasy(angryDamage);
            }
        }
    }

    public void GetHitBlood() {
        MusicManager.Instance.PlayHitCara();

        // Disabling before enabling makes the effect replay even while it is still active from an
        // earlier hit.
        particulaBlood.SetActive(false);
        particulaBlood.SetActive(true);
    }
    public void GetHitBloodLowRight() {
        MusicManager.Instance.PlayHit();
        pManager.ActivaBloodLowRight();
    }
    public void GetHitBloodLowLeft() {
        MusicManager.Instance.PlayHit();
        pManager.ActivaBloodLowLeft();
    }

    /// <summary>
    /// Routes a player punch by the boss's state. When the boss is idle it defends, when it is
    /// dizzy every punch lands, and otherwise a punch lands only inside an open window and starts a
    /// dizzy spell. Example: a window hit sets currentGolpes to 0, and four more dizzy hits bring
    /// it to 4 and end the spell at once. Punches during other animations outside a window are
    /// ignored.
    /// </summary>
    protected override void OnPlayerAttack(GlobalValues.PlayerInputs _playerInput) {
        if (_playerInput == GlobalValues.PlayerInputs.BotonMovimientoAtras) {
            return;
        }
        
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(States.KillPatrick_Idle.ToString())) {
            Defense(_playerInput);
        }
        else {
            if (imDizzy) {
                ITakeDamage(_playerInput);
                currentGolpes ++;
                if (currentGolpes >= 4 && imDizzy) {
                    // Closing both windows here keeps the next punch from starting a new dizzy
                    // spell straight away.
                    iCanTakeDamage = false;
                    activeSequence.Vulnerable = false;
                    // The pending timed DizzyOff is cancelled so that it cannot fire again later.
                    CancelInvoke("DizzyOff");
                    DizzyOff();
                }
            }
            else if (iCanTakeDamage || activeSequence.Vulnerable) {
                activeSequence.Vulnerable = false;
                iCanTakeDamage = false;                
                
                if (!imDizzy) {
                    currentGolpes = 0;
                    imDizzy = true;
                    Invoke("DizzyOff", dizzyTime);
                }                
                ITakeDamage(_playerInput);
            }
        }
    }

    /// <summary>
    /// Reaching zero life advances the phase: Normal becomes Angry, and Angry becomes defeat.
    /// </summary>
    protected override void LifeDown(int _damage) {
        base.LifeDown(_damage);

        if (life <= 0) {
            print("IM DEAD");
            BattleNextState();
        }
    }

    /// <summary>
    /// Idle defense: each punch counts toward a counter attack, and below the threshold the boss
    /// blocks or dodges with equal odds. Example: with blocksToCounter 3, the first two punches are
    /// blocked or dodged and the third triggers a left or right counter, after which a new
    /// threshold of 2 to 5 is drawn. Inputs other than the four punch types still count but get no
    /// reaction.
    /// </summary>
    private void Defense(GlobalValues.PlayerInputs _playerInput) {
        blockCounter ++;
        if (blockCounter >= blocksToCounter) {
            int tempAtaque = Random.Range(0, 2);
            blocksToCounter = Random.Range(2, 6);
            blockCounter = 0;
            
            if (tempAtaque == 0) {
                RunStateAnimation(States.KillPatrick_AttackLeftCounter.ToString());
            }
            else {
                RunStateAnimation(States.KillPatrick_AttackRightCounter.ToString());
            }
        }
        else {
            int temp = Random.Range(0, 2);
            // Plain punches get the low block and forward combos the high block; a right punch is
            // dodged to the left and a left punch to the right.
            switch (_playerInput) {
                case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                    if (temp == 0) {
                        MusicManager.Instance.PlayBloqueo();
                        RunStateAnimation(States.KillPatrick_block_low.ToString());
                    }
                    else {
                        MusicManager.Instance.PlayDodge();
                        RunStateAnimation(States.KillPatrick_DodgeLeft.ToString());
                    }
                break;
                case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                    if (temp == 0) {
                        MusicManager.Instance.PlayBloqueo();
                        RunStateAnimation(States.KillPatrick_block_low.ToString());
                    }
                    else {
                        MusicManager.Instance.PlayDodge();
                        RunStateAnimation(States.KillPatrick_DodgeRight.ToString());
                    }
                break;
                case GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho:
                    if (temp == 0) {
                        MusicManager.Instance.PlayBloqueo();
                        RunStateAnimation(States.KillPatrick_block.ToString());
                    }
                    else {
                        MusicManager.Instance.PlayDodge();
                        RunStateAnimation(States.KillPatrick_DodgeLeft.ToString());
                    }
                break;
                case GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo:
                    if (temp == 0) {
                        MusicManager.Instance.PlayBloqueo();
                        RunStateAnimation(States.KillPatrick_block.ToString());
                    }
                    else {
                        MusicManager.Instance.PlayDodge();
                        RunStateAnimation(States.KillPatrick_DodgeRight.ToString());
                    }
                break;
            }
        }
    }

    /// <summary>
    /// Values passed to SetAttacks are positions in States, which Attack reads back. For example, 0
    /// and 2 are KillPatrick_AttackLeft and KillPatrick_AttackRight, 4 is KillPatrick_UppercutSlow
    /// and 7 is KillPatrick_Uppercut. VulnerableTime is the number of seconds the boss stays open
    /// after the sequence ends.
    /// </summary>
    private void ConstructSequences() {
        secuencia1 = new AttackSequences();
        secuencia1.VulnerableTime = .5f;
        secuencia1.SetAttacks(0);
        secuencia1.SetAttacks(2);

        secuencia2 = new AttackSequences();
        secuencia2.VulnerableTime = 1.5f;
        secuencia2.SetAttacks(4);

        secuencia3 = new AttackSequences();
        secuencia3.VulnerableTime = .5f;
        secuencia3.SetAttacks(0);
        secuencia3.SetAttacks(9);
        secuencia3.SetAttacks(2);
        secuencia3.SetAttacks(6);

        secuencia4 = new AttackSequences();
        secuencia4.VulnerableTime = 1f;
        secuencia4.SetAttacks(7);

        secuencia5 = new AttackSequences();
        secuencia5.VulnerableTime = .5f;
        secuencia5.SetAttacks(0);
        secuencia5.SetAttacks(7);
        secuencia5.SetAttacks(2);
        secuencia5.SetAttacks(21);

        secuencia6 = new AttackSequences();
        secuencia6.VulnerableTime = .5f;
        secuencia6.SetAttacks(0);
        secuencia6.SetAttacks(2);
        secuencia6.SetAttacks(21);
        secuencia6.SetAttacks(7);

        secuencia7 = new AttackSequences();
        secuencia7.VulnerableTime = .5f;
        // Four fast punches alternating left and right (22 and 23).
        secuencia7.SetAttacks(22);
        secuencia7.SetAttacks(23);
        secuencia7.SetAttacks(22);
        secuencia7.SetAttacks(23);

    }

    /// <summary>
    /// Chooses the next sequence, waits, then starts it only if the boss is still idle. If
    /// something such as a defense animation interrupts, that start is dropped, and the next
    /// ReturnToIdleState attacks at once with the pending sequence because sequenceReady stays
    /// true.
    /// </summary>
    private IEnumerator SelectSequence() {

        if (sequenceReady) {
            Attack();
            yield break;
        }

        // Closes any window left over from the previous sequence before switching.
        if (activeSequence != null) {
            activeSequence.Vulnerable = false;
        }

        if (myStatus == Enemystate.Normal) {
            int seq = Random.Range(0, 2);
            switch (seq) {
                case 0:
                    activeSequence = secuencia1;
                    uppercutSequence = false;
                break;
                case 1:
                    activeSequence = secuencia2;
                    uppercutSequence = true;
                    uppercutCount = 0;
                    uppercutLimit = UnityEngine.Random.Range(2, 6);
                break;
            }
        }
        else if (myStatus == Enemystate.Angry) {
            // Seven equally likely cases over four sequences: secuencia5, 6 and 7 each get two
            // chances in seven, and the uppercut secuencia4 gets one.
            int seq = Random.Range(0, 7);
            switch (seq) {
                case 0:
                    activeSequence = secuencia6;
                    uppercutSequence = false;
                break;
                case 1:
                    activeSequence = secuencia7;
                    uppercutSequence = false;
                break;
                case 2:
                    activeSequence = secuencia5;
                    uppercutSequence = false;
                break;
                case 3:
                    activeSequence = secuencia4;
                    uppercutSequence = true;
                    uppercutCount = 0;
                    // Angry uppercut loops draw a limit of 3 to 6 (the int upper bound is
                    // exclusive), against 2 to 5 in the Normal phase.
                    uppercutLimit = UnityEngine.Random.Range(3, 7);
                break;
                case 4:
                    activeSequence = secuencia5;
                    uppercutSequence = false;
                break;
                case 5:
                    activeSequence = secuencia6;
                    uppercutSequence = false;
                break;
                case 6:
                    activeSequence = secuencia7;
                    uppercutSequence = false;
                break;
            }
        }

        sequenceReady = true;
        
        if (myStatus == Enemystate.Normal) {
            yield return new WaitForSeconds(Random.Range(2f, 3f));
        }
        else if (myStatus == Enemystate.Angry) {

            yield return new WaitForSeconds(Random.Range(0.8f, 1.5f));
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName(States.KillPatrick_Idle.ToString())) {
            Attack();
        }
    }

    /// <summary>
    /// Plays the attack at sequenceCounter; callers keep sequenceCounter below Ataques.Count.
    /// </summary>
    private void Attack() {
        States state = (States)activeSequence.Ataques[sequenceCounter];
        RunStateAnimation(state.ToString());
    }

    /// <summary>
    /// The hit reaction mirrors the punching side, so a right punch plays a left-side hit. Every
    /// call costs 10 life, even for an input with no matching animation.
    /// </summary>
    private void ITakeDamage(GlobalValues.PlayerInputs _playerInput) {
            switch (_playerInput) {
                case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                    RunStateAnimation(States.KillPatrick_Hit_Down_Left.ToString());
                break;
                case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                    RunStateAnimation(States.KillPatrick_Hit_Down_Right.ToString());
                break;
                case GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho:
                    RunStateAnimation(States.KillPatrick_HitLeft.ToString());
                break;
                case GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo:
                    RunStateAnimation(States.KillPatrick_HitRight.ToString());
                break;
            }

        LifeDown(10);
    }

    /// <summary>
    /// Restart point for the attack cycle: stops the pending SelectSequence, rewinds to the first
    /// attack and starts a new selection. While dizzy it does nothing and leaves DizzyOff to call
    /// it again; during the critical hit it only shows idle.
    /// </summary>
    private void ReturnToIdleState() {
        if (critico) {
            RunStateAnimation(States.KillPatrick_Idle.ToString());
            return;
        }

        if (!imDizzy) {
            RunStateAnimation(States.KillPatrick_Idle.ToString());

            // Stopping first keeps two selection coroutines from both calling Attack.
            StopCoroutine(sequenceCorutina);
            sequenceCounter = 0;            
            sequenceCorutina = SelectSequence();
            StartCoroutine(sequenceCorutina);
        }
    }

    private void DizzyOff() {
        imDizzy = false;
        ReturnToIdleState();
    }

    /// <summary>
    /// When the boss wins in the Angry phase, the game moves to the Intro2 scene after 3.5 s; a win
    /// in the Normal phase reloads the tutorial fight.
    /// </summary>
    public override void BattleWon() {
        print("Victory");
        RunStateAnimation(States.KillPatrick_Victory.ToString());
        MusicManager.Instance.PlayCampana();
        if (myStatus == Enemystate.Angry) {
            Invoke("GoIntro2", 3.5f);
        }
        else {
            Invoke("ReiniciaPelea", 3.5f);
        }
    }

    /// <summary>
    /// Each scene change fades out first and loads two seconds later.
    /// </summary>
    public void GoIntro2() {
        iManager.FadeToBlack();
        Invoke("CargaIntro2", 2f); 
    }

    public void ReiniciaPelea() {
        iManager.FadeToBlack();
        Invoke("CargaPelea", 2f); 
    }

    public void CargaIntro2() {
        Application.LoadLevel("Intro2");   
    }

    public void CargaPelea() {
        Application.LoadLevel("PeleaTutorial");
    }

    //**** Inicio de batalla ****//
    protected override void BattleStart() {
        // Resets the per-fight flags to the Normal phase and launches the first selection;
        // ConstructSequences runs before SelectSequence reads the sequences.
        base.BattleStart();

        // The first counter comes after 2 or 3 idle punches; later thresholds are drawn from 2 to
        // 5 in Defense.
        blocksToCounter = Random.Range(2, 4);

        iCanTakeDamage = false;
        sequenceReady = false;
        uppercutSequence = false;
        critico = false;
        imDead = false;
        uppercutCount = 0;
        myStatus = Enemystate.Normal;
        ConstructSequences();
        sequenceCounter = 0;

        if (myStatus != Enemystate.Victory) {
            sequenceCorutina = SelectSequence();
            StartCoroutine(sequenceCorutina);
        }
    }

    /// <summary>
    /// On the first knockout the boss becomes Angry with 600 life: pending timers and the sequence
    /// coroutine stop, the player is frozen, and the boss animator pauses 1.2 s for the critical
    /// hit, after which AnimationHitEnded leads into Intermission. On the second knockout the same
    /// cancellations run, imDead keeps AnimationHitEnded from returning to idle, the player is
    /// stopped after 0.2 s and BattleEnd runs after 1.2 s.
    /// </summary>
    protected override void BattleNextState() {
        base.BattleNextState();

        //ESTADO NORMAL A AGRESIVO
        if (myStatus == Enemystate.Normal) {
            myStatus = Enemystate.Angry;
            life = 600;
            CancelInvoke("ReturnToIdleState");
            CancelInvoke("DizzyOff");
            imDizzy = false;
            StopCoroutine(sequenceCorutina);

            fightingStatePlayer.canMove = false;
            critico = true;
            MusicManager.Instance.PlayCrit();
            fightingStatePlayer.CritHitAnim();
            animator.speed = 0;
            Invoke(returnSpeed, 1.2f);
        }
        else if (myStatus == Enemystate.Angry) {
            StopCoroutine(sequenceCorutina);
            CancelInvoke("ReturnToIdleState");
            CancelInvoke("DizzyOff");
            imDizzy = false;
            imDead = true;
            Invoke("DetenPatoBox", 0.2f);
            Invoke("BattleEnd", 1.2f);
        }
    }

    /// <summary>
    /// Restores the player's animator speed after DetenPatoBox, then plays the death animation.
    /// </summary>
    protected override void BattleEnd() {
        base.BattleEnd();
        ContinuaPatobox();
        RunStateAnimation(States.KillPatrick_Death.ToString());
        
    }

    void DetenPatoBox() {
        fightingStatePlayer.DetenPatoBox();
    }

    void ContinuaPatobox() {
        fightingStatePlayer.ReturnAnimatorSpeed();
    }

    

    /// <summary>
    /// Reached through Invoke(returnSpeed) to end the freeze set in BattleNextState.
    /// </summary>
    public void ReturnAnimatorSpeed() {
        animator.speed = 1;
    }
}
