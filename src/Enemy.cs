/*
 * Base behaviour for enemies that fight a player object carrying a FightingState. Subclasses must
 * call EnemyStart first, because it caches the Animator and the player's FightingState that the
 * punch checks and battle-phase methods forward to. BattleStart then subscribes OnPlayerAttack to
 * the player's attack event and starts the battle, and BattleNextState and BattleEnd forward phase
 * changes to the player.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]
public class Enemy : MonoBehaviour {

	public GameObject player;

	protected enum Enemystate{ Relax, Normal,Angry, Victory}

	protected FightingState fightingStatePlayer;

	public int life;

	protected Animator animator;

	protected bool invulnerable;

	protected bool playerCanCounter;

	protected GameObject particulaBlood;

	public virtual void CheckPunchLeft(int _damage){

	}

	public virtual void CheckPunchRight(int _damage){
		
	}

	public virtual void CheckPunchFront(int _damage){
		fightingStatePlayer.CheckDamageFront (_damage);
	}
		
	public virtual void CheckPunchEasy(int _damage){ //USED IN ANIMATIONS
		fightingStatePlayer.CheckDamageEasy (_damage);
	}

	public virtual void CheckCritEasy(int _damage){	//USED IN ANIMATIONS
		fightingStatePlayer.CheckCritEasy (_damage);
	}

	protected void EnemyStart(){
		animator = GetComponent<Animator> ();
		fightingStatePlayer = player.GetComponent<FightingState> ();
		invulnerable = true;
	}

	protected virtual void LifeDown(int _damage){
		life -= _damage;
	}

	protected virtual void Reaction(GlobalValues.PlayerInputs _playerInput){
		animator.SetTrigger ("Block");
	}

	protected void RunStateAnimation(string stateName) {
		animator.Play(stateName, 0, 0f);
	}

	protected virtual void OnPlayerAttack(GlobalValues.PlayerInputs _playerInput){
		
	}

	protected virtual void BattleStart(){
		// The component is looked up again here, but the next line uses the cached field, so
		// EnemyStart must already have run.
		player.GetComponent<FightingState> ().OnPlayerAttack += new FightingState.OnPlayerAttackEvent (OnPlayerAttack);
		fightingStatePlayer.BattleStart ();
	}

	protected virtual void BattleNextState(){
		fightingStatePlayer.BattleNextState ();
	}

	protected virtual void BattleEnd(){
		fightingStatePlayer.BattleEnd ();
	}

	public virtual void BattleWon(){

	}
}
