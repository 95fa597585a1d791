/*
 * Collects every FaceNPC among its descendants at Start and applies the same face change to all of
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PublicManager : MonoBehaviour
{
    private List<FaceNPC> publico;

	void Start ()
    {
        publico = new List<FaceNPC>();

        GetAllPublico(transform);

	}
	
	/// <summary>
	/// Depth-first: each child is checked, then its own children, before the next sibling; the root
	/// transform itself is not checked.
	/// </summary>
	void GetAllPublico(Transform parent) {

		for (int i = 0; i < parent.childCount; i++)
		{
			//Iterate all children
			Transform child = parent.GetChild(i);
            
                FaceNPC faceNPC = child.GetComponent<FaceNPC>();

                if (faceNPC != null)
                {
                    publico.Add(faceNPC);
                }
            
			//Check child is not empty
			if (child.childCount > 0)
				GetAllPublico(child);
		}
	}

    /// <summary>
    /// Needs Start to have run, since publico is created there; each NPC's ChangeNormal also
    /// restarts its random face cycle.
    /// </summary>
    public void ChangeNormal() {

        for( int i = 0; i< publico.Count; i++)
        {
            publico[i].ChangeNormal();
        }
    }

    void ChangeSad()
    {

        for (int i = 0; i < publico.Count; i++)
        {
            publico[i].ChangeSad();
        }
    }

    public void ChangeAngry()
    {

        for (int i = 0; i < publico.Count; i++)
        {
            publico[i].ChangeAngry();
        }
    }

    void ChangeLaugh()
    {

        for (int i = 0; i < publico.Count; i++)
        {
            publico[i].ChangeLaugh();
        }
    }
}
