/*
 * Exposes the latest instance statically, collects the children of floorTiles after a delay, and
 * swaps their material when the lights come on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveRoom : MonoBehaviour 
{
	public static InteractiveRoom Instance{ get; set;}

	public GameObject searchlights; 
	public Material floor_lightsOn;
	public Material floor_lightsOff;

	public Transform floorTiles;
	public List<Transform> floorTileList = new List<Transform>();

	void Awake()
	{
		Instance = this;
	}

	IEnumerator Start () 
	{
		// The tile list is filled only after five seconds, so LightsOn called earlier finds an
		// empty list and changes nothing.
		yield return new WaitForSeconds(5f);
		for (int i = 0; i < floorTiles.childCount; i++) {
			floorTileList.Add (floorTiles.GetChild(i));
		}
	}
		
	public void LightsOn()
	{
		for (int i = 0; i < floorTileList.Count; i++) {
			if(floorTileList[i].GetComponent<MeshRenderer>())
			{
				floorTileList[i].GetComponent<MeshRenderer>().material = floor_lightsOn;
			}
		}
	}
}
