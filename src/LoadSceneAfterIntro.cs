/*
 * Watches a video player each frame and loads the next scene once playback reaches the end; a
 * duration of zero never counts as finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneAfterIntro : MonoBehaviour 
{
	private MediaPlayerCtrl video;

	void Start () 
	{
		video = GetComponent<MediaPlayerCtrl>();
	}

	void Update () 
	{
		if(video.GetDuration() > 0 && video.GetSeekPosition() >= video.GetDuration())
		{
			SceneManager.LoadScene(GlobalValues.ScenesNames.VelvoNia.ToString());
			return;
		}
	}
}
