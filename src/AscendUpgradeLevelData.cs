/// <summary>
/// One ascend upgrade level: its cost, bonus value and gold bonus.
/// </summary>
public struct AscendUpgradeLevelData
{
    public int upgradeCost;
    public float bonusValue;
    public float bonusGold;
}
