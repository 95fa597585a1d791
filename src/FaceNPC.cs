/*
 * Cycles an NPC's face sprite at random intervals among the normal, sad and laugh faces, while
 * ChangeAngry freezes it on the angry face. caras is laid out in blocks of four per tipoPersona
 * (normal, sad, angry, laugh), so tipoPersona 2 uses indices 8 to 11.
 */
using UnityEngine;

public class FaceNPC : MonoBehaviour
{
    public int tipoPersona;
    public Sprite[] caras;
    SpriteRenderer spriteR;

    const string metodoCambio = "CambioRandom";


    public void EmpiezaCambio()
    {
        CancelInvoke();
        // Integer Random.Range excludes the maximum, so the first change comes after 0 to 3 whole
        // seconds and then repeats every 2 to 7 seconds.
        float randomStart = Random.Range(0, 4);
        float randomRepeat = Random.Range(2, 8);

        InvokeRepeating(metodoCambio, randomStart, randomRepeat);
    }

    void CambioRandom() {

        switch (Random.Range(0, 3))
        {
            case 0:
                ChangeNormal();
                break;
            case 1:
                ChangeSad();
                break;
            case 2:
                ChangeLaugh();
                break;
            default:
                break;
        }
    }

    public void ChangeNormal()
    {
        int arrayPosition = tipoPersona * 4;
        spriteR.sprite = caras[arrayPosition];
        // Restarting the repeat picks fresh random timings and resumes cycling after a ChangeAngry
        // stop.
        EmpiezaCambio();
    }

    public void ChangeSad()
    {
        int arrayPosition = (tipoPersona * 4) + 1;
        spriteR.sprite = caras[arrayPosition];
    }

    public void ChangeAngry()
    {
        CancelInvoke();
        int arrayPosition = (tipoPersona * 4) + 2;
        spriteR.sprite = caras[arrayPosition];
    }

    public void ChangeLaugh()
    {
        int arrayPosition = (tipoPersona * 4) + 3;
        spriteR.sprite = caras[arrayPosition];
    }

    private void Awake()
    {
        spriteR = GetComponent<SpriteRenderer>();
        EmpiezaCambio();
    }
}
