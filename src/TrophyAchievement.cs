using UnityEngine;

/// <summary>
/// Trophy achievement: compares PlayerDataController.TrophyCount with the current level's
/// requirement from AchievmentManager, or from ExternalAchievementsManager for the external check.
/// A requirement of 0 never counts as met.
/// </summary>
public class TrophyAchievement : AchievmentBase
{

    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Trophy);

        if (PlayerDataController.TrophyCount >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Trophy);

        if (PlayerDataController.TrophyCount >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Trophy);
        // For example, 3 trophies against a requirement of 12 gives 0.25.
        return (float)((BigNumber)PlayerDataController.TrophyCount / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Trophy);
         BigNumber amount = (BigNumber)PlayerDataController.TrophyCount;

        return Completed(amount, reqAmount);
    }
}
