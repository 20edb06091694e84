/// <summary>
/// A car bonus: its CarBonusType and value, serializable for assets.
/// </summary>
[System.Serializable]
public struct BonusData
{
    public CarBonusType type;
    public float value;
}
