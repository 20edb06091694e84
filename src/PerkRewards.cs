/*
 * Applies the effect of a perk the player picked, dispatching on PerkType. The soft-currency
 * reward is the current opponent's reward, with any bonus-truck multiplier divided back out, times
 * the perk's amount.
 */
using UnityEngine;

public class PerkRewards
{
    public static void Reward(PerkType type)
    {
        switch (type)
        {
            case PerkType.Soft:
                SoftReward();
                break;
            case PerkType.CriticalNitro:
                CriticalNitroReward();
                break;
            case PerkType.RandomBlueprint:
                // Three random blueprint draws are made and passed together to the GUI animation.
                int[] index = new int[3];
                for (int i = 0; i < 3; i++)
                {
                    index[i] = CarBlueprintsController.Instance.RandomBlueprintReward();
                }
                GUIController.instance.PlayBlueprintPerkAnim(index);
                break;
            case PerkType.CarChange:
                CarChangeReward();
                break;
        }
    }

    /// <summary>
    /// A boss is replaced by the last defeated opponent as the base. The bonus check reads
    /// opponents[0], not the argument, and divides by the same multiplier NewOpponent applied, e.g.
    /// 200 / 2 = 100.
    /// </summary>
    public static BigNumber RewardForOpponent(Opponent opponent)
    {
        if (opponent.type == OpponentType.Boss)
        {
            opponent = StagesManager.GetLastDefeatedOpponent();
        }
        var r = GameManager.RewardForOpponent(opponent);
        if (OpponentsController.Instance.opponents[0].opponent.bonusOpponent)
        {
            if (AscendManager.GetAscendBonusByType(AscendType.SoftForOpponentMultiplier) != 0)
            {
                r /= (double)AscendManager.GetAscendBonusByType(AscendType.SoftForOpponentMultiplier);
            }
            else
            {
                r /= 2d;
            }
        }
        return r;
    }

    static void SoftReward()
    {
        BigNumber amount = RewardForOpponent(OpponentsController.Instance.opponents[0].opponent);
        amount *= PerkContainer.Instance.GetAmount(PerkType.Soft);
        PlayerAmountController.Instance.forceUpdate = true;
        PlayerAmountController.Instance.SoftAmount += amount.FloorRoundedValue();
    }

    static void CriticalNitroReward()
    {
        // Critical nitro is set to its starting maximum plus the ascend bonus, and the regular
        // nitro bar is filled to 100.
        NitroPanel.instance.nitroCritAmount = StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro);
        NitroPanel.instance.nitroAmount = 100f;
    }

    static void CarChangeReward()
    {
    }
}
