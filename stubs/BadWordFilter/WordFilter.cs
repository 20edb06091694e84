// Stand-in for the BadWordFilter plug-in: the scripts only import its namespace.
namespace BadWordFilter
{
    internal static class WordFilter { }
}
