using UnityEngine;

// Each Vector2 is a (min, max) range: seconds before the first bend, seconds of each bend, and the
// largest bend angle on each axis.
[CreateAssetMenu(fileName = "CurvedWorldSO", menuName = "ScriptableObject/CurvedWorldSO", order = 1)]
public class CurvedWorldSO : ScriptableObject
{
    public Vector2 initialTime;
    public Vector2 turnTime;
    public Vector2 maxBend;
}
