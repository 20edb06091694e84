/// <summary>
/// The direction of a turn, left or right.
/// </summary>
public enum TurnDirection
{
    Left,
    Right
}
