/// <summary>
/// Measures the player's ascend count against the AchievmentType.Ascend threshold. A threshold of 0
/// never counts as reached, so a level with no requirement cannot upgrade. CanUpgrade checks the
/// game's threshold and CanUpgradeExternal the external manager's. Progress divides the count by
/// the game's threshold, so 3 ascends of 4 give 0.75, and the text comes from Completed.
/// </summary>
public class AscendAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Ascend);

        if (PlayerDataController.AscendsCount >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Ascend);

        if (PlayerDataController.AscendsCount >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Ascend);
        return (float)((BigNumber)PlayerDataController.AscendsCount / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Ascend);
        BigNumber amount = (BigNumber)PlayerDataController.AscendsCount;

        return Completed(amount, reqAmount);
    }
}
