// Stand-in for I2 Localization: the scripts only import its namespace I2.Loc.
namespace I2.Loc
{
    static class Namespace { }
}
