/*
 * Holds an enemy's planned attacks as a growable list of int codes, plus a vulnerable flag and a
 * vulnerable-time value exposed through read-write properties.
 */
using System.Collections.Generic;


internal class AttackSequences {

	bool imVulnerable;
	List<int> ataques;
	float tiempoVulnerable;

	public AttackSequences(){
		ataques = new List<int> ();
		imVulnerable = false;
	}

	public float VulnerableTime{
		get{
			return tiempoVulnerable;
		}
		set{
			tiempoVulnerable = value;
		}
	}

	public void SetAttacks(int value){
		ataques.Add (value);
	}
	public List<int> Ataques {
		get {
			return ataques;
		}
		set {
		}
	}

	public bool Vulnerable{
		get{ 
			return imVulnerable;
		}
		set{
			imVulnerable = value;
		}
	}
}
