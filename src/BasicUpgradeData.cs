/*
 * Holds one basic upgrade type's rows of gear score and cumulative total cost, read from
 * tab-separated lines, with 1-based lookups clamped to the last row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BasicUpgradeData
{
    public BasicUpgradeType type;
    public List<BasicUpgradeLevelData> upgrades;

    public BasicUpgradeData()
    {
        upgrades = new List<BasicUpgradeLevelData>();
    }

    public BasicUpgradeData(BasicUpgradeType t)
    {
        type = t;
        upgrades = new List<BasicUpgradeLevelData>();
    }

    public void Load(string[] lines)
    {
        // The enum value of type selects the column group, so type must be set before this
        // overload runs.
        int offset = (int)type;
        this.Load(offset, lines);
    }


    public void Load(int offset, string[] lines)
    {
        string[] s;

        // Rows start at index 2 and blank lines are skipped; offset 1 reads gear score from column
        // 5 and total cost from column 6.
        for (int i = 2; i < lines.Length; ++i)
        {
            if (string.IsNullOrWhiteSpace(lines[i]))
            {
                continue;
            }
            // Empty cells are kept, so every column stays at its own index.
            s = lines[i].Split(new char[] { '\t' }, System.StringSplitOptions.None);
            int gearRow = 2 + 3 * offset;
            int costRow = 3 + 3 * offset;
            BasicUpgradeLevelData basicUpgradeLevelData;
            basicUpgradeLevelData.gearScore = new BigNumber(s[gearRow]);
            basicUpgradeLevelData.totalCost = new BigNumber(s[costRow]);

            upgrades.Add(basicUpgradeLevelData);
        }
    }

    public List<BasicUpgradeLevelData> GetUpgradeData()
    {
        return upgrades;
    }

    public BigNumber GetTotalCost(int level)
    {
        // Levels past the table read the last row: with 10 rows, level 12 reads row 10. Level must
        // be at least 1, since level 0 indexes -1 and throws.
        if (level > upgrades.Count)
        {
            level = upgrades.Count;
        }
        return upgrades[level - 1].totalCost;
    }

    public BigNumber GetGearScore(int level)
    {
        if (level > upgrades.Count)
        {
            level = upgrades.Count;
        }

        return upgrades[level - 1].gearScore;
    }
}
