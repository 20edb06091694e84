/// <summary>
/// The five basic upgrades; each value indexes BasicUpgradeContainer's list.
/// </summary>
public enum BasicUpgradeType
{
    SteeringWheel,
    Tires,
    Gearbox,
    Turbo,
    Power
}
