using System.Collections.Generic;
using UnityEngine;

// Total garage blueprints each level needs, from level 1 up.
[CreateAssetMenu(fileName = "GarageLevelsSO", menuName = "ScriptableObject/GarageLevelsSO", order = 1)]
public class GarageLevelsSO : ScriptableObject
{
    public List<int> requiredBlueprints;
}
