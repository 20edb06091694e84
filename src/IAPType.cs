/// <summary>
/// Product kinds that decide which rewards IAPManager.Give hands out.
/// </summary>
public enum IAPType
{
    None,
    CurrencyPremium,
    CurrencyPremiumCollect,
    MixedCar,
    MixedGuild,
    MixedCollect,
    MixedAscend,
    DoublePack
}
