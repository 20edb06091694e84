/// <summary>
/// The two nitro kinds: critical nitro and skill nitro.
/// </summary>
public enum NitroType
{
    criticalNitro,
    skillNitro
}
