/*
 * Plays fight sounds: random hit clips and a fixed block clip on one shared AudioSource, and
 * switches a reverb filter on or off.
 */
using UnityEngine;

public class KilAudio : MonoBehaviour {

	public AudioSource Attack;
	public AudioSource patoboxHit;
	public AudioSource cheerSound;
	public AudioReverbFilter filter;
	public AudioClip[] hits,hitsPato,attacks;

	public void PlayHit()
	{
		Attack.Stop();
		int idHit=Random.Range(0,hits.Length);
		Attack.clip=hits[idHit];
		Attack.Play();
	}

	public void PlayBlock()
	{
		Attack.clip=attacks[0];
		Attack.Play();
	}

	public void StartFilter()
	{
		filter.enabled = true;
	}
	public void StopFilter()
	{
		filter.enabled = false;
	}
}
