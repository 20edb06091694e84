/// <summary>
/// The four box kinds; each value indexes BoxesContainer's box list.
/// </summary>
public enum BoxType
{
    Iron,
    Steel,
    Golden,
    Diamond
}
