/*
 * Asset that holds the list of basic upgrade definitions; it is created from the Unity asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BasicUpgradeDataSO", menuName = "ScriptableObject/BasicUpgradeDataSO", order = 1)]
public class BasicUpgradeDataSO : ScriptableObject
{
    [SerializeField]
    public List<BasicUpgradeData> basicUpgrades;
}
