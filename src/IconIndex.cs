// Sprite index in the text icon atlas.
public enum IconIndex
{
    Cash,
    Collect,
    Premium,
    Ascend,
    GrayCash,
    GrayCollect,
    GrayPremium,
    GrayAscend
}
