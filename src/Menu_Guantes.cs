/*
 * Forwards calls from the gloves object to MenuInicialController and supplies particle positions:
 * the first child's position for a single punch and the object's own position for the large one.
 */
using UnityEngine;

public class Menu_Guantes : MonoBehaviour
{

    public MenuInicialController menuController;

    public void AnimacionCambioSprite() {
        menuController.CambiarSprite();
    }

    public void AnimacionApagarBoton() {
        menuController.ApagarBoton();
    }

    public void VolverAIdle() {
        menuController.DetenerAnimaciones();
    }

    public void PrenderParticulas(int _lado) {

        menuController.PrenderParticulas(_lado, transform.GetChild(0).transform.position);
    }

    public void PrenderParticulaGrande() {

        menuController.PrenderParticulaGrande(transform.position);

    }
}
