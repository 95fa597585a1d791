/*
 * Plays an event list of waits, shakes and dispenses as a coroutine. Each dispense takes a pooled
 * Food from the generator and places it at the spawn point. FoodSimple appends one name and
 * dispenses once; FoodDouble replaces the queue with a list and dispenses twice. Names are taken
 * from the end of the queue, so in a two-name list the last name comes out first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FoodPipe : MonoBehaviour {

    public float shakeTime;
    public float waitTime;
    public Transform spawnPoint;
    public FoodGenerator generator;
    public bool ocupado, left;
    public PizziAudio pizziAudio;

    List<PipeEvent> eventos;
    float waitSimple, waitDouble;
    List<NombreComida> comidaProcesar;

    private void Awake()
    {
        // The totals the generator waits after each event. Each total is one waitTime longer than
        // its event list below. With waitTime 0.5 and shakeTime 1: simple = 0.5+1+0.5+0.5 = 2.5 s,
        // and double = 0.5+1+0.5+1+2 = 5 s.
        waitSimple = waitTime + shakeTime + waitTime + waitTime;
        waitDouble = waitTime + shakeTime + waitTime + shakeTime + waitTime * 4;
        eventos = new List<PipeEvent>();
        comidaProcesar = new List<NombreComida>();
    }

    private void Start()
    {
        CreaSecuencia();
    }

    /// <summary>
    /// If the pool has no free item, the name is not removed and stays in the queue for a later
    /// dispense.
    /// </summary>
    void DispenseFood()
    {
        Food fd = generator.GetFood();
        if (fd != null)
        {
            fd.transform.position = spawnPoint.position;
            fd.SetupComida(comidaProcesar[comidaProcesar.Count - 1], left);
            comidaProcesar.RemoveAt(comidaProcesar.Count - 1);
        }
    }

    void CreaSecuencia()
    {
    }

    public void FoodSimple(NombreComida comida)
    {
        // Appends rather than clears, so a name left from a skipped dispense is still queued ahead
        // of this one.
        comidaProcesar.Add(comida);
        eventos.Clear();
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Shake);
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Dispense);
        StartCoroutine(ProcesaSecuencia());
    }

    public void FoodDouble(List<NombreComida> comida)
    {
        comidaProcesar.Clear();

        for (int i = 0; i < comida.Count; i++)
        {
            comidaProcesar.Add(comida[i]);
            print("Se agrego comida");
        }

        eventos.Clear();
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Shake);
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Shake);
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Dispense);
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Wait);
        eventos.Add(PipeEvent.Dispense);
        StartCoroutine(ProcesaSecuencia());
    }

    void Shake()
    {
        if(!pizziAudio.PipeSound.isPlaying)
        {
            pizziAudio.PipeSound.Play();
        }
        // Shakes the pipe's position for shakeTime, with strength 15 on x and 25 on y.
        transform.DOShakePosition(shakeTime, new Vector3(15, 25, 0), 30, 45, false, true);
    }

    /// <summary>
    /// ocupado is true only while this coroutine runs. Dispense steps take no time; only Wait and
    /// Shake steps wait.
    /// </summary>
    IEnumerator ProcesaSecuencia()
    {
        ocupado = true;

        for(int i =0; i < eventos.Count;i++)
        {
            PipeEvent evento = eventos[i];

            switch (evento)
            {
                case PipeEvent.Shake:
                    Shake();
                    yield return new WaitForSeconds(shakeTime);                    
                    break;

                case PipeEvent.Wait:
                    yield return new WaitForSeconds(waitTime);
                    break;

                case PipeEvent.Dispense:
                    DispenseFood();
                    break;
            }
        }

        ocupado = false;
    }

    void ProcesaEvento()
    {
        
    }

    void TiraComida()
    {

    }

    public float GetTotalWaitTimeS()
    {
        return waitSimple;
    }

    public float GetTotalWaitTimeD()
    {
        return waitDouble;
    }
}
