using UnityEngine;

/// <summary>
/// Skill achievement: compares PlayerDataController.SkillUsedCount with the current level's
/// requirement from AchievmentManager, or from ExternalAchievementsManager for the external check.
/// A requirement of 0 never counts as met.
/// </summary>
public class SkillAchievment : AchievmentBase
{

    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Skill);

        if (reqAmount <= PlayerDataController.SkillUsedCount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Skill);

        if (reqAmount <= PlayerDataController.SkillUsedCount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Skill);
        // For example, 8 skill uses against a requirement of 10 gives 0.8.
        return (float)((BigNumber)PlayerDataController.SkillUsedCount / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Skill);
        BigNumber amount = (BigNumber)PlayerDataController.SkillUsedCount;

        return Completed(amount, reqAmount);
    }
}
