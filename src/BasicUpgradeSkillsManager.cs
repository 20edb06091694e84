/*
 * Keeps the player's level for each basic upgrade skill in memory, keyed by the enum value as an
 * int, and persists each level through PlayerPrefsController under "BasicUpgradeSkill" plus the
 * enum name. Init must run first, because it loads the skill container and builds the dictionary
 * that every other method reads. The methods that use the indexer throw KeyNotFoundException for a
 * type that was not loaded. Bonus, cost, required level and bonus type come from
 * BasicUpgradeSkillsContainer, queried at the owned level or at the next one. Buying and
 * AscendReset change levels, write them back and raise onSkillChanged.
 */
using System;
using System.Collections.Generic;


public class
	BasicUpgradeSkillsManager
{
	/// <summary>
	/// Holds the level of each skill. A loaded skill starts at its stored value or 0, and levels
	/// only grow by one per purchase or go back to 0 on ascend.
	/// </summary>
	private static Dictionary<int, int> ownedSkills;
	/// <summary>
	/// Raised after a purchase and after AscendReset. It is copied to a local before the null check
	/// and the call.
	/// </summary>
	public static Action onSkillChanged;




	public static void Init()
	{
	    // Loaded before the dictionary is filled because LoadOwnedSkills asks the container for
	    // the skill count.
	    BasicUpgradeSkillsContainer.Instance.Load();

		ownedSkills = new Dictionary<int, int>();
		LoadOwnedSkills();
	}

	static void LoadOwnedSkills()
	{
		var count = BasicUpgradeSkillsContainer.Instance.GetSkillsCount();
		for (int i = 0; i < count; i++)
		{
            // The key is built from the enum name of i, which matches the key BuyBasicUpgradeSkill
            // writes, so a skill saved at level 4 reads back as 4. A missing key gives level 0.
            int skillLvL = PlayerPrefsController.GetInt("BasicUpgradeSkill" + (BasicUpgradeType)i, 0);
			ownedSkills.Add(i, skillLvL);
		}
	}

	public static float GetBonus(BasicUpgradeType basicUpgradeSkill)
	{
		int ownedSkillLvl;
		if (ownedSkills.TryGetValue((int)basicUpgradeSkill, out ownedSkillLvl))
		{
			return BasicUpgradeSkillsContainer.Instance.GetBonus(basicUpgradeSkill, ownedSkillLvl);
		}

		return 0;
	}

	public static float GetBonus(BasicUpgradeType basicUpgradeSkill, int level)
	{
		// Only checks that the skill was loaded, then uses the caller's level instead of the owned
		// one.
		if (ownedSkills.ContainsKey((int)basicUpgradeSkill))
		{
			return BasicUpgradeSkillsContainer.Instance.GetBonus(basicUpgradeSkill, level);
		}

		return 0;
	}

	public static float GetBonusForNextLevel(BasicUpgradeType basicUpgradeSkill)
	{
		int ownedSkillLvl;
		if (ownedSkills.TryGetValue((int)basicUpgradeSkill, out ownedSkillLvl))
		{
			// Reads the bonus one level above the owned one, so owned level 2 previews level 3.
			return BasicUpgradeSkillsContainer.Instance.GetBonus(basicUpgradeSkill, ownedSkillLvl + 1);
		}

		return 0;
	}

	public static int GetLevel(BasicUpgradeType basicUpgradeSkill)
	{
		int ownedSkillLvl;
		if (ownedSkills.TryGetValue((int)basicUpgradeSkill, out ownedSkillLvl))
		{
            return ownedSkillLvl;
		}

		return 0;
	}

	public static bool BasicUpgradeSkillIsBought(BasicUpgradeType basicUpgradeSkill)
	{
		int ownedSkillLvl;
		if (ownedSkills.TryGetValue((int)basicUpgradeSkill, out ownedSkillLvl))
		{
			// Stored levels never go below 0, so this is true for every loaded skill.
			if (ownedSkillLvl >= 0)
			{
				return true;
			}
		}

		return false;
	}

	public static bool BasicUpgradeSkillIsBought(BasicUpgradeType basicUpgradeSkill, int level)
	{
		int ownedSkillLvl;
		if (ownedSkills.TryGetValue((int)basicUpgradeSkill, out ownedSkillLvl))
		{
			if (ownedSkillLvl >= level)
			{
				return true;
			}
		}

		return false;
	}

	public static int GetReqLevel(BasicUpgradeType type)
    {
        int ownedSkillLvl;
		if (ownedSkills.TryGetValue((int)type, out ownedSkillLvl))
		{
            return BasicUpgradeSkillsContainer.Instance.GetReqLevel(type, ownedSkillLvl + 1);
		}

		return 0;
	}

	/// <summary>
	/// Passes the level on as GetBonus does, so the container reads index level - 1, e.g. level 3
	/// reads index 2.
	/// </summary>
	public static int GetReqLevelForLevel(BasicUpgradeType type, int level)
    {
        return BasicUpgradeSkillsContainer.Instance.GetReqLevel(type, level);

	}

    public static BigNumber GetCost(BasicUpgradeType basicUpgradeSkill)
	{
		// Uses the indexer, unlike the getters above, so an unloaded type throws instead of
		// returning a default.
		var ownedSkillLvl = ownedSkills[(int)basicUpgradeSkill];
		var cost = BasicUpgradeSkillsContainer.Instance.GetCost(basicUpgradeSkill, ownedSkillLvl + 1);

		return cost;
	}

	public static bool BuyBasicUpgradeSkill(BasicUpgradeType basicUpgradeSkill)
	{
		var ownedSkillLvl = ownedSkills[(int)basicUpgradeSkill];
		var cost = BasicUpgradeSkillsContainer.Instance.GetCost(basicUpgradeSkill, ownedSkillLvl + 1);
		// The BigNumber comparison truncates both sides to two decimals before comparing.
		if (cost <= PlayerAmountController.Instance.SoftAmount)
		{
			PlayerAmountController.Instance.forceUpdate = true;

			// The amount deducted is the cost truncated to two decimals, the same value that was
			// compared above and is sent to the tournament.
			PlayerAmountController.Instance.SoftAmount -= cost.FloorRoundedValue();
			TournamentManager.SubmitTournamentValue(cost.FloorRoundedValue(), TournamentManager.softKey, true);

			ownedSkillLvl++;
			ownedSkills[(int)basicUpgradeSkill] = ownedSkillLvl;
            // Persisted right after the in-memory change, so a later LoadOwnedSkills reads the new
            // level.
            PlayerPrefsController.SetInt("BasicUpgradeSkill" + basicUpgradeSkill, ownedSkillLvl);

            Action handler = onSkillChanged;
            if (handler != null)
            {
                handler();
            }

			return true;
		}

		return false;
	}

	public static bool CanBuyBasicUpgradeSkill(BasicUpgradeType basicUpgradeSkill)
	{
		var ownedSkillLvl = ownedSkills[(int)basicUpgradeSkill];
		var cost = BasicUpgradeSkillsContainer.Instance.GetCost(basicUpgradeSkill, ownedSkillLvl + 1);
		if (cost <= PlayerAmountController.Instance.SoftAmount)
		{
			return true;
		}

		return false;
	}

	public static BasicUpgradeSkillBonusType GetBonusType(BasicUpgradeType basicUpgradeSkill)
	{
		var ownedSkillLvl = ownedSkills[(int)basicUpgradeSkill];
        return BasicUpgradeSkillsContainer.Instance.GetBonusType(basicUpgradeSkill, ownedSkillLvl);
	}

	public static BasicUpgradeSkillBonusType GetBonusType(BasicUpgradeType basicUpgradeSkill, int level)
	{
		return BasicUpgradeSkillsContainer.Instance.GetBonusType(basicUpgradeSkill, level);
	}

    public static BasicUpgradeSkillBonusType GetBonusTypeForNextLevel(BasicUpgradeType basicUpgradeSkill)
    {
        var ownedSkillLvl = ownedSkills[(int)basicUpgradeSkill];
        return BasicUpgradeSkillsContainer.Instance.GetBonusType(basicUpgradeSkill, ownedSkillLvl + 1);
    }

	public static float GetAllBonus(BasicUpgradeSkillBonusType basicUpgradeSkillsBonusType)
	{
		var gain = 0f;
		var count = BasicUpgradeSkillsContainer.Instance.GetSkillsCount();
		for (var i = 0; i < count; i++)
		{
			if (ownedSkills.ContainsKey(i))
			{
				var ownedSkillLvl = ownedSkills[i];
				var skillData = BasicUpgradeSkillsContainer.Instance.GetSkill(i);
				// Walks j from 0 to the owned level and reads data at j - 1. Owned level 2 reads
				// indices -1, 0 and 1 and adds each one whose bonus type matches.
				for (var j = 0; j <= ownedSkillLvl; j++)
				{
					if (skillData.GetBonusType(j - 1) == basicUpgradeSkillsBonusType)
					{
						gain += skillData.GetBonus(j - 1);
					}
				}
			}
		}

		return gain;
	}

	public static float GetAllBonus(BasicUpgradeSkillBonusType basicUpgradeSkillsBonusType, BasicUpgradeType basicUpgradeType)
	{
		var gain = 0f;
		int ownedSkillLvl;
		var i = (int)basicUpgradeType;
		if (ownedSkills.TryGetValue(i, out ownedSkillLvl))
		{
			var skillData = BasicUpgradeSkillsContainer.Instance.GetSkill(i);
			// Same walk as the overload above, limited to one skill. An unloaded type gives 0.
			for (var j = 0; j <= ownedSkillLvl; j++)
			{
				if (skillData.GetBonusType(j - 1) == basicUpgradeSkillsBonusType)
				{
					gain += skillData.GetBonus(j - 1);
				}
			}
		}

		return gain;
	}

    public static void AscendReset()
    {
		foreach (var item in Enum.GetValues(typeof(BasicUpgradeType)))
		{
            // Writes 0 for every enum value, not just the loaded ones, and the dictionary indexer
            // adds any missing key.
            PlayerPrefsController.SetInt("BasicUpgradeSkill" + item, 0);
			ownedSkills[(int)item] = 0;
		}

        Action handler = onSkillChanged;
        if (handler != null)
        {
            // Raised once, after all levels are reset.
            handler();
        }
    }
}
