/*
 * Mirrors the mesh horizontally in texture space at start by mapping each u to 1 - u, so 0.25
 * becomes 0.75.
 */
using UnityEngine;

public class SphereMirror : MonoBehaviour {
	
	void Start () {
	  	
		Vector2[] uv=transform.GetComponent<MeshFilter>().mesh.uv;
		for(var i=0;i<uv.Length;i++){
			uv[i]=new Vector2(1-uv[i].x,uv[i].y);
		}
		transform.GetComponent<MeshFilter>().mesh.uv=uv;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
