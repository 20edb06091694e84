/// <summary>
/// Perk kinds. None comes last and bounds PerkManager's loop over the real ones.
/// </summary>
public enum PerkType
{
    Soft,
    CriticalNitro,
    RandomBlueprint,
    CarChange,
    None
}
