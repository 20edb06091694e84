/*
 * An asset holding car paint colours and the traffic model count, which OpponentCarContainer
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OpponentCarsSO", menuName = "ScriptableObject/OpponentCarsSO", order = 1)]
public class OpponentCarsSO : ScriptableObject
{
    public List<Color> colors;
    public int carModelsCount;
}
