/// <summary>
/// Holds an upgrade count, its cost and a premium reroll cost.
/// </summary>
public class AscendCostData
{
    public int upgradeCount;
    public int upgradeCost;
    public int rerollPremiumCost;
}
