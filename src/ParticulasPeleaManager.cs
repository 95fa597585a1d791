/*
 * Gives fight animations single entry points for effects: particles, punch trails, crowd jumps,
 * camera shakes, looping blur and vortex distortion, and crowd face changes. Most methods only
 * toggle an assigned object or forward the call to another component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class ParticulasPeleaManager : MonoBehaviour
{
    public GameObject flashesParticula;
    public Animator particulaTrail;
    public SaltoGenteEscenario saltoGente;
    public GameObject sangrePatoParticula;
    public GameObject efectoHealthGate;
    public GameObject damageSpritesPato;
    public CameraShake animCamera;
    public Transform hitNormalPoint;
    public Transform hitUpPoint;
    public GameObject hitNormalParticle;

    public GameObject fuegoHoya;

    public GameObject bloodLowRight;
    public GameObject bloodLowLeft;



    public PublicManager publicManager;
    public BlurOptimized blur;
    public Vortex vortex;

    public void ActivaFlahes() {
        // Only activates the object, so if the flashes are still active from an earlier call,
        // nothing restarts.
        flashesParticula.SetActive(true);
    }

    public void ActivaTrailLeft() {
        // Turning the object off and on restarts it even while it is still active, so its Animator
        // begins from its default state before the trigger is set.
        particulaTrail.gameObject.SetActive(false);
        particulaTrail.gameObject.SetActive(true);
        particulaTrail.SetTrigger("Punch_Left");
    }

    public void ActivaTrailRight() {
        particulaTrail.gameObject.SetActive(false);
        particulaTrail.gameObject.SetActive(true);
        particulaTrail.SetTrigger("Punch_Right");
    }

    public void ActivaTrailUpRight()
    {
        particulaTrail.gameObject.SetActive(false);
        particulaTrail.gameObject.SetActive(true);
        particulaTrail.SetTrigger("Punch_UpRight");
    }
    public void ActivaTrailUpLeft()
    {
        particulaTrail.gameObject.SetActive(false);
        particulaTrail.gameObject.SetActive(true);
        particulaTrail.SetTrigger("Punch_UpLeft");
    }

    public void ActivaSaltoGente() {
        saltoGente.AnimaGente();
    }

    public void ActivaCameraShake() {
        animCamera.ActivateShake();
    }

    public void ActivaSangrePato() {

        sangrePatoParticula.SetActive(false);
        sangrePatoParticula.SetActive(true);
    }

    public void ActivaEfectoGate() {
        efectoHealthGate.SetActive(true);
    }

    public void DesactivaEfectoGate()
    {
        efectoHealthGate.SetActive(false);
    }

    public void ActivaDamagePato() {
        damageSpritesPato.SetActive(true);
    }

    public void DesactivaDamagePato()
    {
        damageSpritesPato.SetActive(false);
    }

    public void ParticulaHit() {
        // One particle object serves both normal and up hits; a call while it is still active only
        // moves it.
        hitNormalParticle.SetActive(true);
        hitNormalParticle.transform.position = hitNormalPoint.position;
    }

    public void ParticulaUpHit()
    {
        hitNormalParticle.SetActive(true);
        hitNormalParticle.transform.position = hitUpPoint.position;
    }

    public void ShakePato() {


        // Shakes the main camera for 0.4 seconds with strength 20 in x and 10 in y, 20 vibrations
        // and randomness 90.
        Camera.main.DOShakePosition(0.4f, new Vector3(20, 10, 0), 20, 90, true);
    }

    public void ActivaBloodLowRight() {
        bloodLowRight.SetActive(false);
        bloodLowRight.SetActive(true);
    }

    public void ActivaBloodLowLeft()
    {
        bloodLowLeft.SetActive(false);
        bloodLowLeft.SetActive(true);

    }

    public void ActivaBlur() {
        blur.enabled = true;
        // Each call starts another blur loop coroutine.
        StartCoroutine(IntroBlur());
    }

    IEnumerator IntroBlur() {

        // DOTween.To drives blurSize through the getter and setter lambdas over 1 second, and the
        // 1.2-second waits let each tween finish before the next starts. One pass goes to 2.5, 0,
        // 2.5 and 0.5, lasting 5.6 seconds.
        DOTween.To(() => blur.blurSize, (x) => blur.blurSize = x, 2.5f, 1);
        yield return new WaitForSeconds(1.2f);
        DOTween.To(() => blur.blurSize, (x) => blur.blurSize = x, 0f, 1);
        yield return new WaitForSeconds(1.2f);
        DOTween.To(() => blur.blurSize, (x) => blur.blurSize = x, 2.5f, 1);
        yield return new WaitForSeconds(1.2f);
        DOTween.To(() => blur.blurSize, (x) => blur.blurSize = x, 0.5f, 1);
        yield return new WaitForSeconds(2f);

        int rand = Random.Range(0, 1);

        if (rand == 0)
        {
            StartCoroutine(IntroBlur());
        }
        else
        {
            StartCoroutine(HazVortex());
        }

    }

    IEnumerator HazVortex()
    {

        // Same pattern for the vortex angle, going to 50, 0, -50 and 0 over 5.6 seconds.
        DOTween.To(() => vortex.angle, (x) => vortex.angle = x, 50f, 1);
        yield return new WaitForSeconds(1.2f);
        DOTween.To(() => vortex.angle, (x) => vortex.angle = x, 0f, 1);
        yield return new WaitForSeconds(1.2f);
        DOTween.To(() => vortex.angle, (x) => vortex.angle = x, -50f, 1);
        yield return new WaitForSeconds(1.2f);
        DOTween.To(() => vortex.angle, (x) => vortex.angle = x, 0f, 1);
        yield return new WaitForSeconds(2f);

        // Integer Random.Range(0, 2) yields 0 or 1, so the next pass is blur or vortex with even
        // odds; the loop has no exit of its own and runs until its coroutine is stopped.
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            StartCoroutine(IntroBlur());
        }
        else
        {
            StartCoroutine(HazVortex());
        }
    }

    public void ActivaFuego() {
        fuegoHoya.SetActive(false);
        fuegoHoya.SetActive(true);
    }

    public void ActivaFaces() {
        // PublicManager.ChangeNormal restarts every crowd member's random face cycle, while
        // AngryFaces stops them all on the angry face.
        publicManager.ChangeNormal();
    }

    public void AngryFaces()
    {
        publicManager.ChangeAngry();
    }


}
