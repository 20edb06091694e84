/// <summary>
/// Measures the number of cars unlocked in CarManager against the AchievmentType.Cars threshold. A
/// threshold of 0 never counts as reached. CanUpgrade checks the game's threshold and
/// CanUpgradeExternal the external manager's. Progress divides the count by the game's threshold,
/// so 2 cars of 5 give 0.4, and the text comes from Completed.
/// </summary>
public class CarAchievement : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Cars);

        if (CarManager.Instance.GetUnlockCarsCount() >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Cars);

        if (CarManager.Instance.GetUnlockCarsCount() >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Cars);
        return (float)((BigNumber)CarManager.Instance.GetUnlockCarsCount() / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Cars);
        BigNumber amount = (BigNumber)CarManager.Instance.GetUnlockCarsCount();

        return Completed(amount, reqAmount);
    }
}
