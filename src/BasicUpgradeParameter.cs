// One basic upgrade at one level: its gear score and the total cost of reaching that level.
public struct BasicUpgradeParameter
{
    public bool valid;
    public int lv;
    public BasicUpgradeType basicUpgradeType;
    public BigNumber gearScore;
    public BigNumber totalCost;
}
