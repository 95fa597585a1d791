/*
 * Runs a three-stage conversation on the shared dialog flow, choosing datas[indexData] each time
 * it is opened. The first conversation moves it to stage 1 on its own. Stage 1 repeats until
 * NpcController.Event_LobbyDoorDestroy raises it to 2. Ending stage 2 closes the NPC for good,
 * turns off its collider, and has NpcController show the keycard once loading ends.
 */
using UnityEngine;
using System.Collections;

public class InteractiveNpc_Secretary : MonoBehaviour, IInteractive {
    public int indexData;
    
    // - Cosas que necesita
    [SerializeField]CharacterDialog characterDialog;
    [SerializeField]Canvas dialogCanvas;
    [SerializeField]CharacterDialogData[] datas;

    [SerializeField]InteractionIcon UI_interactionIcon;


    // - Internal
    Patobox3DController patobox;
    NpcController npcController;

    // - Estado
    bool npcBalloons;

    void Start() {
        StartCoroutine(DelayedStart());
    }
    
    /// <summary>
    /// Overwrites indexData with 0 one second after Start, so an earlier Event_LobbyDoorDestroy
    /// would be lost.
    /// </summary>
    IEnumerator DelayedStart() {
        yield return new WaitForSeconds(1f);
        indexData = 0;
        npcBalloons = false;
    }
	
	public void PlayInteractive(Patobox3DController _patobox) {
        if (!npcBalloons) {
            // Stored for ExitDialog to re-enable when the conversation closes.
            patobox = _patobox;
            patobox.enabled = false;
            LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
            StartCoroutine(DialogoStart());
        } else {

        }
	}
    
    #region Interactive Icon
    
    /// <summary>
    /// Shows or hides the NPC icon only when its active state differs from _value.
    /// </summary>
    public void InteractMsg(bool _value, Patobox3DController _patobox) {
        if (!npcBalloons) {
            if (_value) {
                if (!UI_interactionIcon.gameObject.activeSelf) {
                    UI_interactionIcon.SetIcon(GlobalValues.TypeOfInteractive.Npcs);
                    UI_interactionIcon.gameObject.SetActive(true);
                }
            } else {
                if (UI_interactionIcon.gameObject.activeSelf) {
                    UI_interactionIcon.gameObject.SetActive(false);
                }
            }
        } else {

        }
	}
    
    #endregion
    
    public void InteractionEnd() {
        // Trace: the first end moves 0 to 1, ends at 1 change nothing, and after
        // Event_LobbyDoorDestroy sets 2 the next end takes the final branch.
        LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
        switch (indexData) {
            case 0:
                StartCoroutine(ExitDialog());
                indexData++;
                break;
            
            case 1:
                StartCoroutine(ExitDialog());
                break;
                
            case 2:
                // Blocks further conversations and hides the icon before the exit fade finishes.
                ConvertToNpcBallons();
                StartCoroutine(ExitDialog());
                StartCoroutine(KeycardEvent());
                // With the collider off, the NPC stops taking part in physics contacts and
                // triggers.
                GetComponent<Collider>().enabled = false;
                break;
                
            default:
                
                break;
        }
    }
    
    public void SetNpcController(NpcController _npc) {
        npcController = _npc;
    }

    IEnumerator DialogoStart() {
        // One frame passes before isAnimating is polled, so the fade started in PlayInteractive
        // has begun.
        yield return new  WaitForEndOfFrame();
        while (LoadingManager.Instance.isAnimating)
            yield return null;
        
        CheckLimitOfIndexData();
        characterDialog.dialogData = datas[indexData];
        characterDialog.npc = this;
        characterDialog.enabled = true;
        while (LoadingManager.Instance.isLoading)
            yield return null;

        characterDialog.DialogStart();
    }

    /// <summary>
    /// Hides the dialog after the fade animation, then re-enables the player once loading ends.
    /// </summary>
    IEnumerator ExitDialog() {
        yield return new  WaitForEndOfFrame();
        while (LoadingManager.Instance.isAnimating)
            yield return null;

        dialogCanvas.enabled = false;
        characterDialog.enabled = false;
        
        while (LoadingManager.Instance.isLoading)
            yield return null;

        patobox.enabled = true;
    }

    /// <summary>
    /// The keycard appears one frame after loading ends, so it shows after the fade rather than
    /// under it.
    /// </summary>
    IEnumerator KeycardEvent() {
        yield return new  WaitForEndOfFrame();
        while (LoadingManager.Instance.isLoading)
            yield return null;

        yield return new  WaitForEndOfFrame();
        npcController.Event_KeycardAnimation();
    }

    /// <summary>
    /// For example, 3 becomes 2 when datas holds three entries.
    /// </summary>
    void CheckLimitOfIndexData() {
        if (indexData > datas.Length - 1) {
            indexData = datas.Length - 1;
        }
    }
    
    void ConvertToNpcBallons() {
        npcBalloons = true;
        UI_interactionIcon.gameObject.SetActive(false);
    }
}
