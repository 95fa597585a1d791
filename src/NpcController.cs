/*
 * Links the NPCs to the scene props. One second after Start it registers itself with Billy, the
 * Secretary, and Faith. It then exposes Event_ methods that advance NPC stages, show the keycards,
 * open the archives door while chunk-loading the danger room, swap Faith for Pizzi, and send Billy
 * back to his final dialog after the minigame.
 */
using UnityEngine;
using System.Collections;

public class NpcController : MonoBehaviour {
    [SerializeField] InteractiveNpc_Billy npc_billy;
    [SerializeField] InteractiveNpc_Secretary npc_secretary;
    [SerializeField] InteractiveNpc_Faith npc_faith;

    [SerializeField] GameObject keycard;
    [SerializeField] GameObject printedKeycard;
    [SerializeField] Animator archivesDoor;
    [SerializeField] Animator telonAnim;
    [SerializeField] GameObject pizzi;
    [SerializeField] GameObject dangerRoomBase;
    
    
    /// <summary>
    /// These trigger names must match parameters on the archives door and curtain Animators.
    /// </summary>
    const string param__openDoor = "OpenDoor";
    const string param__closeDoorLobby = "CloseDoor";

    public void Start() {
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Until this runs, NPC branches that call back through npcController find it unset.
    /// </summary>
    IEnumerator DelayStart() {
        yield return new WaitForSeconds(1f);
        npc_billy.SetNpcController(this);
        npc_secretary.SetNpcController(this);
        npc_faith.SetNpcController(this);
    }
    
    public void Event_LobbyDoorDestroy() {
        // Moves the Secretary from stage 1 to 2, so her next conversation takes the keycard
        // branch.
        npc_secretary.indexData++;
        telonAnim.SetTrigger(param__closeDoorLobby);
    }
    
    public void Event_KeycardAnimation() {
        keycard.SetActive(true);
    }
    
    public void Event_KeycardPrint() {
        printedKeycard.SetActive(true);
    }
    
    public void Event_Minigame() {
        // Called by Faith's first conversation end, moving Billy from stage 0 to the minigame
        // stage.
        npc_billy.indexData++;
    }
    
    public void Event_OpenArchivesDoor() {
        archivesDoor.SetTrigger(param__openDoor);
        LoadingManager.Instance.ChunkLoad(GlobalValues.ScenesNames.Denscity_Floor1DangerRoom);
        dangerRoomBase.SetActive(true);
    }

    public void Event_KeycardUpgrade() {
        pizzi.SetActive(true);
        npc_faith.gameObject.SetActive(false);
    }


    public void Event_MinigameOver() {
        // Brings Billy back from the minigame and advances him to his final dialog.
        npc_billy.ReturnToFinalDialogBilly();
    }
}
