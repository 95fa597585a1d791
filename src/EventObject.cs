/*
 * Sends one call to one of three NpcController event methods, chosen by the serialized enum, so
 * each object picks its event in the inspector.
 */
using UnityEngine;


public class EventObject : MonoBehaviour
{

    [SerializeField]
    private TypeOfEvent typeEvent;

    [SerializeField]
    private NpcController npcController;


    private enum TypeOfEvent
    {
        Hodor,
        keycardUpgrade,
        printCard
    }

    public void SentEvent()
    {
        switch (typeEvent)
        {
            case TypeOfEvent.Hodor:
                npcController.Event_LobbyDoorDestroy();
                break;
            case TypeOfEvent.keycardUpgrade:
                npcController.Event_KeycardUpgrade();
                break;
            case TypeOfEvent.printCard:
                npcController.Event_KeycardPrint();
                break;
            default:
                break;
        }
    }
}
