/*
 * A lazily created singleton. LoadContent turns the table into one list of levels per skill, and
 * the getters read a level's cost, duration, cooldown or bonus from those lists.
 */
using System.Collections.Generic;
using System.Globalization;

// The "skills" table: its first line names one skill per SkillID. Rows start at index 2, one per
// level; skill N uses four columns from 1 + 4N: cost, duration, cooldown and bonus. Index 0 holds
// level 1, and an index outside the table reads as zeros.
public class SkillsDataContainer : ContentContainer
{
    private struct SkillLevelData
    {
        public BigNumber cost;
        public float duration;
        public float cooldown;
        public float bonus;
    }

    private static SkillsDataContainer instance;

    public static SkillsDataContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SkillsDataContainer();
            }
            return instance;
        }
    }

    private List<List<SkillLevelData>> skills = new List<List<SkillLevelData>>();

    private SkillsDataContainer()
    {
        contentName = "skills";
    }

    /// <summary>
    /// One skill is read per entry of count. For example, skill 2 reads columns 9 to 12.
    /// </summary>
    protected override void LoadContent(string[] count, string[] lines)
    {
        for (int i = 0; i < count.Length; ++i)
        {
            int column = 1 + 4 * i;
            List<SkillLevelData> levels = new List<SkillLevelData>();
            // Every skill reads the same rows, so all skills get the same number of levels.
            for (int l = 2; l < lines.Length; ++l)
            {
                string[] s = lines[l].Split('\t');
                SkillLevelData data;
                data.cost = new BigNumber(s[column]);
                // InvariantCulture keeps '.' as the decimal point whatever the device's locale.
                data.duration = float.Parse(s[column + 1], CultureInfo.InvariantCulture);
                data.cooldown = float.Parse(s[column + 2], CultureInfo.InvariantCulture);
                data.bonus = float.Parse(s[column + 3], CultureInfo.InvariantCulture);
                levels.Add(data);
            }
            skills.Add(levels);
        }
    }

    private SkillLevelData Get(int skillId, int level)
    {
        // A level out of range gives a default struct, with zero floats and cost at its default.
        // skillId is not checked, so a skill outside the list throws.
        if (level < 0 || level >= skills[skillId].Count)
        {
            return new SkillLevelData();
        }
        return skills[skillId][level];
    }

    public int GetSkillsCount()
    {
        // This counts the skills that were loaded, not the SkillID values.
        return skills.Count;
    }

    public int GetMaxUpgradeLv()
    {
        // Uses skill 0's level count, which matches every other skill because all read the same
        // rows. This throws if no skill was loaded.
        return skills[0].Count;
    }

    public BigNumber GetSkillCost(int skillId, int level)
    {
        return Get(skillId, level).cost;
    }

    public float GetSkillDuration(int skillId, int level)
    {
        return Get(skillId, level).duration;
    }

    public float GetSkillCooldown(int skillId, int level)
    {
        return Get(skillId, level).cooldown;
    }

    public float GetSkillBonus(int skillId, int level)
    {
        return Get(skillId, level).bonus;
    }
}
