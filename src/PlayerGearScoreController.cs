/*
 * Tracks the player's base gear score and the highest total ever reached. Both are cached in
 * nullable fields, where null means not yet loaded. The base amount comes from UnitsDataController
 * and the maximum from the "MaxGS" key. GetTotalGearScore combines the base, the upgrades and
 * several multipliers, then pushes the result into GearScoreAmountMax, whose setter never lowers
 * the stored maximum. Clear drops both caches, so the next read reloads from storage.
 */
using UnityEngine;

public class PlayerGearScoreController 
{
    private static BigNumber? gearScoreAmount;
    private static BigNumber? gearScoreAmountMax;

    public static BigNumber GearScoreAmountMax
    {
        get
        {
            if (gearScoreAmountMax == null)
            {
                LoadMaxGS();
            }
            return gearScoreAmountMax.Value;
        }
        // Loads first so the comparison uses the saved maximum. A smaller value is ignored, but
        // the maximum is saved either way.
        set
        {
            if (gearScoreAmountMax == null)
            {
                LoadMaxGS();
            }

            if (value > gearScoreAmountMax)
            {
                gearScoreAmountMax = value;
            }
            SaveMaxGS();
        }
    }

    public static void Clear()
    {
        gearScoreAmount = null;
        gearScoreAmountMax = null;
    }

    public static void SaveMaxGS()
    {
        PlayerPrefsController.SetString("MaxGS", GearScoreAmountMax.GetSaveFormat());
    }

    public static void LoadMaxGS()
    {
        // With nothing saved, the maximum starts at 0.
        string TempString = PlayerPrefsController.GetString("MaxGS", "0");
        gearScoreAmountMax = new BigNumber(TempString);
    }

    public static BigNumber GearScoreAmount
    {
        get
        {
            if (gearScoreAmount == null)
            {
                // With nothing saved, the base gear score starts at 1.
                gearScoreAmount = UnitsDataController.LoadBigNumber(UnitType.GearScore, "1");
            }
            return gearScoreAmount.Value;
		}
        private set
        {
            gearScoreAmount = value;
            UnitsDataController.SaveBigNumber(gearScoreAmount.Value, UnitType.GearScore);
            // Raising the base above the recorded maximum also raises the maximum.
            if (gearScoreAmount > GearScoreAmountMax)
            {
                GearScoreAmountMax = gearScoreAmount.Value;
            }
        }
	}

    public static BigNumber GetTotalGearScore()
    {
        BigNumber _totalGearScore = new BigNumber(GearScoreAmount);

        _totalGearScore += BasicUpgradeParametersManager.GetTotalGearScoreFromUpgrades();
        
        // The Skill_1 bonus applies when the skill is active either normally or through an ad.
        if (SkillsManager.GetSkillActive(SkillID.Skill_1) || SkillsManager.GetSkillAdActive(SkillID.Skill_1))
        {
            _totalGearScore *= SkillsManager.GetSkillBonus(SkillID.Skill_1);
        }
        _totalGearScore *= NitroPanel.instance.GetNitroGrearScoreMultiplier();
        // The car bonus is applied only when positive, so a missing bonus of 0 does not zero the
        // score.
        if (CarManager.Instance.GetBonus(CarBonusType.Performance) > 0)
        {
            _totalGearScore *= CarManager.Instance.GetBonus(CarBonusType.Performance);
        }
        // Achievements add a fraction of the running total; a levels sum of 10 with a bonus of
        // 0.02 raises the total by 20%.
        _totalGearScore += _totalGearScore * (AchievmentManager.Instance.GetLevelsSum() * StartParametersDataController.AchievementPreformancebonus);
        // Each computed total that beats the record becomes the new maximum.
        if (_totalGearScore > GearScoreAmountMax)
        {
            GearScoreAmountMax = _totalGearScore;
        }
        return _totalGearScore;
    }
}
