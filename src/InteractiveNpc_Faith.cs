/*
 * Runs a two-stage conversation on the same dialog flow as the other NPCs: PlayInteractive freezes
 * the player, fades, and starts datas[indexData] on characterDialog. When the first conversation
 * ends, InteractionEnd moves this NPC to stage 1 and calls NpcController.Event_Minigame, which
 * advances Billy from stage 0 to 1. Later conversations replay datas[1] and simply return control
 * to the player.
 */
using UnityEngine;
using System.Collections;

public class InteractiveNpc_Faith : MonoBehaviour, IInteractive {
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
    /// Overwrites indexData and npcBalloons with their starting values one second after Start.
    /// </summary>
    IEnumerator DelayedStart() {
        yield return new WaitForSeconds(1f);
        indexData = 0;
        npcBalloons = false;
    }
	
	public void PlayInteractive(Patobox3DController _patobox) {
        if (!npcBalloons) {
            // Stored for ExitDialog, which re-enables it when the conversation closes.
            patobox = _patobox;
            patobox.enabled = false;
            LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
            StartCoroutine(DialogoStart());
        } else {

        }
	}
    
    #region Interactive Icon
    
    /// <summary>
    /// Shows the NPC icon while _value is true and hides it otherwise, touching it only when its
    /// state changes.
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
        // Every branch waits on this fade; indexData is raised after ExitDialog starts, which does
        // not read it.
        LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
        switch (indexData) {
            case 0:
                StartCoroutine(ExitDialog());
                indexData++;
                // Needs npcController, which NpcController assigns one second after its own Start.
                npcController.Event_Minigame();
                break;
            case 1:
                StartCoroutine(ExitDialog());
                break;
            default:
                
                break;
        }
    }
    
    public void SetNpcController(NpcController _npc) {
        npcController = _npc;
    }

    IEnumerator DialogoStart() {
        // Waits one frame so the fade can raise isAnimating, then swaps the dialog data while the
        // screen is covered.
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
    /// Hides the dialog once the fade animation ends, but returns control to the player only after
    /// loading finishes.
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
    /// Waits a frame, then until loading ends, then one more frame before NpcController shows the
    /// keycard.
    /// </summary>
    IEnumerator KeycardEvent() {
        yield return new  WaitForEndOfFrame();
        while (LoadingManager.Instance.isLoading)
            yield return null;

        yield return new  WaitForEndOfFrame();
        npcController.Event_KeycardAnimation();
    }

    /// <summary>
    /// Keeps indexData within datas, for example 4 becomes 1 with two entries.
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
