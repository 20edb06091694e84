/*
 * Nitro achievement: the requirement is multiplied by 60 before it is compared with
 * PlayerDataController.NitroTimeCount, in both the internal and external checks. A requirement of
 * 0 never counts as met.
 */
using UnityEngine;

public class NitroAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Nitro);

        if ((reqAmount * 60) <= PlayerDataController.NitroTimeCount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Nitro);

        if ((reqAmount * 60) <= PlayerDataController.NitroTimeCount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Nitro);
        // A requirement of 5 means a target of 300, so a count of 150 gives 0.5.
        return (float)((BigNumber)PlayerDataController.NitroTimeCount / (reqAmount * 60));
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Nitro);
        // The displayed amount is the count divided by 60, in the same unit as the requirement.
        BigNumber amount = (BigNumber)(PlayerDataController.NitroTimeCount / 60);

        return Completed(amount, reqAmount);
    }
}
