/// <summary>
/// Text kinds shown on a tap: gear up or nitrous.
/// </summary>
public enum TapTextType
{
    GearUp,
    Nitrous
}
