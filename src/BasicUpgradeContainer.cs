/*
 * Reads the BasicUpgradeDataSO asset that SOContainer keeps in data, and answers gear score and
 * total cost for each upgrade at a given level.
 */
using System.Collections.Generic;

// Loads the basic upgrade asset. Its list is indexed by BasicUpgradeType.
public class BasicUpgradeContainer : SOContainer<BasicUpgradeContainer, BasicUpgradeDataSO>
{
    public BasicUpgradeContainer()
    {
        contentName = "BasicUpgradeDataSO";
    }

    public List<BasicUpgradeData> GetUpgradesData()
    {
        return data.basicUpgrades;
    }

    /// <summary>
    /// The enum value is the list index, so Tires (1) reads basicUpgrades[1].
    /// </summary>
    public BigNumber GetGearScore(BasicUpgradeType type, int level)
    {
        return data.basicUpgrades[(int)type].GetGearScore(level);
    }

    public BigNumber GetTotalCost(BasicUpgradeType type, int level)
    {
        return data.basicUpgrades[(int)type].GetTotalCost(level);
    }
}
