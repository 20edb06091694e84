/*
 * Opponent achievement: compares PlayerDataController.DefeatedOpponents with the current level's
 * requirement from AchievmentManager, or from ExternalAchievementsManager for the external check.
 * A requirement of 0, which is what an unknown id returns, never counts as met.
 */
using UnityEngine;

public class NormalOpponentAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.NormalOpponent);

        if (reqAmount <= PlayerDataController.DefeatedOpponents && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.NormalOpponent);

        if (reqAmount <= PlayerDataController.DefeatedOpponents && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.NormalOpponent);
        // For example, 30 defeated opponents against a requirement of 50 gives 0.6.
        return (float)((BigNumber)PlayerDataController.DefeatedOpponents / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.NormalOpponent);
        BigNumber amount = (BigNumber)PlayerDataController.DefeatedOpponents;

        return Completed(amount, reqAmount);
    }
}
