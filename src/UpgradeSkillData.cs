using System;
using System.Collections.Generic;
using System.Globalization;

// Milestones of one basic upgrade. Index 0 holds milestone 1; an index outside the table reads as
// an empty row (cost 0, bonus 0).
public class UpgradeSkillData
{
    private List<BasicUpgradeSkillData> levels = new List<BasicUpgradeSkillData>();

    // Rows start at index 2. Skill N uses four columns from 1 + 4N: required level, cost, bonus
    // and bonus type (the BasicUpgradeSkillBonusType name).
    public void Load(int skillID, string[] lines)
    {
        int column = 1 + 4 * skillID;
        for (int i = 2; i < lines.Length; ++i)
        {
            string[] s = lines[i].Split('\t');
            BasicUpgradeSkillData data = new BasicUpgradeSkillData();
            data.reqLevel = int.Parse(s[column]);
            data.cost = new BigNumber(s[column + 1]);
            data.bonus = float.Parse(s[column + 2], CultureInfo.InvariantCulture);
            data.type = (BasicUpgradeSkillBonusType)Enum.Parse(typeof(BasicUpgradeSkillBonusType), s[column + 3]);
            levels.Add(data);
        }
    }

    private BasicUpgradeSkillData Get(int index)
    {
        if (index < 0 || index >= levels.Count)
        {
            return new BasicUpgradeSkillData();
        }
        return levels[index];
    }

    public BigNumber GetCost(int index)
    {
        return Get(index).cost;
    }

    public float GetBonus(int index)
    {
        return Get(index).bonus;
    }

    public int GetReqLevel(int index)
    {
        return Get(index).reqLevel;
    }

    public BasicUpgradeSkillBonusType GetBonusType(int index)
    {
        return Get(index).type;
    }
}
