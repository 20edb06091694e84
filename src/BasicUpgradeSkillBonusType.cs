/// <summary>
/// Kinds of skill bonus: performance, gold dropped, and critical nitro chance or bonus.
/// </summary>
public enum BasicUpgradeSkillBonusType
{
    Performance,
    AllPerformance,
    GoldDropped,
    CriticalNitroChance,
    CriticalNitroBonus
}
