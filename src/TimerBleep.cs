/*
 * Restarts the bleep sound from the beginning, even if it is already playing.
 */
using UnityEngine;

public class TimerBleep : MonoBehaviour 
{
	public AudioSource bleep;

	public void PlayBleep()
	{
		if(bleep.isPlaying)
		{
			bleep.Stop();
		}
		bleep.Play();
	}
}
