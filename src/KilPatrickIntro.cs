/*
 * Runs a two-phase boss fight. Once loading ends, Start hooks OnPlayerAttack to the player's
 * FightingState and schedules IniciaCombo through Invoke. PreparaCombo fills the ataques queue
 * with a random combo chosen by currentPhase, and ProcesaCombo plays the head of that queue only
 * from the idle state while estado is Fighting. Player hits lower life, drive the dizzy counter
 * loopsGolpe and cancel the queue. ChecaCrit moves phase 0 into the intermission and phase 1 into
 * the win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KilPatrickIntro : MonoBehaviour {

	enum Combinaciones{
		Combinacion1,
		Combinacion2,
		Combinacion3,
		Combinacion4,
		Combinacion5
	}

	const string animGanar = "KillPatrick_Victory";
	const string animTaunt = "KillPatrick_Taunt";
	const string animIdle = "KillPatrick_Idle";
	const string animBlock = "KillPatrick_block";
	const string animDizzy = "KillPatrick_Dizzy";
	const string animHitLeft = "KillPatrick_HitLeft";
	const string animHitRight = "KillPatrick_HitRight";
	const string animHitDownRight = "KillPatrick_Hit_Down_Right";
	const string animTire = "KillPatrick_Tired";
	const string animDodgeR = "KillPatrick_DodgeRight";
	const string animLeftCounter = "KillPatrick_AttackLeftCounter";
	const string animLeftFast = "KillPatrick_AttackLeftFast";
	const string animUppercut = "KillPatrick_Uppercut";
	const string animSlowUppercut = "KillPatrick_UppercutSlow";
	const string animAttackLeft = "KillPatrick_AttackLeft";
	const string animAttackRight = "KillPatrick_AttackRight";
	const string animAttackRightSlow = "KillPatrick_AttackRightSlow";
	const string animAttackLeftSlow = "KillPatrick_AttackLeftSlow";
	const string animHitDownLeft= "KillPatrick_Hit_Down_Left";
	const string animBlockLow = "KillPatrick_block_low";
	const string animDodgeLeft = "KillPatrick_DodgeLeft";
	const string animCounterRight = "KillPatrick_AttackRightCounter";
	const string animDeath = "KillPatrick_Death";
	const string animUppercutLeft = "KillPatrick_UppercutLeft";
	const string animAttackRightFast = "KillPatrick_AttackRightFast";

	/// <summary>
	/// Method names passed to Invoke and CancelInvoke, so each constant must match its method's
	/// name exactly or the schedule silently does nothing.
	/// </summary>
	const string invokeCombo = "IniciaCombo";
	const string preparaCombo="PreparaCombo";

	const string nameBoolGanar = "Ganar";
	const string nameIntLoops = "Loops";
	const string returnSpeed = "ReturnAnimatorSpeed";
	const string metodoGanar = "GanaPelea";
	const string ChecaDizzyMetodo="ResetDizzy";
	const string metodoIntermission= "PreparaIntermission";
	const string metodoCargaIntro="CargaIntro2";
	const string metodoGoIntro2="GoIntro2";
	const string metodoReinicia="Reinicia";
	const string metodoRealEscena="RealReinicio";

	Animator myAnimator;
	public GameObject player;
	/// <summary>
	/// life starts at 100 in BattleStart; damageNormal is subtracted per landed hit and set to zero
	/// by the phase-0 crit.
	/// </summary>
	float life,damageNormal=3f;
	FightingState fightingStatePlayer;
	/// <summary>
	/// loopsGolpe counts hits in a dizzy spell and is mirrored to the Animator int Loops, where 3
	/// or more ends the spell; currentPhase runs 0, 1, then 2 after the final crit.
	/// </summary>
	int loopsGolpe,currentPhase;
	List<KilAtaques> ataques;
	KilEstados estado;
	/// <summary>
	/// canPunch marks the window in which a player punch always lands; setVulnerable flips it.
	/// </summary>
	bool canPunch,pendingCombo;
	public IntroManager iManager;
	public GameObject animacionDrogas,camaraPato;
	public KilAudio kAudio;
	public PatoFightSounds pAudio;
	GameObject particulaBlood;
	public ParticulasPeleaManager pManager;

	void Awake(){
		// Needs the blood particle object as the first child and a KillEnterIdle behaviour on the
		// Animator, otherwise Awake throws.
		particulaBlood = transform.GetChild(0).gameObject;
		myAnimator = GetComponent<Animator> ();
		ataques = new List<KilAtaques>();
		myAnimator.GetBehaviour<KillEnterIdle>().kilPatrick = this;
	}

	IEnumerator Start () {

		// Waits frame by frame until loading finishes, so the fight and its combo timer do not
		// start during a load.
		while(LoadingManager.Instance.isLoading)
		{
			yield return null;
		}
		fightingStatePlayer = player.GetComponent<FightingState> ();
		BattleStart ();
		pendingCombo = false;
	}

	void BattleStart (){
		currentPhase = 0;
		fightingStatePlayer.OnPlayerAttack += new FightingState.OnPlayerAttackEvent (OnPlayerAttack);
		life = 100f;
		estado = KilEstados.Fighting;
		fightingStatePlayer.PlayBackCheer ();
		// First combo comes after 2 seconds, plus the further 1-second delay inside IniciaCombo.
		Invoke (invokeCombo, 2);
	}

	void OnPlayerAttack(GlobalValues.PlayerInputs _playerInput){
		// Only the four punch inputs are handled; any other input is ignored.
		if (_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho || _playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho || _playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo || _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo) {
			// Three cases in order: an open punish window, the dizzy animation, then idle. In any
			// other animator state the punch does nothing.
			if (canPunch) {
				kAudio.PlayHit();
				canPunch = false;
				SetAnimHit (_playerInput);
				// A fresh dizzy spell: the counter restarts at 0 and the queued combo is dropped
				// so the boss cannot attack while stunned.
				myAnimator.SetInteger (nameIntLoops, 0);
				loopsGolpe = 0;
				estado = KilEstados.Dizzy;
				LimpiaCombo ();
				life -= damageNormal;
				// With 3 damage from 100, the seventeenth landed hit leaves life at 49, under the
				// phase-0 threshold of 50; the crit path then forces loopsGolpe to 3 to end the
				// spell.
				if (ChecaCrit ()) {
					loopsGolpe = 3;
					myAnimator.SetInteger (nameIntLoops, loopsGolpe);
				}else{
					// Fallback that ends the dizzy spell after 5 seconds if the player stops
					// hitting.
					Invoke (ChecaDizzyMetodo, 5);
				}
			} else if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animDizzy)) {
				// Follow-up hit while dizzy: each one raises loopsGolpe, and at 3 ChecaDizzy
				// schedules the next combo and the crowd reacts.
				kAudio.PlayHit();
				SetAnimHit (_playerInput);
				loopsGolpe++;
				myAnimator.SetInteger (nameIntLoops, loopsGolpe);
				life -= damageNormal;
				estado = KilEstados.Dizzy;
				LimpiaCombo ();
				ChecaDizzy ();
				if (ChecaCrit ()) {
					loopsGolpe = 3;
					myAnimator.SetInteger (nameIntLoops, loopsGolpe);
				}else if(loopsGolpe>=3){
					fightingStatePlayer.PlayCheer ();
					pManager.ActivaFlahes ();
				}
			} else if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animIdle)) {
				// probHit 0 to 5 gives 2 in 6 a clean hit, 2 in 6 a counter on the punch's side,
				// and 2 in 6 a dodge or block, split evenly by probBlock.
				int probHit = Random.Range (0, 6);
				int probBlock = Random.Range (0, 2);
				if (probHit == 0 || probHit == 1) {
					kAudio.PlayHit();
					SetAnimHit (_playerInput);
					// A clean hit from idle sets loopsGolpe to 3 at once, so it counts as an
					// already finished dizzy spell.
					loopsGolpe = 3;
					myAnimator.SetInteger (nameIntLoops, loopsGolpe);
					life -= damageNormal;
				} else if (probHit == 2 || probHit == 3) {
					if(_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho || _playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho)
					{
						myAnimator.Play (animCounterRight, 0, 0f);
					}else{
						myAnimator.Play (animLeftCounter, 0, 0f);
					}
				}else if(_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho || _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo){
					if (probBlock == 0) {
						if(_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho){
							myAnimator.Play (animDodgeR, 0, 0f);
						}else{
							myAnimator.Play (animDodgeLeft, 0, 0f);
						}
					} else {
						kAudio.PlayBlock();
						myAnimator.Play (animBlock, 0, 0f);
					}
				}else{
					if (probBlock == 0) {
						if(_playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho){
							myAnimator.Play (animDodgeR, 0, 0f);
						}else{
							myAnimator.Play (animDodgeLeft, 0, 0f);
						}
					} else {
						kAudio.PlayBlock();
						myAnimator.Play (animBlockLow, 0, 0f);
					}
				}
			}
		}
	}

	void ChecaDizzy(){
		// Only a completed spell of three or more hits hands control back to the combo loop, after
		// 1 second.
		if (loopsGolpe >= 3) {
			
			if (currentPhase == 0) {
				estado = KilEstados.Fighting;
			} else if (currentPhase == 1) {
				estado = KilEstados.Fighting;
			}
			Invoke (invokeCombo, 1);
		}
	}

	void ResetDizzy(){
		// Skipped while a crit has frozen the Animator at speed 0 and when the spell already
		// ended, so the combo is not scheduled twice.
		if (loopsGolpe < 3 && myAnimator.speed!=0) {
			loopsGolpe = 3;
			if (currentPhase == 0) {
				estado = KilEstados.Fighting;
			} else if (currentPhase == 1) {
				estado = KilEstados.Fighting;
			}
			Invoke (invokeCombo, 1);
		}
	}

	public void IniciaCombo(){
		// Random.Range with int arguments excludes the upper bound, so this delay is always 1
		// second.
		Invoke (preparaCombo, Random.Range (1,2));
	}

	void PreparaCombo(){
		// Four equally likely cases: in phase 0 AtaqueNormal gets two of them, in phase 1 each of
		// Combinacion1 to 4 gets one, and in phase 2 nothing is queued.
		switch(Random.Range(0, 4)){
		case 0:
			if (currentPhase == 0) {
				AtaqueNormal ();
			} else if (currentPhase == 1) {
				Combinacion1 ();
			}
			break;
		case 1:
			if (currentPhase == 0) {
				UppercutNormal ();
			} else if (currentPhase == 1) {
				Combinacion2 ();
			}
			break;
		case 2:
			if (currentPhase == 0) {
				AtaqueLeftRight ();
			} else if (currentPhase == 1) {
				Combinacion3 ();
			}
			break;
		case 3:
			if (currentPhase == 0) {
				AtaqueNormal ();
			} else if (currentPhase == 1) {
				Combinacion4 ();
			}
			break;
		}
	}

	public void ProcesaCombo(){
		// Plays one queued attack per call and only from idle; outside Fighting the queue is
		// discarded, and an empty queue during Fighting starts a new combo.
		if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animIdle)) {
			if (estado != KilEstados.Fighting) {
				ataques.Clear ();
			} else {
				if (ataques.Count > 0) {

					switch (ataques [0]) {
					case KilAtaques.FastLeft:
						myAnimator.Play (animLeftFast, 0, 0f);
						break;
					case KilAtaques.FastRight:
						myAnimator.Play (animAttackRightFast, 0, 0f);
						break;
					case KilAtaques.LeftHang:
						myAnimator.Play (animAttackLeftSlow, 0, 0f);
						break;
					case KilAtaques.RightHang:
						myAnimator.Play (animAttackRightSlow, 0, 0f);
						break;
					case KilAtaques.LeftUppercut:
						myAnimator.Play (animUppercutLeft, 0, 0f);
						break;
					case KilAtaques.RightUppercut:
						myAnimator.Play (animUppercut, 0, 0f);
						break;
					case KilAtaques.LeftPunch:
						myAnimator.Play (animAttackLeft, 0, 0f);
						break;
					case KilAtaques.RightPunch:
						myAnimator.Play (animAttackRight, 0, 0f);
						break;
					case KilAtaques.SlowUppercut:
						myAnimator.Play (animSlowUppercut, 0, 0f);
						break;
					}
					// Removing the played head makes the next call play the following attack, so
					// the order added is the order played.
					ataques.RemoveAt (0);
				} else {
					IniciaCombo ();
				}
			}
		}
	}
		

	public void BackIdle(){
		myAnimator.Play (animIdle, 0, 0f);
	}

	public void setVulnerable(){
		// Toggles rather than sets, so calls must come in open/close pairs to keep the window in
		// step.
		canPunch = !canPunch;
	}

	/// <summary>
	/// Runs when the player loses: in phase 0 the tutorial fight scene reloads, from phase 1 on the
	/// game moves to Intro2, each after 3.5 seconds.
	/// </summary>
	public void PierdePato(){
		estado = KilEstados.Muerto;
		canPunch = false;
		myAnimator.Play (animGanar, 0, 0f);
		MusicManager.Instance.PlayCampana ();
		if (currentPhase == 0) {
			Invoke (metodoReinicia, 3.5f);
		}else{
			Invoke (metodoGoIntro2, 3.5f);
		}
	}

	void LimpiaCombo(){
		// Cancels only a pending IniciaCombo; a PreparaCombo that is already scheduled still runs,
		// but it queues nothing unless estado is Fighting.
		CancelInvoke (invokeCombo);
		ataques.Clear ();
	}

	bool ChecaCrit(){
		// Phase 0 below 50 life freezes the Animator, then 1.2 seconds later restores its speed
		// and starts the intermission; phase 1 below 0 freezes it, then calls GanaPelea. Returns
		// true only when a threshold is crossed.
		if (currentPhase == 0) {
			if (life < 50f) {
				pManager.AngryFaces ();
				loopsGolpe = 3;
				fightingStatePlayer.CritHitAnim ();
				Invoke (returnSpeed, 1.2f);
				Invoke (metodoIntermission, 1.2f);
				myAnimator.speed = 0;
				currentPhase = 1;
				estado = KilEstados.Fighting;
				pAudio.PlayCritEffect ();
				MusicManager.Instance.SlowTheme ();
				damageNormal = 0f;
				return true;
			}
		} else if (currentPhase == 1) {
			if (life < 0f) {
				pManager.AngryFaces ();
				currentPhase = 2;
				fightingStatePlayer.CritHitAnim ();
				Invoke (returnSpeed, 1.2f);
				Invoke (metodoGanar, 1.2f);
				myAnimator.speed = 0;
				estado = KilEstados.Muerto;
				pAudio.PlayCritEffect ();
				MusicManager.Instance.SlowTheme ();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Invoked by name 1.2 seconds after a crit to undo the freeze and restart the theme and crowd
	/// effects.
	/// </summary>
	public void ReturnAnimatorSpeed(){
		MusicManager.Instance.ReturnTheme ();
		pManager.ActivaFaces ();
		fightingStatePlayer.PlayCheer ();
		pManager.ActivaFlahes ();
		myAnimator.speed = 1;
	}

	void GanaPelea(){
		estado = KilEstados.Muerto;
		canPunch = false;
		myAnimator.SetBool (nameBoolGanar, true);
	}

	/// <summary>
	/// Reactions are mirrored: a right punch plays a left-side hit animation and a left punch a
	/// right-side one.
	/// </summary>
	void SetAnimHit(GlobalValues.PlayerInputs _playerInput){
		if (_playerInput == GlobalValues.PlayerInputs.BotonGolpeDerecho) {
			myAnimator.Play (animHitDownLeft, 0, 0f);
		}else if(_playerInput == GlobalValues.PlayerInputs.BotonGolpeIzquierdo) {
			myAnimator.Play(animHitDownRight,0, 0f);
		}else if(_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho) {
			myAnimator.Play(animHitLeft,0, 0f);
		}else if(_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo) {
			myAnimator.Play(animHitRight,0, 0f);
		}
	}
		

	void ChecaGolpeEasy(){//USED IN ANIMATIONS
		fightingStatePlayer.CheckDamageEasy (15);
	}

	void ChecaCritEasy(){	//USED IN ANIMATIONS
		fightingStatePlayer.CheckCritEasy (20);
	}

	public void GetHitBlood(){
		// Disabling then enabling the first child re-activates it on each call, even if it is
		// still active from the previous hit.
		particulaBlood.SetActive (false);
		particulaBlood.SetActive (true);
	}
	public void GetHitBloodLowRight(){
		pManager.ActivaBloodLowRight ();
	}

	public void GetHitBloodLowLeft(){
		pManager.ActivaBloodLowLeft ();
	}

	void PreparaIntermission(){
		fightingStatePlayer.canMove = false;
		MusicManager.Instance.PlayCampana ();
		estado = KilEstados.StandBy;
		LimpiaCombo ();
		StartCoroutine (Intermission ());
	}

	IEnumerator Intermission(){
		// Intermission of 16.6 seconds in all: fade out, show animacionDrogas in place of
		// camaraPato, fade back, add blur, then reopen the fight.
		yield return new WaitForSeconds (1.5f);
		iManager.FadeToBlack ();
		yield return new WaitForSeconds (1.5f);
		iManager.FadeToWhite ();
		camaraPato.SetActive (false);
		animacionDrogas.SetActive (true);
		yield return new WaitForSeconds (6.3f);
		iManager.FadeToBlack ();
		yield return new WaitForSeconds (1f);
		animacionDrogas.SetActive (false);
		camaraPato.SetActive (true);
		iManager.FadeToWhite ();
		yield return new WaitForSeconds (1.3f);
		pManager.ActivaBlur ();
		yield return new WaitForSeconds (5f);
		MusicManager.Instance.PlayCampana ();
		fightingStatePlayer.canMove = true;
		estado = KilEstados.Fighting;
		// Calls PreparaCombo directly, skipping IniciaCombo; currentPhase is already 1, so a
		// phase-1 combination is chosen.
		Invoke (preparaCombo, 1);
	}

	void AtaqueNormal(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();
			int combo = Random.Range (0, 2);

			if (combo == 0) {
				ataques.Add (KilAtaques.LeftPunch);
			} else {
				ataques.Add (KilAtaques.RightPunch);
			}

			ProcesaCombo ();
		}
	}

	void UppercutNormal(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();
			ataques.Add (KilAtaques.SlowUppercut);
			ProcesaCombo ();
		}
	}

	void AtaqueLeftRight(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();
			// Two-hit combo: a fast jab on one side, then a normal punch from the other.
			int combo = Random.Range (0, 2);

			if (combo == 0) {
				ataques.Add (KilAtaques.FastLeft);
				ataques.Add (KilAtaques.RightPunch);
			} else {
				ataques.Add (KilAtaques.FastRight);
				ataques.Add (KilAtaques.LeftPunch);
			}
			ProcesaCombo ();
		}
	}
	public void GoIntro2(){
		LoadingManager.Instance.Load(GlobalValues.ScenesNames.Intro2, LoadingManager.LoadingType.Fade);
	}

	public void Reinicia(){
		LoadingManager.Instance.Load(GlobalValues.ScenesNames.PeleaTutorial, LoadingManager.LoadingType.Fade);
	}

	void RealReinicio(){

	}
		
	public void CargaIntro2(){
	}

	void Combinacion1(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();
			// A fast left, then an uppercut from either side, 50/50.
			int combo = Random.Range (0, 2);

			if (combo == 0) {
				ataques.Add (KilAtaques.FastLeft);
				ataques.Add (KilAtaques.LeftUppercut);
			} else {
				ataques.Add (KilAtaques.FastLeft);
				ataques.Add (KilAtaques.RightUppercut);
			}

			ProcesaCombo ();
		}
	}

	void Combinacion2(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();
			// Four alternating hits, either all uppercuts or all fast punches, chosen 50/50.
			int combo = Random.Range (0, 2);
			if (combo == 0) {
				ataques.Add (KilAtaques.LeftUppercut);
				ataques.Add (KilAtaques.RightUppercut);
				ataques.Add (KilAtaques.LeftUppercut);
				ataques.Add (KilAtaques.RightUppercut);

			} else {
				ataques.Add (KilAtaques.FastLeft);
				ataques.Add (KilAtaques.FastRight);
				ataques.Add (KilAtaques.FastLeft);
				ataques.Add (KilAtaques.FastRight);
			}

			ProcesaCombo ();
		}
	}



	void Combinacion3(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();

			ataques.Add (KilAtaques.FastLeft);
			ataques.Add (KilAtaques.FastRight);
			ataques.Add (KilAtaques.LeftUppercut);
			ataques.Add (KilAtaques.RightUppercut);
			ataques.Add (KilAtaques.SlowUppercut);

			ProcesaCombo ();
		}
	}




	void Combinacion4(){
		if (estado == KilEstados.Fighting) {
			ataques.Clear ();
			ataques.Add (KilAtaques.LeftUppercut);
			ataques.Add (KilAtaques.LeftUppercut);
			ataques.Add (KilAtaques.RightUppercut);
			ataques.Add (KilAtaques.FastLeft);
			ataques.Add (KilAtaques.FastRight);
			ProcesaCombo ();
		}
	}
}
