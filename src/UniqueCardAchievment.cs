using UnityEngine;

/// <summary>
/// Unique card achievement: compares the highest unique card count recorded in
/// PlayerDataController.MaxUniqueCards with the current level's requirement. The requirement comes
/// from AchievmentManager, or from ExternalAchievementsManager for the external check, and a
/// requirement of 0 never counts as met.
/// </summary>
public class UniqueCardAchievment : AchievmentBase
{
    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.UniqueCard);

        if (PlayerDataController.MaxUniqueCards >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.UniqueCard);

        if (PlayerDataController.MaxUniqueCards >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        // Progress raises the stored maximum to the current unique count, so losing cards never
        // lowers it here. The upgrade checks see a new count only after this has run.
        if (PlayerDataController.MaxUniqueCards < CardManager.Instance.GetUniqueCardsCount())
            PlayerDataController.MaxUniqueCards = CardManager.Instance.GetUniqueCardsCount();
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.UniqueCard);
        // For example, a stored maximum of 6 against a requirement of 8 gives 0.75.
        return (float)((BigNumber)PlayerDataController.MaxUniqueCards / reqAmount);
    }
    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.UniqueCard);
        BigNumber amount = (BigNumber)PlayerDataController.MaxUniqueCards;

        return Completed(amount, reqAmount);
    }
}
