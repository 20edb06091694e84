/// <summary>
/// Card rarities; their values index the card tier and parameter tables.
/// </summary>
public enum CardType
{
    Normal,
    Rare,
    Epic,
    Legendary
}
