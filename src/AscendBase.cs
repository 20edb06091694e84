/*
 * Serializable record of one ascend upgrade's level, next-level cost, current and next bonuses,
 * and type.
 */
using System;

[Serializable]
public class AscendBase
{
    public int upgradeid;
    public int upgradelv;
    public BigNumber ascendUpgradeCost;
    public float currentBonus;
    public float currentSoftMultiplierBonus;
    public float nextBonus;
    public float nextSoftMultiplierBonus;
    public AscendType type;
}
