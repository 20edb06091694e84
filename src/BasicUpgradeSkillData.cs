/*
 * Serializable record of one skill level: required level, cost, bonus and bonus kind.
 */
using UnityEngine;

[System.Serializable]
public class BasicUpgradeSkillData
{
    public int reqLevel;
    public BigNumber cost;
    public float bonus;
    public BasicUpgradeSkillBonusType type;
}
