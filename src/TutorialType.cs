/// <summary>
/// Tutorial stages, from None and Basic through to Ascending.
/// </summary>
public enum TutorialType
{
    None,
    Basic,
    Upgrade,
    Skills,
    Cards,
    Ascending
}
