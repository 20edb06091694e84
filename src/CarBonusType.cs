/// <summary>
/// Kinds of bonus a car can give; None is the default value, 0.
/// </summary>
public enum CarBonusType
{
    None,
    Performance,
    IdleGold,
    LongerSkillDuration,
    BonusCollectCurrency,
    GuildPoints,
    TournamentPerformance
}
