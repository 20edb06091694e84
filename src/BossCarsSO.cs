/*
 * Boss car asset: one color index per entry, read by stage and wrapping past its end.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BossCarsSO", menuName = "ScriptableObject/BossCarsSO", order = 1)]
public class BossCarsSO : ScriptableObject
{
    public List<BossCarData> bosses;
}

[System.Serializable]
public class BossCarData
{
    public int colorIndex;
}
