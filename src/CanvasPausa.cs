/*
 * Plays a hit sound without restarting it and, when the pause animation ends, lets PausaManager
 * continue.
 */
using UnityEngine;

public class CanvasPausa : MonoBehaviour 
{
	private AudioSource source;

	void Start () 
	{
		source = GetComponent<AudioSource>();
	}

	public void ReproducirSFXGolpe()
	{
		if (!source.isPlaying) 
		{
			source.Play();
		}
	}

	public void TerminoAnimacion()
	{
		print("Termino animacion");
		PausaManager.Instance.canContinue = true;
	}
}
