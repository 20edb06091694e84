/*
 * Grand prix achievement: compares the best league reached, PlayerDataController.MaxGP, with the
 * requirement for the current level. The requirement comes from AchievmentManager, or from
 * ExternalAchievementsManager for the external check. A requirement of 0 is never treated as met.
 */
using UnityEngine;

public class GrandPrixAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.GrandPrix);

        if (PlayerDataController.MaxGP >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.GrandPrix);

        if (PlayerDataController.MaxGP >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        // Leagues are 50 completed stages each, so stage 101 gives 100 / 50 = 2. MaxGP only rises
        // here, which means viewing progress also records the league.
        int league = (StagesDataController.LoadCurrentStageNumber() - 1) / 50;
        if (PlayerDataController.MaxGP < league)
            PlayerDataController.MaxGP = league;
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.GrandPrix);
        // The ratio passes 1 once the requirement is reached.
        return (float)((BigNumber)PlayerDataController.MaxGP / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.GrandPrix);
        BigNumber amount = (BigNumber)PlayerDataController.MaxGP;

        return Completed(amount, reqAmount);
    }
}
