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

    // Drops the separator left after the last item, if there is one.
    public static void RemoveLast(this StringBuilder sb)
    {
        if (sb.Length > 0 && sb[sb.Length - 1] == ',')
        {
            sb.Length--;
        }
    }
}
