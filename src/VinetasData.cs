/*
 * Asset holding three panel sprites, created from the Data menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DonVerga", menuName = "Data/ViñetasData", order = 3)]
public class VinetasData : ScriptableObject
{

	public Sprite vinetaA;
	public Sprite vinetaB;
	public Sprite vinetaD;
    
}
