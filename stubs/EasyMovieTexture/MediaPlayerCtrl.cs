// Stand-in for the EasyMovieTexture video player (MediaPlayerCtrl): nothing is decoded; the position runs
// with the frames while the object is active, and the host sets the video's length (videoLength, in ms).
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    float position;

    /// <summary>Host side: the video's length in milliseconds.</summary>
    public int videoLength;

    void Update() { position += Time.deltaTime * 1000f; }

    public int GetDuration() { return videoLength; }
    public int GetSeekPosition() { return (int)System.Math.Min(position, videoLength); }
}
