// Platform achievements of each kind are unlocked in table order; each unlock is saved by its id.
public class ExternalAchievementsManager
{
    private const string unlockedLabel = "ExternalAchievement_";
    private static ExternalAchievementsManager instance;

    public static ExternalAchievementsManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ExternalAchievementsManager();
            return instance;
        }
    }

    private ExternalAchievementData GetNext(AchievmentType type)
    {
        foreach (ExternalAchievementData achievement in ExternalAchievementsContainer.Instance.GetAchievements())
        {
            if (achievement.type == type && !PlayerPrefsController.GetBool(unlockedLabel + achievement.id, false))
                return achievement;
        }
        return null;
    }

    // 0 when every achievement of the kind is unlocked, which the checks treat as not reachable.
    public BigNumber GetAmountReq(AchievmentType type)
    {
        ExternalAchievementData next = GetNext(type);
        if (next == null)
            return 0;
        return next.amountReq;
    }

    public void UnlockAchievement(AchievmentType type)
    {
        ExternalAchievementData next = GetNext(type);
        if (next != null)
            PlayerPrefsController.SetBool(unlockedLabel + next.id, true);
    }
}
