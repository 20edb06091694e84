/// <summary>
/// Kinds of reward a day of the daily table can hold.
/// </summary>
public enum DailyRewardType
{
    None,
    FirstSoft,
    Hard,
    CardPack1,
    RandomBlueprint,
    Soft,
    CardPack2,
    CardPack3,
    CardPack4
}
