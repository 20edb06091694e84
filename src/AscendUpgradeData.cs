/*
 * Parses one ascend upgrade's per-level table from tab-separated rows and answers 1-based level
 * lookups for cost, bonus value and gold bonus. Load must run before any getter; the getters
 * return 0 for level 0 or a level past the table.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class AscendUpgradeData
{
    private string name;
    private List<AscendUpgradeLevelData> levelData;
    private int maxLevel;

    public AscendUpgradeData()
    {
        name = string.Empty;
        levelData = new List<AscendUpgradeLevelData>();
    }

    public AscendUpgradeData(string name)
    {
        this.name = name;
        levelData = new List<AscendUpgradeLevelData>();
    }

    public string GetName()
    {
        return name;
    }

    public List<AscendUpgradeLevelData> GetLevelData()
    {
        return levelData;
    }

    public void Load(int upgradeID, string[] lines)
    {
        maxLevel = 0;
        // The first two lines are skipped; each upgrade owns three columns from 2 + 3 × upgradeID
        // (cost, bonus value, gold bonus), so upgradeID 1 reads columns 5, 6 and 7.
        for (int i = 2; i < lines.Length; ++i)
        {
            string[] s = lines[i].Split('\t');
            int row = 2 + 3 * upgradeID;
            if (s[row + 1] == string.Empty)// no bonus value marks the end of the list
            {
                break;
            }

            int upgradeCost = 0;
            // A blank or '-' cost stores 0 and is not counted in maxLevel; a cost that fails
            // TryParse also stores 0 but is counted.
            if (s[row] == string.Empty || s[row] == "-")
            {
                upgradeCost = 0;
            }
            else
            {
                int.TryParse(s[row], out upgradeCost);
                ++maxLevel;
            }

            // Invariant culture reads '.' as the decimal point under any device locale; a blank or
            // malformed cell throws.
            float bonusValue = float.Parse(s[row + 1], CultureInfo.InvariantCulture);
            float bonusGold = float.Parse(s[row + 2], CultureInfo.InvariantCulture);

            AscendUpgradeLevelData data = new AscendUpgradeLevelData()
            {
                upgradeCost = upgradeCost,
                bonusValue = bonusValue,
                bonusGold = bonusGold
            };
            levelData.Add(data);
        }
    }

    public int GetUpgradeCost(int level)
    {
        // Levels are 1-based and the bound is Count − 1, so with 5 rows levels 1–4 return costs
        // and level 5 returns 0.
        if (level == 0 || level > levelData.Count - 1)
        {
            return 0;
        }
        return levelData[level - 1].upgradeCost;
    }

    public float GetBonusValue(int level)
    {
        if (level == 0 || level > levelData.Count)
        {
            return 0;
        }
        return levelData[level - 1].bonusValue;
    }

    public float GetBonusGold(int level)
    {
        if (level == 0 || level > levelData.Count)
        {
            return 0;
        }
        return levelData[level - 1].bonusGold;
    }

    public int GetMaxLevel()
    {
        return maxLevel;
    }
}
