/*
 * Runs a three-stage conversation, and indexData picks both the dialog entry and how the
 * conversation ends. PlayInteractive freezes the player controller and starts a local fade. Once
 * the fade stops animating, it gives datas[indexData] to characterDialog and starts the dialog.
 * When InteractionEnd is called, stage 0 only hands control back, stage 1 swaps the player for the
 * minigame objects, and stage 2 closes the NPC for good and asks NpcController to open the
 * archives door. Stage 0 becomes 1 only from outside, through NpcController.Event_Minigame, and
 * ReturnToFinalDialogBilly moves stage 1 to 2 when the minigame ends.
 */
using UnityEngine;
using System.Collections;

public class InteractiveNpc_Billy : MonoBehaviour, IInteractive {
    /// <summary>
    /// Public so NpcController can advance it; it indexes datas and selects the branch in
    /// InteractionEnd.
    /// </summary>
    public int indexData;

    // - Cosas que necesita
    [SerializeField]CharacterDialog characterDialog;
    [SerializeField]Canvas dialogCanvas;
    [SerializeField]CharacterDialogData[] datas;

    [SerializeField]InteractionIcon UI_interactionIcon;

    // Minigame
    [SerializeField]GameObject minigame;
    
    [SerializeField]GameObject patoboxMinigame;
    

    [SerializeField]GameObject floorManager;

    // - Internal
    Patobox3DController patobox;
    NpcController npcController;

    // - Estado
    bool npcBalloons;

    void Start() {
        StartCoroutine(DelayedStart());        
    }
    
    /// <summary>
    /// Resets the state one second after Start, so a change to indexData made before then is
    /// overwritten back to 0.
    /// </summary>
    IEnumerator DelayedStart() {
        yield return new WaitForSeconds(1f);
        indexData = 0;
        npcBalloons = false;
    }
	
	public void PlayInteractive(Patobox3DController _patobox) {
        if (!npcBalloons) {
            // Kept so the exit coroutines can re-enable the player; InteractionEnd and
            // ReturnToFinalDialogBilly rely on it being set here first.
            patobox = _patobox;
            patobox.enabled = false;
            LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
            StartCoroutine(DialogoStart());
        } else {

        }
	}
    
    #region Interactive Icon
    
    /// <summary>
    /// The activeSelf checks make repeated calls with the same _value cheap: the icon is configured
    /// only when it turns on; _patobox is not read.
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
        // The fade starts before the switch so each branch's coroutine has a fade to wait on.
        LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
        
        switch (indexData) {
            case 0:
                StartCoroutine(ExitDialog());
                break;
            
            case 1:
                StartCoroutine(ExitToMiniGame());
                break;
                
            case 2:
                ConvertToNpcBallons();
                StartCoroutine(ExitDialog());
                StartCoroutine(OpenArchivesDoor());
                // Moves to stage 3, which falls to default; npcBalloons already keeps
                // PlayInteractive from reopening the dialog.
                indexData++;
                break;
                
            default:
                
                break;
        }
    }
    
    public void SetNpcController(NpcController _npc) {
        npcController = _npc;
    }
    
    /// <summary>
    /// Evento lanzado al terminar el minijuego.
    /// </summary>
    public void ReturnToFinalDialogBilly() {
        // Stage 1 becomes 2, so the dialog after the minigame uses datas[2] and its end takes the
        // stage-2 branch.
        indexData++;
        LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
        StartCoroutine(ReturnToFinalDialog());
    }

    IEnumerator ReturnToFinalDialog() {
        yield return new  WaitForEndOfFrame();
        while (LoadingManager.Instance.isAnimating)
            yield return null;
            
        dialogCanvas.enabled = true;
        UI_interactionIcon.gameObject.SetActive(true);
        // The player object returns but its controller stays disabled until ExitDialog runs after
        // this final dialog.
        patobox.enabled = false;
        patobox.gameObject.SetActive(true);
        
        minigame.SetActive(false);
        patoboxMinigame.SetActive(false);
        floorManager.SetActive(false);

        CheckLimitOfIndexData();
        characterDialog.dialogData = datas[indexData];
        characterDialog.enabled = true;
        // When a crossfade is already running, no lobby music is requested.
        if (!MusicManager.Instance.isCrossFading) {
            MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.Lobby);
        }
        while (LoadingManager.Instance.isLoading)
            yield return null;

        characterDialog.DialogStart();
    }

    IEnumerator DialogoStart() {
        // The one-frame wait gives the fade started in PlayInteractive time to raise isAnimating
        // before the loop polls it.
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
    /// Hides the dialog and the player, starts the minigame objects and music, and turns on
    /// floorManager only after loading ends.
    /// </summary>
    IEnumerator ExitToMiniGame() {
        yield return new  WaitForEndOfFrame();
        while (LoadingManager.Instance.isAnimating)
            yield return null;

        dialogCanvas.enabled = false;
        UI_interactionIcon.gameObject.SetActive(false);
        
        characterDialog.enabled = false;
        patobox.enabled = false;
        patobox.gameObject.SetActive(false);
        minigame.SetActive(true);
        patoboxMinigame.SetActive(true);

        if (!MusicManager.Instance.isCrossFading) {
            MusicManager.Instance.CrossAudioPlayMusic(GlobalValues.Musica.PatoMystery);
        }
        
        while (LoadingManager.Instance.isLoading)
            yield return null;

        floorManager.SetActive(true);
    }

    IEnumerator OpenArchivesDoor() {
        // Only loading is awaited here; npcController must already be set by
        // NpcController.SetNpcController.
        while (LoadingManager.Instance.isLoading)
            yield return null;
        npcController.Event_OpenArchivesDoor();
    }

    /// <summary>
    /// Clamps to the last entry: with 3 datas and indexData 5, the index becomes 2; with an empty
    /// array it becomes -1 and the following datas[indexData] throws.
    /// </summary>
    void CheckLimitOfIndexData() {
        if (indexData > datas.Length - 1) {
            indexData = datas.Length - 1;
        }
    }
    
    void ConvertToNpcBallons() {
        npcBalloons = true;
        // The icon is hidden here because InteractMsg stops managing it once npcBalloons is true.
        UI_interactionIcon.gameObject.SetActive(false);
    }
}
