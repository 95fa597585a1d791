/*
 * Copies the configured sorting layer name and order to this object's MeshRenderer on Awake.
 */
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{

	public int SortingOrder;

	public string SortingLayerName = "Default";

	void Awake()
	{
		gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}
}
