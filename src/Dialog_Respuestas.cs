/*
 * Passes its object's animation-end call to the DialogSystemController given through
 * SetDialogController.
 */
using UnityEngine;

public class Dialog_Respuestas : MonoBehaviour
{
    DialogSystemController dialogController;

    public void SetDialogController(DialogSystemController _dialog)
    {
        dialogController = _dialog;
    }

    public void TermineAniamacion()
    {
        dialogController.AnimacionTerminada();
    }
}
