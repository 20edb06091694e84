using System.Collections.Generic;
using UnityEngine;

// Loads the basic upgrade asset. Its list is indexed by BasicUpgradeType.
public class BasicUpgradeContainer : BaseSOContainer
{
    private static BasicUpgradeContainer instance;

    public static BasicUpgradeContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BasicUpgradeContainer();
            }
            return instance;
        }
    }

    private BasicUpgradeDataSO upgradesData;

    public BasicUpgradeContainer()
    {
        contentName = "basic_upgrades";
    }

    public override void Load()
    {
        if (upgradesData == null)
        {
            upgradesData = Resources.Load<BasicUpgradeDataSO>("ScriptableObjects/BasicUpgradeDataSO");
        }
        init = true;
    }

    public List<BasicUpgradeData> GetUpgradesData()
    {
        return upgradesData.basicUpgrades;
    }

    public BigNumber GetGearScore(BasicUpgradeType type, int level)
    {
        return upgradesData.basicUpgrades[(int)type].GetGearScore(level);
    }

    public BigNumber GetTotalCost(BasicUpgradeType type, int level)
    {
        return upgradesData.basicUpgrades[(int)type].GetTotalCost(level);
    }
}
