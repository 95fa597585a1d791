using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif 

// Attach this script as a parent of some game object. It will make sure, the texture
// is available for shaders that want to use scene depth.

[RequireComponent (typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
	void Start()
	{
	   Set();
	}

	void Set(){
	   if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
		  GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
	}
}
