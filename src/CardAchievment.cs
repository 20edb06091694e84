/// <summary>
/// Card-count achievement. An upgrade is possible once PlayerDataController.MaxCards reaches the
/// next requirement, taken from the in-game achievement manager or, for the platform check, from
/// ExternalAchievementsManager. Progress is that count over the in-game requirement.
/// </summary>
public class CardAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Cards);

        // A requirement of 0 is never treated as met.
        if (PlayerDataController.MaxCards >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Cards);

        if (PlayerDataController.MaxCards >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Cards);
        // No clamp is applied, so the ratio can pass 1 once the count exceeds the requirement.
        return (float)((BigNumber)PlayerDataController.MaxCards / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Cards);
        BigNumber amount = (BigNumber)PlayerDataController.MaxCards;

        return Completed(amount, reqAmount);
    }
}
