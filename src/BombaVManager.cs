/*
 * Drives the bomb children of this object in an endless left-right pattern. Start collects each
 * direct child's BombaV. SecuenciaLeftRight reserves two free bombs as DownLeft and DownRight, and
 * ProcesaSecuencia lights them 0.5 s apart, then starts the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombaVManager : MonoBehaviour {

    List<BombaV> bombas;
    List<BombaV> bombaSec;
    float waitTime = 0.5f;

    #region FuncionesUnity
    void Start () {
        // Se llenan las listas
        bombas = new List<BombaV>();
        bombaSec = new List<BombaV>();
        foreach (Transform item in transform)
        {
            bombas.Add(item.GetComponent<BombaV>());
        }
        SecuenciaLeftRight();
    }
    #endregion

    #region Patterns Functions
    void SecuenciaLeftRight()
    {
        bombaSec.Clear();
        // GetBomb returns the first Inactivo bomb, and SetBombType marks it Esperando, so the
        // second call picks another: with free children A, B and C it yields A, then B.
        BombaV tempBomb = GetBomb();
        tempBomb.SetBombType(BombaDir.DownLeft);
        bombaSec.Add(tempBomb);
        tempBomb = GetBomb();
        tempBomb.SetBombType(BombaDir.DownRight);
        bombaSec.Add(tempBomb);
        StartCoroutine(ProcesaSecuencia());
    }

    #endregion

    #region DelegateFunction
    IEnumerator ProcesaSecuencia()
    {
        for (int i = 0; i < bombaSec.Count; i++)
        {
            bombaSec[i].PrendeBomba();
            yield return new WaitForSeconds(waitTime);
        }
        // The list is refilled after the last wait, and bombs still Activo are skipped by GetBomb.
        SecuenciaLeftRight();
    }
    /// <summary>
    /// Regresa una bomba que no se este utilizando, returns null si no hay ninguna disponible
    /// </summary>
    /// <returns></returns>
    public BombaV GetBomb()
    {
        for (int i = 0; i < bombas.Count; i++)
        {
            if (bombas[i].GetEstado() == EstadoBomba.Inactivo)
            {
                return bombas[i];
            }
        }
        return null;
    }
    #endregion
}
