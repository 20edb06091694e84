/*
 * Performance achievement: tracks the highest total gear score seen, stored only in this
 * instance's max field. max is raised only inside GetProgress, so CanUpgrade and the progress text
 * see a new score only after progress has been queried.
 */
using UnityEngine;

public class PerformanceAchievment : AchievmentBase
{
    private BigNumber max;

    public PerformanceAchievment()
    {
        // Starts from BigNumber's default value.
        max = default(BigNumber);
    }

    public override bool CanUpgrade()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Performance);

        if (max >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }

    public override bool CanUpgradeExternal()
    {
        BigNumber reqAmount = ExternalAchievementsManager.Instance.GetAmountReq(AchievmentType.Performance);

        if (max >= reqAmount && reqAmount != 0)
            return true;
        return false;
    }
    public override float GetProgress()
    {
        // Keeps the larger of the stored maximum and the current total, so max never falls when
        // the gear score drops.
        if (max < PlayerGearScoreController.GetTotalGearScore())
            max = PlayerGearScoreController.GetTotalGearScore();
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Performance);
        return (float)(max / reqAmount);
    }

    public override string GetProgressText()
    {
        BigNumber reqAmount = AchievmentManager.Instance.GetAmountReq(AchievmentType.Performance);
        return Completed(max, reqAmount);
    }
}
