/*
 * Pipe event and source enums, plus FoodGenEvent, which pairs a pipe source with a list of food
 * names.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum PipeEvent { Shake, Wait, Dispense }
public enum PipeSource { Left, Right, LeftRight,
    DoubleLeft, DoubleRight, DoubleLeftRight, Alternate  }

public struct FoodGenEvent
{
    public PipeSource evento;
    public List<NombreComida> comida;
}
