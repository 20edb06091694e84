// Values are achievement ids (column blocks of the achievements table); the pane reads id 3 as GrandPrix.
public enum AchievmentType
{
    Performance,
    CollectSoft,
    NormalOpponent,
    GrandPrix,
    Tap,
    Skill,
    Cards,
    UniqueCard,
    Ascend,
    Nitro,
    Trophy,
    Cars
}
