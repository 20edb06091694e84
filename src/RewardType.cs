/// <summary>
/// Kinds of reward, from Soft and Hard up to card packs and a cash multiplier.
/// </summary>
public enum RewardType
{
    Soft,
    Hard,
    RandomCard,
    Collect,
    CardPack,
    Skill1,
    Skill5,
    CashMultipler
}
