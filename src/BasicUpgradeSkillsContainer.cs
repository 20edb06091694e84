/*
 * Lazily created singleton that loads basic_upgrades_skills content through ContentContainer and
 * keeps one UpgradeSkillData per entry. Lookups take a BasicUpgradeType, used as the list index,
 * and a 1-based level.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicUpgradeSkillsContainer : ContentContainer
{
    private static BasicUpgradeSkillsContainer instance = null;

    public static BasicUpgradeSkillsContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BasicUpgradeSkillsContainer();
            }

            return instance;
        }
    }

    private List<UpgradeSkillData> skills = null;
    private BasicUpgradeSkillsContainer()
    {
        contentName = "basic_upgrades_skills";
        skills = new List<UpgradeSkillData>();
    }

    protected override void LoadContent(string[] count, string[] lines)
    {
        // Entry i is loaded from the same lines and appended at index i, so list position follows
        // position in count.
        for (int i = 0; i < count.Length; ++i)
        {
            UpgradeSkillData skill = new UpgradeSkillData();
            skill.Load(i, lines);
            skills.Add(skill);
        }
    }

    public int GetSkillsCount()
    {
        return skills.Count;
    }

    public BigNumber GetCost(BasicUpgradeType type, int level)
    {
        // Level 1 maps to the skill's entry index 0.
        return skills[(int)type].GetCost(level - 1);
    }

    public float GetBonus(BasicUpgradeType type, int level)
    {
        return skills[(int)type].GetBonus(level - 1);
    }

    public int GetReqLevel(BasicUpgradeType type, int level)
    {
        return skills[(int)type].GetReqLevel(level - 1);
    }

    public BasicUpgradeSkillBonusType GetBonusType(BasicUpgradeType type, int level)
    {
        return skills[(int)type].GetBonusType(level - 1);
    }

    public UpgradeSkillData GetSkill(BasicUpgradeType type)
    {
        return skills[(int)type];
    }

    public UpgradeSkillData GetSkill(int type)
    {
        return skills[type];
    }
}
