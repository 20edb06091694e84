/// <summary>
/// Soft currency achievement. Both upgrade checks compare PlayerAmountController.SoftAmountMax with
/// the next requirement, from the in-game manager or from ExternalAchievementsManager. Progress and
/// its text use only the in-game requirement.
/// </summary>
public class CashAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.CollectSoft);

        // A requirement of 0 is never treated as met, so a finished track cannot upgrade.
        if (PlayerAmountController.Instance.SoftAmountMax >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.CollectSoft);

        if (PlayerAmountController.Instance.SoftAmountMax >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.CollectSoft);
        // No clamp is applied, so the ratio can pass 1 once the amount exceeds the requirement.
        return (float)(PlayerAmountController.Instance.SoftAmountMax / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.CollectSoft);
        BigNumber amount = PlayerAmountController.Instance.SoftAmountMax;

        return Completed(amount, reqAmount);
    }
}
