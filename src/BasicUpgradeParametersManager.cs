/*
 * Public front for basic upgrade levels: buying, resetting and the total gear score across all
 * types. The total is cached, computed on first read and recomputed after each buy or reset. Each
 * type's gear score is scaled by its Normal card bonus and skill bonuses before summing. Purchase
 * prices are the difference between cumulative total costs, reduced by ascend and Rare card
 * discounts.
 */
using System;
using UnityEngine;

public class BasicUpgradeParametersManager : BasicUpgradeParametersDataController
{
    /// <summary>
    /// Null means not computed yet; the value changes only when UpdateTotalGearScoreFromUpgrades
    /// runs, so card or skill bonus changes show after its next call.
    /// </summary>
    private static BigNumber? totalGearScoreFromUpgrades = null;

    public static void Init()
    {
        BasicUpgradeParametersDataController.Initialize();
    }

    public static BigNumber GetTotalGearScoreFromUpgrades()
    {
        if (totalGearScoreFromUpgrades == null)
        {
            UpdateTotalGearScoreFromUpgrades();
        }
        return totalGearScoreFromUpgrades.Value;
    }

    public static void UpdateTotalGearScoreFromUpgrades()
    {
        totalGearScoreFromUpgrades = (BigNumber)0;

        foreach (BasicUpgradeType basicUpgradeType in Enum.GetValues(typeof(BasicUpgradeType)))
        {
            BigNumber gearScore;
            BasicUpgradeParameter tempParameter = BasicUpgradeParametersDataController.GetBasicUpgradeParameter(basicUpgradeType);

            gearScore = tempParameter.gearScore;

            // Example: gear score 100 with bonuses 0.2, 0.1 and 0.05 gives 100 × 1.2 × 1.1 × 1.05
            // = 138.6.
            float gearMultByCards = 1f + CardManager.Instance.GetBonus(CardType.Normal, (int)basicUpgradeType);
            float gearMultBySkills = 1f + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.Performance, basicUpgradeType);
            float gearMultByAllPerformanceSkills = 1f + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.AllPerformance);

            float fullMult = gearMultByCards * gearMultBySkills * gearMultByAllPerformanceSkills;
            gearScore *= fullMult;

            totalGearScoreFromUpgrades += gearScore;
        }
    }

    public static BasicUpgradeParameter GetBasicUpgradeParameterByLv(BasicUpgradeType basicUpgradeType, int lv)
    {
        return BasicUpgradeParametersDataController.GetBasicUpgradeParameter(basicUpgradeType, lv);
    }

    public static void SetUpgradeLv(BasicUpgradeType basicUpgradeType, int lv)
    {
        BasicUpgradeParametersDataController.SetCurrentUpgradeLv(basicUpgradeType, lv);
    }

    public static int GetUpgradeLv(BasicUpgradeType basicUpgradeType)
    {
        return BasicUpgradeParametersDataController.GetCurrentUpgradeLv(basicUpgradeType);
    }

    public static bool CanBuy(BasicUpgradeParameter basicUpgradeParameter, int level)
    {
        // Compares the soft amount with the target's total cost minus the total at current level +
        // level, without the discounts BuyUpgrade applies.
        int currentLv = BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeParameter.basicUpgradeType) + level;

        BigNumber currentLvTotalCost = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeParameter.basicUpgradeType, currentLv).totalCost;

        BigNumber cost = basicUpgradeParameter.totalCost - currentLvTotalCost;

        if (PlayerAmountController.Instance.SoftAmount >= cost)
        {
            return true;
        }
        return false;
    }

    public static void BuyUpgrade(BasicUpgradeParameter basicUpgradeParameter)
    {
        int currentLv = BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeParameter.basicUpgradeType);

        BigNumber currentLvTotalCost = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeParameter.basicUpgradeType, currentLv).totalCost;

        // Total costs are cumulative, so a step's price is their difference: going from a total of
        // 1000 to 1600 costs 600.
        BigNumber cost = basicUpgradeParameter.totalCost - currentLvTotalCost;

        // Discounts subtract from 1: an ascend bonus of 0.1 and a Rare card bonus of 0.05 turn 600
        // into 510.
        cost *= 1 - AscendManager.GetAscendBonus(AscendType.LessUpgradeCost) - CardManager.Instance.GetBonus(CardType.Rare, (int)basicUpgradeParameter.basicUpgradeType);

        if (PlayerAmountController.Instance.SoftAmount >= cost)
        {
            PlayerAmountController.Instance.forceUpdate = true;
            // The floor-rounded price is both taken from the soft amount and submitted to the
            // tournament.
            PlayerAmountController.Instance.SoftAmount -= cost.FloorRoundedValue();
            TournamentManager.SubmitTournamentValue(cost.FloorRoundedValue(), TournamentManager.softKey, true);
            BasicUpgradeParametersManager.SetUpgradeLv(basicUpgradeParameter.basicUpgradeType, basicUpgradeParameter.lv);
            BasicUpgradeItemsController.instance.BoughtBasicUpgradeItem(basicUpgradeParameter.basicUpgradeType);
        }
        // The gear total is recomputed even when the purchase did not happen.
        UpdateTotalGearScoreFromUpgrades();
    }

    public static void ResetBasicUpgradeParameters()
    {
        // Called from ASCEND_RESET: every level goes to 0 and the cached total is rebuilt.
        foreach (BasicUpgradeType basicUpgradeType in Enum.GetValues(typeof(BasicUpgradeType)))
        {
            BasicUpgradeParametersDataController.SetCurrentUpgradeLv(basicUpgradeType, 0);
        }
        UpdateTotalGearScoreFromUpgrades();
    }
}
