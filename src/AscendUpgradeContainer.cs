/*
 * Keeps one AscendUpgradeData per column block of the ascend_upgrades content and answers max
 * level, cost and bonus queries by upgrade id. The lazily created singleton's list is filled only
 * by LoadContent, so every query reads what was loaded.
 */
using System.Collections.Generic;

// The "ascend_upgrades" table. Its first line names one upgrade per AscendType, in id order, so
// upgrade id reads column block id - 1.
public class AscendUpgradeContainer : ContentContainer
{
    private static AscendUpgradeContainer instance;

    public static AscendUpgradeContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AscendUpgradeContainer();
            }
            return instance;
        }
    }

    private List<AscendUpgradeData> upgrades = new List<AscendUpgradeData>();

    private AscendUpgradeContainer()
    {
        contentName = "ascend_upgrades";
    }

    /// <summary>
    /// Each entry of count names one upgrade, and its index i picks that upgrade's column block in
    /// lines, so the list keeps the first line's order.
    /// </summary>
    protected override void LoadContent(string[] count, string[] lines)
    {
        for (int i = 0; i < count.Length; ++i)
        {
            AscendUpgradeData upgrade = new AscendUpgradeData(count[i]);
            upgrade.Load(i, lines);
            upgrades.Add(upgrade);
        }
    }

    /// <summary>
    /// Ids are 1-based as in AscendType: Skill1Cooldown (1) reads upgrades[0], and maxCritNitro
    /// (24) reads upgrades[23].
    /// </summary>
    public int GetMaxLevel(int id)
    {
        return upgrades[id - 1].GetMaxLevel();
    }

    public int GetUpgradeCost(int id, int level)
    {
        return upgrades[id - 1].GetUpgradeCost(level);
    }

    public float GetUpgradeBonusValue(int id, int level)
    {
        return upgrades[id - 1].GetBonusValue(level);
    }

    public float GetUpgradeBonusGold(int id, int level)
    {
        return upgrades[id - 1].GetBonusGold(level);
    }
}
