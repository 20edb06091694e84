// The value is the number of levels bought at once; max buys as many as the player can afford.
public enum UpgradeMultiplierEnum
{
    x1 = 1,
    x10 = 10,
    x100 = 100,
    max = 1000
}
