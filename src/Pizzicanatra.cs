/*
 * Runs the Pizzicanatra boss fight alongside its helper Lola: it queues attack combos, plays the
 * matching states on both Animators, reacts to the player's forward punches and tracks the boss's
 * life through three phases. Once loading ends, Start hooks the player's FightingState attack
 * event. From then on, control moves through Invoke timers named by string constants (IniciaCombo,
 * then PreparaCombo, then a combo builder, then ProcesaCombo) and through public calls made from
 * outside, such as food hits, smelling, vomiting and idle returns. The ataques list is the shared
 * combo queue, estado decides whether combos may be built or kept, and currentPhase picks both the
 * combo table and the life threshold that ChecaCrit watches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every state change goes through Animator.Play or GetCurrentAnimatorStateInfo(0).IsName with the
/// names below, so each string must match a state name in the controller exactly; a misspelt one
/// makes the IsName checks silently fail.
/// </summary>
public class Pizzicanatra : MonoBehaviour
{
		//Animaciones
		private const string animComer = "Pizzi_Comer";
		/// <summary>
		/// Boss state names for layer 0, grouped with the line above; the Fast variants are the
		/// phase 2 versions of the same attacks.
		/// </summary>
		private const string animGanar = "Pizzi_Ganar";
		private const string animVomita = "Pizzi_Vomita";
		private const string animCaraDisgust = "Pizzi_Disgust";
		private const string animBlock = "Pizzi_BlockL";
		private const string animDisgust = "Pizzi_Tira_Sopa";
		private const string animCucharazo = "Pizzi_Golpe_Frente";
		private const string animIdleFront = "Pizzi_Idle_Front";
		private const string animIdleBack = "Pizzi_Idle_Back";
		private const string animInicioOler = "Pizzi_Oler_Inicio";
		private const string animLoopOler = "Pizzi_Oler_Loop";
		private const string animGolpe = "Pizzi_Hit_F";
		private const string animLangosta = "Pizzi_Golpe_Langosta";
		private const string animGolpeSopaR = "Pizzi_Golpe_SopaR";
		private const string animGolpeSopaL = "Pizzi_Golpe_SopaL";
		private const string animDizzy = "Pizzi_Dizzy";
		/// <summary>
		/// Holds the same string as animBlock, so both constants refer to one state.
		/// </summary>
		private const string animBlockL = "Pizzi_BlockL";
		private const string animBlockR = "Pizzi_BlockR";
		private const string animCounterL= "Pizzi_CounterL";
		private const string animCounterR = "Pizzi_CounterR";
		private const string animGolpeSopaFastL = "Pizzi_Golpe_SopaL_Fast";
		private const string animGolpeSopaFastR = "Pizzi_Golpe_SopaR_Fast";
		private const string animCucharazoFast = "Pizzi_FrenteFast";
		private const string animLangostaFast = "Pizzi_Golpe_Langosta_Fast";

		//Animaciones de lola
		private const string animLolaFrente = "Lola_Golpe_Frente";
		/// <summary>
		/// State names played on lolaAnim; ProcesaCombo also waits for Lola to be back in Lola_Idle
		/// before it starts the next step.
		/// </summary>
		private const string animLolaIdle = "Lola_Idle";
		private const string animLolaLadoL = "Lola_Golpe_LadoR";
		private const string animLolaLadoR = "Lola_Golpe_LadoL";
		private const string animLolaToma = "Lola_Toma_Langosta";
		private const string animLolaDosLados = "Lola_Dos_Lados";
		private const string animLolaFrenteFast = "Lola_Golpe_Frente_Fast";
		private const string animLolaTomaFast = "Lola_Toma_Langosta_Fast";
		private const string animLolaHit = "Lola_Hit";
		private const string animLolaHitAlt = "Lola_Hit_Alt";

		//Comandos
		private const string turnOffOler = "TurnOffOler";

		//Bools e Ints
		private const string nameIntLoops = "Loops";
		/// <summary>
		/// Animator parameter names: the Loops integer receives the hit, smell and vomit counters,
		/// and Ganar is set to true on the win.
		/// </summary>
		private const string nameBoolGanar = "Ganar";

		//Métodos

		private const string ChecaDizzyMetodo = "ResetDizzy";
		/// <summary>
		/// Method names used with Invoke and CancelInvoke, which look the method up by name at run
		/// time; renaming a method without changing its string here makes the timer do nothing.
		/// </summary>
		private const string reiniciaMetodo = "RealReiniciaComida";
		private const string reiniciaNivel = "ReinicioNivel";
		private const string preparaCombo = "PreparaCombo";
		private const string returnSpeed = "ReturnAnimatorSpeed";
		private const string invokeCombo = "IniciaCombo";
		private const string metodoGanar = "GanaPelea";
		private const string cargaThanks = "LoadThanks";

		private const string StartCheers = "StartCheer";
		private const string StopCheers = "StopCheer";

		public FoodGenerator foodGen;
		public GameObject winMessage;
		public Lola_Pizzicanatra lola;
		public FondoCocina fondoC;
		public StageSwapper stageSwapper;
		public PizziAudio pizziAudio;
		public PatoFightSounds patoAudio;
		public GameObject comidaBuena;
		public ParticulasPeleaManager pManager;
		public GameObject player;
		private Animator myAnimator;
		private Animator lolaAnim;
		/// <summary>
		/// Boss hit points, set to 80 by BattleStart; each landed punch removes damageNormal (3)
		/// and ComeComida gives 3 back, while ChecaCrit compares the value with 66, 33 and 0.
		/// </summary>
		private float life;
		private float damageNormal = 3f;
		private float damageFood = 1f;

		private FightingState fightingStatePlayer;
		/// <summary>
		/// Counts smell or vomit loops and is reset by EmpiezaOler and EmpiezaVomitar, since both
		/// share this one counter.
		/// </summary>
		private int loopsOler = 0;
		/// <summary>
		/// Punches taken while dizzy; reaching 3 ends the dizzy spell, and several paths write 3
		/// directly to end it at once.
		/// </summary>
		private int loopsGolpe = 0;

		//Attack List
		private List<PizziAtaques> ataques = new List<PizziAtaques>();

		//Estados
		private PizziEstados estado;
		/// <summary>
		/// 0 and 1 are fighting phases, 2 is the final phase, and 3 is set only after defeat.
		/// </summary>
		private int currentPhase = 0;
		/// <summary>
		/// Opened and closed by setVulnerable; while true, a forward punch lands whatever animation
		/// is playing.
		/// </summary>
		private bool canPunch = false;
		private bool frontIdle = true;
		/// <summary>
		/// Bad food hits since the last vomit, read by ChecaVomita.
		/// </summary>
		private int barfFactor = 0;
		private int barfLoops = 0;
		/// <summary>
		/// State machine behaviours of type PizziEnterIdle on this Animator; Awake gives each one a
		/// reference back to this component.
		/// </summary>
		private PizziEnterIdle[] behaviours;

		/// <summary>
		/// Waits one frame at a time until LoadingManager reports loading is over, so the fight and
		/// its first combo timer do not start during a scene load.
		/// </summary>
		private IEnumerator Start ()
		{
				while (LoadingManager.Instance.isLoading) {
						yield return null;
				}
				fightingStatePlayer = player.GetComponent<FightingState> ();
				BattleStart ();

		}

		void Awake ()
		{
				// Awake runs before Start, so both Animators and the behaviour back-references are
				// ready before the fight begins.
				myAnimator = GetComponent<Animator> ();
				lolaAnim = lola.GetComponent<Animator> ();
				// Any PizziEnterIdle left without this reference would have no boss to call.
				behaviours = myAnimator.GetBehaviours<PizziEnterIdle> ();
				for (int i = 0; i < behaviours.Length; i++) {
						behaviours [i].pizzi = this;
				}
		}

		/// <summary>
		/// Sets up phase 0: bubbles audio loop, 80 life, Peleando state and the first combo after a
		/// delay.
		/// </summary>
		private void BattleStart ()
		{
				pizziAudio.PlayLoopBubbles ();
				currentPhase = 0;
				// Sends every player attack to OnPlayerAttack.
				player.GetComponent<FightingState> ().OnPlayerAttack += OnPlayerAttack;
				life = 80;
				estado = PizziEstados.Peleando;
				// IniciaCombo adds its own 1 to 2 second delay, so the first attack comes 3 to 4
				// seconds after the fight starts.
				Invoke (invokeCombo, 2);
		}

		/// <summary>
		/// Starts straight in phase 1 with a back idle and a food refill.
		/// </summary>
		private void BattleAlternateStart ()
		{
				player.GetComponent<FightingState> ().OnPlayerAttack += OnPlayerAttack;
				// 35 is just above the phase 1 threshold of 33, so a single punch (35 - 3 = 32)
				// triggers the phase 2 crit in ChecaCrit.
				life = 35f;
				currentPhase = 1;
				frontIdle = false;
				estado = PizziEstados.Cocinando;
				ReiniciaComida ();
				BackIdle ();
		}

		/// <summary>
		/// Only the two forward punch combinations have any effect. The result depends on the
		/// boss's current layer 0 state: a vulnerable window (smell loop, vomit, or canPunch) stuns
		/// him, the dizzy state takes follow-up hits, front idle may block, counter or get hit, and
		/// every other state ignores the punch.
		/// </summary>
		private void OnPlayerAttack (GlobalValues.PlayerInputs _playerInput)
		{
			if (_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho || _playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeIzquierdo) {
				// The first hit in a window closes canPunch, so one window gives one stun.
				if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animLoopOler) || canPunch || myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animVomita)) {
						 	canPunch = false;
						 	pizziAudio.PlayPunch ();
						 	pizziAudio.PlayHit ();
						 	myAnimator.Play (animGolpe, 0, 0);
						 	lolaAnim.Play (animLolaHit, 0, 0);
						 	myAnimator.SetInteger (nameIntLoops, 0);
						 	loopsGolpe = 0;
						 	estado = PizziEstados.Dizzy;
						 	// Clears queued and scheduled attacks so the boss does not attack
						 	// while dizzy; ChecaDizzy or ResetDizzy schedules the next combo.
						 	LimpiaCombo ();
						 	life -= damageNormal;
						 	// When ChecaCrit changes phase, it has already ended the stun and
						 	// scheduled a combo, so Loops is set to 3 to end the dizzy animation.
						 	// Otherwise ResetDizzy is restarted as a 5 second fallback. It is
						 	// cancelled first so repeated stuns never leave more than one timer
						 	// pending.
						 	if (ChecaCrit ()) {
								 	loopsGolpe = 3;
								 	myAnimator.SetInteger (nameIntLoops, loopsGolpe);
						 	} else {
								 CancelInvoke (ChecaDizzyMetodo);
								 Invoke (ChecaDizzyMetodo, 5f);
						 	}
				} else if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animDizzy)) {
						 	// Example: the stun sets loopsGolpe to 0, then dizzy hits raise it to
						 	// 1, 2 and 3, and at 3 ChecaDizzy ends the spell.
						 	myAnimator.Play (animGolpe, 0, 0);
						 	lolaAnim.Play (animLolaHit, 0, 0);
						 	loopsGolpe++;
						 	myAnimator.SetInteger (nameIntLoops, loopsGolpe);
						 	pizziAudio.PlayHit ();
						 	pizziAudio.PlayPunch ();
						 	life -= damageNormal;
						 	estado = PizziEstados.Dizzy;
						 	// The crowd cheers and particle flashes fire only for phase 2
						 	// follow-up hits.
						 	if (currentPhase == 2) {
								 	patoAudio.PlayCheer ();
								 	pManager.ActivaFlahes ();
						 	}
						 	LimpiaCombo ();
						 	ChecaDizzy ();
						 	if (ChecaCrit ()) {
								 	loopsGolpe = 3;
								 	myAnimator.SetInteger (nameIntLoops, loopsGolpe);
						 	}
				} else if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animIdleFront)) {
						 	// Random.Range with ints excludes the maximum, so temp is 0 to 9. A
						 	// value of 0 or 1 (20%) lands a hit, 2 (10%) counters on the side of
						 	// the punch, and 3 to 9 (70%) blocks.
						 	int temp = Random.Range (0, 10);
						 	if (temp == 0 || temp == 1) {
								 	pizziAudio.PlayPunch ();
								 	pizziAudio.PlayHit ();
								 	myAnimator.Play (animGolpe, 0, 0);
								 	lolaAnim.Play (animLolaHitAlt, 0, 0);
								 	loopsGolpe = 3;
								 	myAnimator.SetInteger (nameIntLoops, loopsGolpe);
								 	life -= damageNormal;
								 	// The return value is not needed here because loopsGolpe is
								 	// already 3.
								 	ChecaCrit ();
						 	} else if (temp == 2) {
								 	if (_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho) {
										 	pizziAudio.PlayBlock ();
										 	myAnimator.Play (animCounterR, 0, 0);
								 	} else {
										 	pizziAudio.PlayBlock ();
										 	myAnimator.Play (animCounterL, 0, 0);
								 	}
						 	} else if (_playerInput == GlobalValues.PlayerInputs.CombinacionAdelanteGolpeDerecho) {
								 	// A right punch plays the state that the animBlock and
								 	// animBlockL constants name, while a left punch plays
								 	// animBlockR.
								 	pizziAudio.PlayBlock ();
								 	myAnimator.Play ("Pizzi_BlockL", 0, 0);
						 	} else {
								 	pizziAudio.PlayBlock ();
								 	myAnimator.Play (animBlockR, 0, 0);
						 	}
				}
		
			}
		}

		/// <summary>
		/// Ends dizziness once 3 follow-up hits have landed. It restores the phase's working state
		/// and schedules the next combo 1 second later, with IniciaCombo then adding its own 1 to 2
		/// seconds.
		/// </summary>
		private void ChecaDizzy ()
		{
				if (loopsGolpe >= 3) {
						if (currentPhase == 0) {
								estado = PizziEstados.Peleando;
						} else if (currentPhase == 1) {
								estado = PizziEstados.Cocinando;
						} else if(currentPhase == 2) {
								estado = PizziEstados.Cocinando;
								// In phase 2, each stun flips frontIdle, so PreparaCombo
								// alternates between the front and back combo sets.
								frontIdle = !frontIdle;
						}
						LimpiaCombo ();
						Invoke (invokeCombo, 1);
				}
		}

		/// <summary>
		/// Runs 5 seconds after a stun that did not finish with 3 hits. It does the same recovery
		/// as ChecaDizzy.
		/// </summary>
		private void ResetDizzy ()
		{
				// It skips if the stun already ended (loopsGolpe of 3 or more) or while a crit has
				// the Animator frozen at speed 0.
				if (loopsGolpe < 3 && myAnimator.speed != 0) {
						loopsGolpe = 3;
						if (currentPhase == 0) {
								estado = PizziEstados.Peleando;
						} else if (currentPhase == 1) {
								estado = PizziEstados.Cocinando;
						} else if(currentPhase == 2) {
								estado = PizziEstados.Cocinando;
								frontIdle = !frontIdle;
						}
						LimpiaCombo ();
						Invoke (invokeCombo, 1);
				}
		}

		/// <summary>
		/// Sets a trigger whose name matches the left block state name.
		/// </summary>
		private void Reaction (GlobalValues.PlayerInputs _playerInput)
		{
				myAnimator.SetTrigger ("Pizzi_BlockL");
		}

		/// <summary>
		/// Each bad food hit raises barfFactor; the fifth one makes the next ChecaVomita start
		/// vomiting.
		/// </summary>
		public void GetHitFoodBad ()
		{
				pizziAudio.Splat.Play ();
				estado = PizziEstados.Disgust;
				myAnimator.Play (animCaraDisgust, 0, 0);
				barfFactor++;
					
		}

		/// <summary>
		/// Setting Disgust makes ProcesaCombo's final guard drop any queued attack while the boss
		/// eats.
		/// </summary>
		public void GetHitFoodGood ()
		{
				estado = PizziEstados.Disgust;
				myAnimator.Play (animComer, 0, 0);
				pizziAudio.Splat.Play ();
		}

		/// <summary>
		/// Enojado is not a combo state, so no new combo can be built until something restores
		/// Cocinando or Peleando.
		/// </summary>
		public void RecetaMal ()
		{
				estado = PizziEstados.Enojado;
				LimpiaCombo ();
				myAnimator.Play (animDisgust, 0, 0);
		}

		/// <summary>
		/// Starts the smell sequence. While the smell loop plays, OnPlayerAttack treats it as a
		/// punch window.
		/// </summary>
		public void EmpiezaOler ()
		{
				pizziAudio.PlayFire ();
				myAnimator.Play (animInicioOler, 0, 0);
				// Cancels PreparaCombo explicitly before LimpiaCombo, which cancels it again along
				// with IniciaCombo and clears the queue.
				CancelInvoke (preparaCombo);
				LimpiaCombo ();
				loopsOler = 0;
		}

		/// <summary>
		/// Decides what follows a food reaction.
		/// </summary>
		public void ChecaVomita ()
		{
				// Example: after five GetHitFoodBad calls, barfFactor is 5, so it resets to 0 and
				// vomiting starts. With 4 or fewer, the boss returns to Peleando in phase 0 or
				// Cocinando otherwise, and goes back to idle.
				if (barfFactor >= 5) {
						barfFactor = 0;
						EmpiezaVomitar ();
				} else {
						if (currentPhase == 0) {
								estado = PizziEstados.Peleando;
						} else {
								estado = PizziEstados.Cocinando;
						}

						BackIdle ();

				}


		}

		/// <summary>
		/// While the vomit state plays, OnPlayerAttack accepts punches. Combos are cancelled and
		/// the shared loop counter restarts from 0.
		/// </summary>
		public void EmpiezaVomitar ()
		{
				pizziAudio.PlayHit ();
				estado = PizziEstados.Oliendo;
				myAnimator.Play (animVomita, 0, 0);
				CancelInvoke (preparaCombo);
				LimpiaCombo ();
				loopsOler = 0;
		}

		/// <summary>
		/// Writes the running smell loop count to the Loops parameter.
		/// </summary>
		void CheckLoopsOler ()
		{
				loopsOler++;
				myAnimator.SetInteger (nameIntLoops, loopsOler);
		}

		/// <summary>
		/// Counts vomit loops through the same parameter.
		/// </summary>
		void CheckLoopsVomita ()
		{
				loopsOler++;
				myAnimator.SetInteger (nameIntLoops, loopsOler);
				// Greater than 5 means the sixth call returns to idle; any later call calls
				// BackIdle again.
				if (loopsOler > 5) {

						BackIdle ();
							
				}
		}

		/// <summary>
		/// Delays the food refill by 1 second through RealReiniciaComida.
		/// </summary>
		private void ReiniciaComida ()
		{
				Invoke (reiniciaMetodo, 1);

		}

		/// <summary>
		/// Cancels any other pending refill first, so two quick ReiniciaComida calls result in one
		/// PreparaComida rather than two.
		/// </summary>
		private void RealReiniciaComida ()
		{
				CancelInvoke (reiniciaMetodo);
				foodGen.PreparaComida ();
		}

		/// <summary>
		/// Passes fixed damage amounts to the player's FightingState: 10 for the food crit, 7 for
		/// the easy check and 5 for each front side.
		/// </summary>
		private void CritComida ()
		{
				fightingStatePlayer.GetCritHitLeft (10);
		}

		private void ChecaGolpeEasy ()
		{
				fightingStatePlayer.CheckDamageEasy (7);
		}

		private void ChecaGolpeLeftFront ()
		{
		fightingStatePlayer.CheckDamageFrontLeft (5);
		}

		private void ChecaGolpeRightFront ()
		{
				fightingStatePlayer.CheckDamageFrontRight (5);
		}

		/// <summary>
		/// Checks the phase change for the current life and reports whether one happened.
		/// </summary>
		private bool ChecaCrit ()
		{

				// Starting from 80 with 3 per punch, life goes 77, 74, 71, 68, 65, so the fifth
				// punch crosses below 66. Phase 1 then needs 11 more punches (65 down to 32, below
				// 33), and phase 2 needs 11 more (32 down to -1). Food eaten through ComeComida
				// adds punches to each count.
				if (currentPhase == 0) {
						if (life < 66) {
								loopsGolpe = 3;
								fightingStatePlayer.CritHitAnim ();
								Invoke (returnSpeed, 1.2f);
								// Freezes the boss for 1.2 seconds until ReturnAnimatorSpeed runs.
								// ResetDizzy checks for speed 0 so it does not act during the
								// freeze.
								myAnimator.speed = 0;
								// ActivaUtensilios is called before currentPhase is raised, so it
								// receives the phase being left (0 here, 1 in the next block).
								fondoC.ActivaUtensilios (currentPhase);
								currentPhase = 1;
								frontIdle = false;
								estado = PizziEstados.Cocinando;
								ReiniciaComida ();
								pizziAudio.PlayPizziCrit ();
								LimpiaCombo ();
								Invoke (invokeCombo, 1);
								MusicManager.Instance.SlowTheme ();
								patoAudio.PlayCritEffect ();
								pizziAudio.PlayPizziCrit ();
								// Restores the normal music theme 1 second after SlowTheme.
								Invoke ("ForTesting", 1f);
								return true;
						}

				} else if (currentPhase == 1) {
						// Entering phase 2 also starts the crowd, swaps the stage and resets the
						// food generator's counter.
						if (life < 33) {
								loopsGolpe = 3;
								fightingStatePlayer.CritHitAnim ();
								Invoke (returnSpeed, 1.2f);
								myAnimator.speed = 0;
								fondoC.ActivaUtensilios (currentPhase);
								currentPhase = 2;
								frontIdle = true;
								estado = PizziEstados.Cocinando;
								LimpiaCombo ();
								Invoke (invokeCombo, 1);
								pizziAudio.PlayPizziCrit ();
								MusicManager.Instance.SlowTheme ();
								patoAudio.PlayCritEffect ();
								pizziAudio.PlayPizziCrit ();
								StartCheer ();
								stageSwapper.GoEscenario1 ();
								Invoke ("ForTesting", 1f);
								barfLoops = 0;
								foodGen.foodCounter = 0;
								return true;
						}
				} else if (currentPhase == 2 && life < 0) {

						// Life must go strictly below 0; exactly 0 does not end the fight.
						// GanaPelea is scheduled for the moment the freeze lifts, and
						// ActivaUtensilios again receives 2, the phase being left.
						currentPhase = 3;
						fightingStatePlayer.CritHitAnim ();
						Invoke (returnSpeed, 1.2f);
						Invoke (metodoGanar, 1.2f);
						myAnimator.speed = 0;
						fondoC.ActivaUtensilios (currentPhase - 1);
						estado = PizziEstados.Muerto;
						MusicManager.Instance.SlowTheme ();
						patoAudio.PlayCritEffect ();
						pizziAudio.PlayPizziCrit ();
						Invoke ("ForTesting", 1f);
						return true;
				}

				return false;
		}

		/// <summary>
		/// Called by name through Invoke from every crit branch in ChecaCrit.
		/// </summary>
		private void ForTesting(){
				MusicManager.Instance.ReturnTheme ();
		}

		/// <summary>
		/// Also reached by name through Invoke from ChecaCrit.
		/// </summary>
		public void ReturnAnimatorSpeed ()
		{
				myAnimator.speed = 1;
		}

		private void ReinicioNivel ()
		{
				LoadingManager.Instance.Load (GlobalValues.ScenesNames.PeleaPizzicanatra, LoadingManager.LoadingType.Fade);
		}

		/// <summary>
		/// Schedules PreparaCombo after a random whole delay; Random.Range with ints excludes 3, so
		/// the delay is 1 or 2 seconds.
		/// </summary>
		public void IniciaCombo ()
		{
				// Any pending PreparaCombo is cancelled again when it runs, and LimpiaCombo
				// cancels it before that if the boss is interrupted.
				Invoke (preparaCombo, Random.Range (1, 3));
		}

		/// <summary>
		/// Chooses one combo from a table indexed by phase and random roll.
		/// </summary>
		private void PreparaCombo ()
		{
				CancelInvoke (preparaCombo);
				// Random.Range(0, 4) returns 0 to 3. Phase 0 picks Combo1 on rolls 0 and 3, Combo2
				// on 1 and Combo3 on 2. Phase 1 picks ComboLeftRight on rolls 0 and 1, Combo6 on 2
				// and Combo3 on 3. Phase 2 and above use the frontIdle sets.
				switch (Random.Range (0, 4)) {
						case 0:
								if (currentPhase == 0) {
										Combo1 ();
								} else if (currentPhase == 1) {
										ComboLeftRight ();
								} else {
							// Front sets: FrontFastx3, AllFast, FrenteLangosta, LangostaSopa. Back
							// sets: ComboLeftRightFast, LangostaRacha, LangostaSopa,
							// LangostaFrente.
							if(frontIdle){
								FrontFastx3();
							} else{
										ComboLeftRightFast ();
							}
								}
								break;

						case 1:
								if (currentPhase == 0) {
										Combo2 ();
								} else if (currentPhase == 1) {
										ComboLeftRight ();
								} else {
										if(frontIdle){
												AllFast();
								} else{
									LangostaRacha ();
								}
						}
								break;

						case 2:
								if (currentPhase == 0) {
										Combo3 ();
								} else if (currentPhase == 1) {
										Combo6 ();
								} else {
							if(frontIdle){
								FrenteLangosta();
							} else {
										LangostaSopa ();
							}
								}
								break;
						case 3:
								if (currentPhase == 0) {
										Combo1 ();
								} else if (currentPhase == 1) {
										Combo3 ();
								} else {
							if(frontIdle){
								LangostaSopa();
							} else{
										LangostaFrente ();
							}
								}
								break;
						case 4:
								ComboConcatenado ();
								break;
				}
		}

		/// <summary>
		/// Cancels both combo timers and empties the ataques queue, which the combo builders fill
		/// and ProcesaCombo consumes from index 0. Callers use it whenever the boss is interrupted,
		/// so no stale step or timer fires afterwards.
		/// </summary>
		private void LimpiaCombo ()
		{
				CancelInvoke (preparaCombo);
				CancelInvoke (invokeCombo);
				ataques.Clear ();
		}

		/// <summary>
		/// Runs one combo step, acting only while the boss is in front or back idle and Lola is
		/// idle.
		/// </summary>
		public void ProcesaCombo ()
		{
				// When either one is still animating, the call does nothing to the queue, so the
				// next step waits for a later call made once both are idle.
				if ((myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animIdleFront) || myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animIdleBack)) && lolaAnim.GetCurrentAnimatorStateInfo (0).IsName (animLolaIdle)) {
						
						// An empty queue means the combo is finished, so a new one is scheduled.
						if (ataques.Count > 0) {

								//Activa animación de Lola si el ataque corresopnde con un combo concatenado ahora mismo, si no entonces viene dentro de la acción.
								switch (ataques [0]) {
										// Lola entries start her animation and are then removed
										// below. The boss's matching attack is the next entry,
										// which normally waits for a later call because Lola is no
										// longer idle.
										case PizziAtaques.LolaSopaLadoL:
												lolaAnim.Play (animLolaLadoL, 0, 0);
												break;
										case PizziAtaques.LolaSopaLadoR:
												lolaAnim.Play (animLolaLadoR, 0, 0);
												break;
										case PizziAtaques.LolaLangosta:
												lolaAnim.Play (animLolaToma, 0, 0);
												break;
										case PizziAtaques.LolaFrente:
												lolaAnim.Play (animLolaFrente, 0, 0);
												break;
										case PizziAtaques.LolaDosLados:
												lolaAnim.Play (animLolaDosLados, 0, 0);
												break;
										case PizziAtaques.LolaLangostaFast:
												// The fast Lola entries raise lolaAnim.speed to 1.5
												// before playing; nothing in this class lowers it
												// again.
												lolaAnim.speed = 1.5f;
												lolaAnim.Play (animLolaToma, 0, 0);
												break;
										case PizziAtaques.LolaFrenteFast:
												lolaAnim.speed = 1.5f;
												lolaAnim.Play (animLolaFrente, 0, 0);
												break;
										case PizziAtaques.LolaSopaLadoLFast:
												lolaAnim.speed = 1.5f;
												lolaAnim.Play (animLolaLadoL, 0, 0);
												break;
										case PizziAtaques.LolaSopaLadoRFast:
												lolaAnim.speed = 1.5f;
												lolaAnim.Play (animLolaLadoR, 0, 0);
												break;
										//Ataques concatenados

										case PizziAtaques.SopaLConcatenada: 
												// Chained attacks remove their entry and recurse
												// straight away, so the next entry is handled in the
												// same call as long as the idle guard still passes.
												// The return skips the removal after the switch,
												// which would otherwise drop a second entry.
												myAnimator.Play (animGolpeSopaL, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.SopaRConcatenada: 
												myAnimator.Play (animGolpeSopaR, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.FrenteConcatenado: 
												myAnimator.Play (animCucharazo, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.LangostaConcatenada: 
												myAnimator.Play (animLangosta, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.SopaFastRConcatenado: 
												myAnimator.Play (animGolpeSopaFastR, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.SopaFastLConcatenado: 
												myAnimator.Play (animGolpeSopaFastL, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.FrenteFastConcatenado: 
												myAnimator.Play (animCucharazoFast, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										case PizziAtaques.LangostaFastConcatenado: 
												myAnimator.Play (animLangostaFast, 0, 0);
												ataques.RemoveAt (0);
												ProcesaCombo ();
												return;

										// Plain attacks play their state with a sound cue; their
										// entry is removed after the switch, and the next entry
										// waits for a later call.
										case PizziAtaques.Frente:
												pizziAudio.PlayShortAttack ();
												myAnimator.Play (animCucharazo);
												break;

										case PizziAtaques.Langosta: 
												pizziAudio.PlayLongAttack ();
												myAnimator.Play (animLangosta);
												break;

										case PizziAtaques.SopaL: 
												pizziAudio.PlayChargeAttack ();
												myAnimator.Play (animGolpeSopaL, 0, 0);
												break;

										case PizziAtaques.SopaR: 
												pizziAudio.PlayChargeAttack ();
												myAnimator.Play (animGolpeSopaR, 0, 0);
												break;
										
										case PizziAtaques.SopaFastL: 
												pizziAudio.PlayChargeAttack ();
												myAnimator.Play (animGolpeSopaFastL, 0, 0);
												break;

										case PizziAtaques.SopaFastR: 
												pizziAudio.PlayChargeAttack ();
												myAnimator.Play (animGolpeSopaFastR, 0, 0);
												break;

										case PizziAtaques.FrenteFast: 
												pizziAudio.PlayChargeAttack ();
												myAnimator.Play (animCucharazoFast, 0, 0);
												break;

										case PizziAtaques.LangostaFast: 
												pizziAudio.PlayChargeAttack ();
												myAnimator.Play (animLangostaFast, 0, 0);
												break;
								}
								// Removes the entry handled by any non-chained case.
								ataques.RemoveAt (0);
						} else {
								// The new combo comes 1 to 2 seconds later via IniciaCombo.
								IniciaCombo ();
						}
				}
		
				// Outside Cocinando and Peleando, any queue is dropped, so a stun, food reaction
				// or defeat cancels the rest of a combo.
				if (estado != PizziEstados.Cocinando && estado != PizziEstados.Peleando) {
						ataques.Clear ();
				}
		}

		public PizziEstados GetEstado ()
		{
				return estado;
		}

		public void SetEstado (PizziEstados estado)
		{
				this.estado = estado;
		}

		/// <summary>
		/// Each combo builder runs only in Cocinando or Peleando. It replaces the queue with
		/// Lola/boss step pairs and runs the first step at once; Combo1 is a single front attack.
		/// </summary>
		void Combo1 ()
		{

				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaFrente);
						ataques.Add (PizziAtaques.Frente);

						ProcesaCombo ();

				}
		}

		void Combo2 ()
		{

				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaLangosta);
						ataques.Add (PizziAtaques.Langosta);

						ProcesaCombo ();

				}
		}

		void Combo3 ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						int temp = Random.Range (0, 2);
						if (temp == 0) {
								ataques.Add (PizziAtaques.LolaSopaLadoL);
								ataques.Add (PizziAtaques.SopaL);
						} else {
								ataques.Add (PizziAtaques.LolaSopaLadoR);
								ataques.Add (PizziAtaques.SopaR);
						}
						ProcesaCombo ();
				}
		}

		/// <summary>
		/// Builds the same queue as Combo6: a random-side soup hit chained into Lola's lobster,
		/// then the lobster attack.
		/// </summary>
		void Combo4 ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						int temp = Random.Range (0, 2);
						if (temp == 0) {
								ataques.Add (PizziAtaques.LolaSopaLadoL);
								ataques.Add (PizziAtaques.SopaLConcatenada);
						} else {
								ataques.Add (PizziAtaques.LolaSopaLadoR);
								ataques.Add (PizziAtaques.SopaRConcatenada);
						}
						ataques.Add (PizziAtaques.LolaLangosta);
						ataques.Add (PizziAtaques.Langosta); 
						ProcesaCombo ();
				}
		}

		void Combo5 ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaLangosta);
						ataques.Add (PizziAtaques.Langosta);

						ProcesaCombo ();
				}
		}

		void Combo6 ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();

						int temp = Random.Range (0, 2);
						if (temp == 0) {
								ataques.Add (PizziAtaques.LolaSopaLadoL);
								ataques.Add (PizziAtaques.SopaLConcatenada);
						} else {
								ataques.Add (PizziAtaques.LolaSopaLadoR);
								ataques.Add (PizziAtaques.SopaRConcatenada);
						}
						ataques.Add (PizziAtaques.LolaLangosta);
						ataques.Add (PizziAtaques.Langosta); 

						ProcesaCombo ();
				}
		}

		/// <summary>
		/// Left soup hit chained into the Lola right-side step, followed by a plain right soup hit.
		/// </summary>
		void ComboLeftRight ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaSopaLadoLFast);
						ataques.Add (PizziAtaques.SopaLConcatenada);
						ataques.Add (PizziAtaques.LolaSopaLadoRFast);
						ataques.Add (PizziAtaques.SopaR);

						ProcesaCombo ();
				}
		}

		/// <summary>
		/// Fast right soup hit chained into Lola's fast lobster, then the fast lobster attack.
		/// </summary>
		void ComboLeftRightFast ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaSopaLadoRFast);
						ataques.Add (PizziAtaques.SopaFastRConcatenado);
						ataques.Add (PizziAtaques.LolaLangostaFast);
						ataques.Add (PizziAtaques.LangostaFast);

						ProcesaCombo ();
				}
		}

		void SopaLeftRightLangosta ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaSopaLadoLFast);
						ataques.Add (PizziAtaques.SopaFastLConcatenado);
						ataques.Add (PizziAtaques.LolaSopaLadoRFast);
						ataques.Add (PizziAtaques.SopaFastRConcatenado);
						ataques.Add (PizziAtaques.LolaLangostaFast);
						ataques.Add (PizziAtaques.LangostaFast);

						ProcesaCombo ();
				}
		}

		/// <summary>
		/// The print writes the combo name to the Unity console every time it is chosen, even when
		/// the estado guard then skips it.
		/// </summary>
		void LangostaRacha ()
		{
				print ("LangostaRacha");
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaLangostaFast);
						ataques.Add (PizziAtaques.LangostaFast);

						ProcesaCombo ();
				}
		}

		void LangostaSopa ()
		{
				print ("LangostaSopa");
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaSopaLadoLFast);
						ataques.Add (PizziAtaques.SopaFastLConcatenado);
						ataques.Add (PizziAtaques.LolaSopaLadoRFast);
						ataques.Add (PizziAtaques.SopaFastRConcatenado);
						ataques.Add (PizziAtaques.LolaLangostaFast);
						ataques.Add (PizziAtaques.LangostaFast);

						ProcesaCombo ();
				}
		}

		/// <summary>
		/// Three front hits; the first two are chained, and the last one is plain so the queue then
		/// waits for the idles.
		/// </summary>
		void FrontFastx3 ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaFrenteFast);
						ataques.Add (PizziAtaques.FrenteFastConcatenado);
						ataques.Add (PizziAtaques.LolaFrenteFast);
						ataques.Add (PizziAtaques.FrenteFastConcatenado);
						ataques.Add (PizziAtaques.LolaFrenteFast);
						ataques.Add (PizziAtaques.Frente);

						ProcesaCombo ();
				}
		}

		/// <summary>
		/// Uses Lola's normal-speed side step, then a fast soup hit chained into a fast front step
		/// and a plain front attack.
		/// </summary>
		void AllFast ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						int temp = Random.Range (0, 2);
						if (temp == 0) {
								ataques.Add (PizziAtaques.LolaSopaLadoL);
								ataques.Add (PizziAtaques.SopaFastLConcatenado);
								ataques.Add (PizziAtaques.LolaFrenteFast);
								ataques.Add (PizziAtaques.Frente);
						} else {
								ataques.Add (PizziAtaques.LolaSopaLadoR);
								ataques.Add (PizziAtaques.SopaFastRConcatenado);
								ataques.Add (PizziAtaques.LolaFrenteFast);
								ataques.Add (PizziAtaques.Frente);
						}

						ProcesaCombo ();
				}
		}

		void LangostaFrente ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaFrenteFast);
						ataques.Add (PizziAtaques.Frente);
						ProcesaCombo ();
				}

		}

		void FrenteLangosta ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaFrenteFast);
						ataques.Add (PizziAtaques.FrenteFastConcatenado);
						ataques.Add (PizziAtaques.LolaLangostaFast);
						ataques.Add (PizziAtaques.LangostaFast);

						ProcesaCombo ();
				}
		}

		void ComboConcatenado ()
		{
				if (estado == PizziEstados.Cocinando || estado == PizziEstados.Peleando) {
						ataques.Clear ();
						ataques.Add (PizziAtaques.LolaSopaLadoL);
						ataques.Add (PizziAtaques.SopaLConcatenada);
						ataques.Add (PizziAtaques.LolaSopaLadoR);
						ataques.Add (PizziAtaques.SopaR);
						ProcesaCombo ();
				}
		}

		/// <summary>
		/// Returns to whichever idle frontIdle selects; these are the states ProcesaCombo waits
		/// for.
		/// </summary>
		public void BackIdle ()
		{
				if (frontIdle) {
						myAnimator.Play (animIdleFront, 0, 0);
				} else {
						myAnimator.Play (animIdleBack, 0, 0);
				}
		}


		/// <summary>
		/// Toggles rather than sets the value, so calls must come in open/close pairs, and a stun
		/// in between closes the window early.
		/// </summary>
		public void setVulnerable ()
		{
				canPunch = !canPunch;
		}

		/// <summary>
		/// Returns to Cocinando regardless of phase and schedules a new combo after 1 second plus
		/// IniciaCombo's delay.
		/// </summary>
		public void BackCoocking ()
		{
				estado = PizziEstados.Cocinando;
				LimpiaCombo ();
				Invoke (invokeCombo, 1);

		}

		private void PrendeLola ()
		{
				lola.Oculta (false);

		}

		private void ApagaLola ()
		{
				lola.Oculta (true);
		}

		/// <summary>
		/// Returns true only for the back idle state; front idle returns false.
		/// </summary>
		public bool isIdle ()
		{
				return myAnimator.GetCurrentAnimatorStateInfo (0).IsName (animIdleBack);
		}

		private void BattleEnd ()
		{
				StopCheer ();
				stageSwapper.GoEscenario2 ();
		}

		/// <summary>
		/// The player lost: the boss taunts, food stops and he plays his win animation.
		/// </summary>
		public void PierdePato ()
		{
				pizziAudio.PlayTaunt ();
				estado = PizziEstados.Muerto;
				foodGen.StopFood ();
				canPunch = false;
				myAnimator.Play (animGanar, 0, 0);
				if (currentPhase == 2) {
						BattleEnd ();
				}
				// Reloads this fight scene 5 seconds later; in phase 2 the crowd and stage are
				// reset first.
				Invoke (reiniciaNivel, 5);
		}

		/// <summary>
		/// Reached by Invoke 1.2 seconds after the final crit; it sets the Ganar parameter and ends
		/// the battle.
		/// </summary>
		private void GanaPelea ()
		{
				estado = PizziEstados.Muerto;
				foodGen.StopFood ();
				canPunch = false;
				myAnimator.SetBool (nameBoolGanar, true);
				BattleEnd ();
				pizziAudio.PlayPizziCrit ();
				// The thanks scene loads 7 seconds later.
				Invoke (cargaThanks, 7f);

		}

		private void LoadThanks ()
		{
				LoadingManager.Instance.Load (GlobalValues.ScenesNames.FaithThanks, LoadingManager.LoadingType.Fade);
		}

		private void TurnOffOler ()
		{
				pizziAudio.StopLoopBubbles ();
		}

		/// <summary>
		/// Heals by damageNormal (3), which undoes exactly one punch and can push life back above a
		/// phase threshold that has not yet triggered.
		/// </summary>
		private void ComeComida ()
		{
				estado = PizziEstados.Cocinando;
				life += damageNormal;
				BackIdle ();
		}

		public int GetCurrentPhase ()
		{
				return currentPhase;
		}

		void StartCheer ()
		{
				patoAudio.PlayCheer ();
				patoAudio.PlayCheerBack ();
		}

		void StopCheer ()
		{
				patoAudio.StopCheerBack ();
		}
}
