/// <summary>
/// One achievement level: its text, the amount it requires and its reward.
/// </summary>
public struct AchievmentData
{
    public string description;
    public BigNumber amountReq;
    public BigNumber reward;
}
