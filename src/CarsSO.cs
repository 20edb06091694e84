/*
 * Asset holding the car list that CarContainer reads by 1-based id.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CarsSO", menuName = "ScriptableObject/CarsSO", order = 1)]
public class CarsSO : ScriptableObject
{
    public List<CarData> cars;
}
