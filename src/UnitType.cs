/// <summary>
/// The kinds of unit an amount can be counted in, from Soft to GearScore.
/// </summary>
public enum UnitType
{
    Soft,
    Collect,
    Premium,
    Ascend,
    GearScore
}
