/*
 * Keeps each skill's level and activation flags in a static list indexed by skill id, and turns
 * those levels into costs, durations, cooldowns and bonuses by querying SkillsDataContainer. Init
 * must run first: it loads the skill table, builds one OwnedSkill per skill from the saved
 * "Skill_{i}_lv" keys, then fires UpgradeAction. Levels read through GetSkillLv include the
 * Legendary card bonus, while saved levels and upgrade costs subtract the Legendary card level.
 * Activation changes fire ActivateSkillAction and upgrades fire UpgradeAction, so listeners can
 * refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-skill runtime state. Only level is persisted; the three flags are set afresh by
/// LoadOwnedSkills on every Init.
/// </summary>
public struct OwnedSkill
{
    public int level;
    public bool isActive;
    public bool isAdActive;
    public bool canRun;

	public OwnedSkill(int level, bool active, bool adActive, bool canRun)
    {
        this.level = level;
        this.isActive = active;
        this.isAdActive = adActive;
        this.canRun = canRun;
    }
}

public class SkillsManager
{
    /// <summary>
    /// One entry per skill, and the list position is the skill id. Because it is a list of structs,
    /// a change must read the element, modify the copy and write it back.
    /// </summary>
    private static List<OwnedSkill> ownedSkillsLevel;
    public static Action UpgradeAction;
    public static Action ActivateSkillAction;

    public static void Init()
    {
        ownedSkillsLevel = new List<OwnedSkill>();
        // The skill table has to be loaded before LoadOwnedSkills asks it for the skill count.
        SkillsDataContainer.Instance.Load();
        LoadOwnedSkills();
        UpgradeAction();
    }

    static private void LoadOwnedSkills()
    {
        for (int i = 0; i < SkillsDataContainer.Instance.GetSkillsCount(); i++)
        {
            // A missing key gives level 0.
            int lv = PlayerPrefsController.GetInt("Skill_" + i + "_lv", 0);
            // Only the level survives a restart; active and ad flags start false and canRun starts
            // true.
            ownedSkillsLevel.Add(new OwnedSkill(lv, false, false, true));
        }
    }

    public static bool GetSkillCanRun(int skillId)
    {
        return ownedSkillsLevel[skillId].canRun;
    }

    /// <summary>
    /// The SkillID overloads index by the enum's numeric value, so each enum value must equal its
    /// skill's list position.
    /// </summary>
    public static bool GetSkillCanRun(SkillID skillId)
    {
        return ownedSkillsLevel[(int)skillId].canRun;
    }

    public static void ActiveAdSkill(int skillId, bool active)
    {
        // The indexer returns a copy of the struct, so the flag is set on the copy and the copy is
        // stored back before listeners are notified.
        var skill = ownedSkillsLevel[skillId];
        skill.isAdActive = active;
        ownedSkillsLevel[skillId] = skill;
        if (ActivateSkillAction != null)
        {
            ActivateSkillAction();
        }
    }

    public static void ActiveSkill(int skillId, bool active, bool canRun)
    {
        var skill = ownedSkillsLevel[skillId];
        skill.isActive = active;
        skill.canRun = canRun;
        ownedSkillsLevel[skillId] = skill;
        if (ActivateSkillAction != null)
        {
            ActivateSkillAction();
        }
    }

    public static void ActiveSkill(SkillID skillId, bool active, bool canRun)
    {
        var skill = ownedSkillsLevel[(int)skillId];
        skill.isActive = active;
        skill.canRun = canRun;
        ownedSkillsLevel[(int)skillId] = skill;
        if (ActivateSkillAction != null)
        {
            ActivateSkillAction();
        }
    }

    public static bool GetSkillActive(int skillId)
    {
        return ownedSkillsLevel[skillId].isActive;
    }
    public static bool GetSkillActive(SkillID skillId)
    {
        return ownedSkillsLevel[(int)skillId].isActive;
    }
    public static bool GetSkillAdActive(SkillID skillId)
    {
        return ownedSkillsLevel[(int)skillId].isAdActive;
    }

    /// <summary>
    /// An out-of-range id gives 0 instead of throwing. Otherwise the result is the saved level plus
    /// the Legendary card bonus truncated to int; for example, saved 4 with a bonus of 2.7 gives 6.
    /// </summary>
    public static int GetSkillLv(int skillId)
    {
        if (skillId >= ownedSkillsLevel.Count || skillId < 0)
        {
            return 0;
        }
        return ownedSkillsLevel[skillId].level + (int)CardManager.Instance.GetBonus(CardType.Legendary, skillId);
    }

    /// <summary>
    /// Writes only the saved level. The in-memory list keeps its value until the next Init, so
    /// UpgradeSkill updates both.
    /// </summary>
    public static void SetSkillLv(int skillId, int lv)
    {
        
        PlayerPrefsController.SetInt("Skill_" + skillId + "_lv", lv);
    }

    public static BigNumber GetSkillUpgradeCost(int skillId)
    {
        // The price is looked up by the level with the Legendary card level taken out, so card
        // levels do not raise the price. A base level of 3 reads entry 3, the same entry
        // GetSkillCost uses for level 4.
        int level = GetSkillLv(skillId) - CardManager.Instance.GetLevel(CardType.Legendary, skillId);
        return SkillsDataContainer.Instance.GetSkillCost(skillId, level);
	}

	public static BigNumber GetSkillCost(int skillId, int upgradelv)
	{
		// Levels here are 1-based and the table is 0-based, so level n reads entry n-1.
		return SkillsDataContainer.Instance.GetSkillCost(skillId, upgradelv - 1);
	}

	public static float GetSkillDuration(int skillId)
    {
        // Uses the current level, including the card bonus, shifted to the 0-based table index.
        return SkillsDataContainer.Instance.GetSkillDuration(skillId, GetSkillLv(skillId) - 1);
    }

	public static float GetSkillDuration(int skillId, int upgradelv)
	{
		return SkillsDataContainer.Instance.GetSkillDuration(skillId, upgradelv - 1);
	}

	public static float GetSkillCooldown(int skillId)
    {
        return SkillsDataContainer.Instance.GetSkillCooldown(skillId, GetSkillLv(skillId) - 1);
    }

	public static float GetSkillCooldown(int skillId, int upgradelv)
	{
		return SkillsDataContainer.Instance.GetSkillCooldown(skillId, upgradelv - 1);
	}

	public static float GetSkillBonus(int skillId)
    {
        return SkillsDataContainer.Instance.GetSkillBonus(skillId, GetSkillLv(skillId) - 1);
    }

    public static float GetSkillBonus(int skillId, int level)
    {
        return SkillsDataContainer.Instance.GetSkillBonus(skillId, level - 1);
    }

    public static float GetSkillBonus(SkillID skillId)
    {
        return SkillsDataContainer.Instance.GetSkillBonus((int)skillId, GetSkillLv((int)skillId) - 1);
    }

    public static float GetSkillBonusForNextLevel(int skillId)
    {
        // Passing the level unchanged reads the entry one past the current one; level 3 reads
        // entry 3, which GetSkillBonus(id, 4) also reads.
        return SkillsDataContainer.Instance.GetSkillBonus(skillId, GetSkillLv(skillId));
    }
    public static float GetSkillBonusForNextLevel(SkillID skillId)
    {
        return SkillsDataContainer.Instance.GetSkillBonus((int)skillId, GetSkillLv((int)skillId));
    }

    /// <summary>
    /// Bonus gained by the next upgrade. From level 0 it returns entry 0 as is, and at level 35 it
    /// returns 0. Otherwise it is the gap between consecutive entries; for example, 1.5 and 1.2
    /// give 0.3.
    /// </summary>
    public static float Skill_BoostValueUpgradeIncrease(int id)
    {
        int lv = 0;
        lv = GetSkillLv(id);
        if (lv == 0)
        {
            return SkillsDataContainer.Instance.GetSkillBonus(id, 0);
        }
        else
        {
            if (lv == 35)
            {
                return 0;
            }
            else
            {
                return SkillsDataContainer.Instance.GetSkillBonus(id, lv) - SkillsDataContainer.Instance.GetSkillBonus(id, lv - 1);
            }
        }
    }

    public static bool CanUpgradeSkillBySoft(int skillId)
    {
        // Compares the soft currency balance with the price of the next upgrade.
        return PlayerAmountController.Instance.SoftAmount >= GetSkillUpgradeCost(skillId);
    }

    public static bool CanUpgradeSkillBecauseOfSkillLv(int skillId)
    {
        // The maximum bounds only the base level, so card bonus levels never block an upgrade.
        // With a maximum of 35, base level 34 may upgrade and base level 35 may not.
        return SkillsDataContainer.Instance.GetMaxUpgradeLv() > GetSkillLv(skillId) - CardManager.Instance.GetLevel(CardType.Legendary, skillId);
    }

    public static bool UpgradeSkill(int skillId)
    {
        if (CanUpgradeSkillBySoft(skillId) && CanUpgradeSkillBecauseOfSkillLv(skillId))
        {
            // The cost is captured before the level rises, because afterwards GetSkillUpgradeCost
            // would price the following level.
            var gold = GetSkillUpgradeCost(skillId);
            var skill = ownedSkillsLevel[(int)skillId];
            skill.level += 1;
            ownedSkillsLevel[(int)skillId] = skill;
            // GetSkillLv already includes the new increment and the card bonus; the card level is
            // subtracted so that storage keeps the base level.
            SetSkillLv(skillId, GetSkillLv(skillId) - CardManager.Instance.GetLevel(CardType.Legendary, skillId));
            PlayerAmountController.Instance.forceUpdate = true;
            // The cost is rounded down both when it is taken from the balance and when it is
            // reported to the tournament, so the two amounts match.
            PlayerAmountController.Instance.SoftAmount = PlayerAmountController.Instance.SoftAmount - gold.FloorRoundedValue();
            TournamentManager.SubmitTournamentValue(gold.FloorRoundedValue(), TournamentManager.softKey, true);
            if (UpgradeAction != null)
            {
                UpgradeAction();
            }
            return true;
        }
        return false;
    }

    public static void ResetSkills()
    {
        // Writes 0 to storage for every skill; ownedSkillsLevel keeps its levels until Init runs
        // again.
        for (int i = 0; i < SkillsDataContainer.Instance.GetSkillsCount(); i++)
        {
            SetSkillLv(i, 0);
        }
    }
}
