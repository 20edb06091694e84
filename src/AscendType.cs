// Ids start at 1. Each skill has a cooldown id (1 + 2n) followed by its duration id (2 + 2n).
public enum AscendType
{
    Skill1Cooldown = 1,
    Skill1Duration,
    Skill2Cooldown,
    Skill2Duration,
    Skill3Cooldown,
    Skill3Duration,
    Skill4Cooldown,
    Skill4Duration,
    Skill5Cooldown,
    Skill5Duration,
    CritChance,
    SlowerCritNitroLoss,
    FasterGearChange,
    LongerGearDowngrade,
    SoftForOpponent,
    SoftForBoss,
    SkipStages,
    MoreAscendResource,
    BonusWhenIdle,
    BossTime,
    LessUpgradeCost,
    LessStages,
    SoftForOpponentMultiplier,
    maxCritNitro
}
