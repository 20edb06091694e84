// The value is the global shader LOD.
public enum Quality
{
    Low = 200,
    Medium = 300,
    High = 500
}
