using UnityEngine;

/// <summary>
/// Tap achievement: compares PlayerDataController.TapCount with the current level's requirement
/// from AchievmentManager, or from ExternalAchievementsManager for the external check. A
/// requirement of 0 never counts as met.
/// </summary>
public class TapAchevment : AchievmentBase
{

    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Tap);

        if (PlayerDataController.TapCount >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Tap);

        if (PlayerDataController.TapCount >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Tap);
        // For example, 250 taps against a requirement of 1000 gives 0.25.
        return (float)((BigNumber)PlayerDataController.TapCount / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Tap);
         BigNumber amount = (BigNumber)PlayerDataController.TapCount;

        return Completed(amount, reqAmount);
    }
}
