/*
 * Shatters the object into one GameObject per triangle and flings the pieces outward, then hides
 * and destroys the original. It also updates FloorManager's minigame counters and plays the break
 * sound from a separate object.
 */
using System;
using UnityEngine;

public class SplitMeshIntoTriangles : MonoBehaviour, IInteractive 
{
	[SerializeField]
	private AudioSource myAudio;

	public void PlayInteractive(Patobox3DController _patobox)
	{
		// No player when a rolling object nobody pushed hits it; only the explosion then scatters the fragments.
		Vector3 origin = transform.position;
		if (_patobox != null)
		{
			_patobox.interactiveTouching = null;
			origin = _patobox.transform.position;
		}
		GetComponent<Collider>().enabled = false;
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		Mesh mesh = meshFilter.mesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Vector2[] uvs = mesh.uv;
		for (int i = 0; i < mesh.subMeshCount; i++)
		{
			int[] triangles = mesh.GetTriangles(i);
			for (int j = 0; j < triangles.Length; j += 3) 
			{
				Vector3[] tVertices = new Vector3[3];
				Vector3[] tNormals = new Vector3[3];
				Vector2[] tUV = new Vector2[3];
				for (int k = 0; k < 3; k++) 
				{
					int index = triangles [j + k];
					tVertices[k] = vertices[index];
					tUV [k] = uvs [index];
					tNormals [k] = normals [index];
				}
				Mesh m = new Mesh ();
				m.vertices = tVertices;
				m.normals = tNormals;
				m.uv = tUV;
				// Each piece lists its triangle in both windings, so it renders from either side.
				m.triangles = new int[]{0, 1, 2, 2, 1, 0};

				GameObject go = new GameObject("Triangle " + (j / 3));
				go.transform.position = transform.position;
				go.transform.rotation = transform.rotation;
				// Each piece takes the material of its submesh through index i; piece names use
				// the triangle index, which restarts for each submesh.
				go.AddComponent<MeshRenderer>().material = meshRenderer.materials[i];
				go.AddComponent<MeshFilter>().mesh = m;
				BoxCollider bc = go.AddComponent<BoxCollider>();
				bc.isTrigger = true;
				Rigidbody rb = go.AddComponent<Rigidbody>();
				rb.AddExplosionForce(100f, transform.position, 30f);
				// Horizontal push away from the player that grows with distance; 2 units apart
				// gives a force of 100.
				rb.AddForce(new Vector3(transform.position.x - origin.x, 0, transform.position.z - origin.z)*50f);
				// Each piece lives 5 to 10 seconds; its Mesh is destroyed separately because it
				// isn't freed with the GameObject.
				float lifetime = 5f + UnityEngine.Random.Range(0f,5f);
				Destroy(go, lifetime);
				Destroy(m, lifetime);
			}
		}
		meshRenderer.enabled = false;
		if(FloorManager.Instance != null && FloorManager.Instance.minigameIsActive)
		{
			FloorManager.Instance.breakableCount--;
			FloorManager.Instance.leftToBreakAnim.SetTrigger("increase");
			FloorManager.Instance.comboCount++;
			FloorManager.Instance.comboTimer = FloorManager.Instance.maxComboTime;
			if(FloorManager.Instance.comboCount >= 2)
			{
				// Cheer pitch rises with the combo: a count of 2 gives 1.1, and 3 gives 1.2.
				FloorManager.Instance.cheers.pitch = 0.9f + (FloorManager.Instance.comboCount*0.1f);
				FloorManager.Instance.cheers.Play();
				FloorManager.Instance.comboAnim.SetTrigger("highlight");
				FloorManager.Instance.ongoingCombo = true;
			}
		}
		// The sound plays from its own object because this one is destroyed below; that object is
		// removed after 5 seconds.
		GameObject player = new GameObject("audioPlayer");
		player.transform.position = this.transform.position;
		if(myAudio != null)
		{
			AudioSource audioPlayer = player.AddComponent<AudioSource>();
			audioPlayer.clip = myAudio.clip;
			audioPlayer.Play();
		}
		Destroy(player, 5f);
		Destroy(this.gameObject);
	}
	public void InteractMsg(bool _value, Patobox3DController _patobox){}
	public void InteractionEnd(){}

	void OnMouseDown()
	{
	}
}
