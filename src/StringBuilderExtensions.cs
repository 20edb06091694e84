using System.Text;

// Helpers for reusing one StringBuilder, as PlayerPrefsController does.
public static class StringBuilderExtensions
{
    public static void ClearNew(this StringBuilder sb)
    {
        sb.Length = 0;
    }

    public static StringBuilder Concat(this StringBuilder sb, int value)
    {
        return sb.Append(value);
    }

    public static void RemoveLast(this StringBuilder sb)
    {
        sb.Length--;
    }
}
