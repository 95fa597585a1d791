/*
 * Runs a single conversation on the shared dialog flow. PlayInteractive freezes the player, fades,
 * and starts datas[indexData]. InteractionEnd does not hand control back but loads the fight scene
 * with a comic transition. NpcController activates this NPC's object when Faith's is turned off.
 */
using UnityEngine;
using System.Collections;

public class InteractiveNpc_Pizzi : MonoBehaviour, IInteractive {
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
    /// Overwrites indexData with 0 one second after Start; nothing else in this class changes it.
    /// </summary>
    IEnumerator DelayedStart() {
        yield return new WaitForSeconds(1f);
        indexData = 0;
        npcBalloons = false;
    }
	
	/// <summary>
	/// Does nothing once npcBalloons is true; otherwise freezes the player and starts the fade the
	/// dialog waits on.
	/// </summary>
	public void PlayInteractive(Patobox3DController _patobox) {
        if (!npcBalloons) {
            patobox = _patobox;
            patobox.enabled = false;
            LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
            StartCoroutine(DialogoStart());
        } else {

        }
	}
    
    #region Interactive Icon
    
    /// <summary>
    /// Toggles the NPC icon with _value, configuring it only when it turns on.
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
        // Loads another scene instead of closing the dialog, so patobox is never re-enabled here.
        LoadingManager.Instance.Load(GlobalValues.ScenesNames.PeleaPizzicanatra, LoadingManager.LoadingType.Comic);
    }
    
    public void SetNpcController(NpcController _npc) {
        npcController = _npc;
    }

    IEnumerator DialogoStart() {
        // Polls isAnimating one frame after the fade starts, then assigns the dialog data before
        // loading finishes.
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
    /// Closes the dialog after the fade animation and re-enables the player after loading.
    /// </summary>
    IEnumerator ExitDialogPelea() {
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
    /// Clamps to the last entry; with an empty datas the index becomes -1.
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
