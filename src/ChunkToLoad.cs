/*
 * Each time a Patobox-tagged collider leaves this trigger, the chunk is either loaded or unloaded.
 */
using UnityEngine;

public class ChunkToLoad : MonoBehaviour
{

    [SerializeField]
    GlobalValues.ScenesNames chunkToLoad;
    [SerializeField]
    bool load;

    const string tag_patobox = "Patobox";

    public void OnTriggerExit(Collider c)
    {
        if (c.CompareTag(tag_patobox))
        {
            if (load) LoadingManager.Instance.ChunkLoad(chunkToLoad);
            else LoadingManager.Instance.ChunkUnload();

            // Flipping the flag makes the next exit do the opposite action.
            load = !load;
        }
    }
}
