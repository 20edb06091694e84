/// <summary>
/// Each achievement kind answers whether its goal is met, against the game's or external
/// thresholds, and reports its progress as a fraction and as amount/required text.
/// </summary>
public abstract class AchievmentBase
{
    public abstract bool CanUpgrade();

    public abstract bool CanUpgradeExternal();

    public abstract float GetProgress();

    public abstract string GetProgressText();

    protected string Completed(BigNumber amount, BigNumber reqAmount)
    {
        return string.Format("{0}/{1}", amount.GetAmount(), reqAmount.GetAmount());
    }
}
