/// <summary>
/// A basic upgrade level's gear score and total cost, serializable with its asset.
/// </summary>
[System.Serializable]
public struct BasicUpgradeLevelData
{
    public BigNumber gearScore;
    public BigNumber totalCost;
}
