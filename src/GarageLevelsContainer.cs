/// <summary>
/// Looks up the total garage blueprints needed per level.
/// </summary>
public class GarageLevelsContainer : SOContainer<GarageLevelsContainer, GarageLevelsSO>
{
    public GarageLevelsContainer()
    {
        contentName = "GarageLevelsSO";
    }

    public int GetMaxLevel()
    {
        // The list length is the level count, so valid indices run from 0 to this minus 1.
        return data.requiredBlueprints.Count;
    }

    public int GetRequiredBlueprints(int level)
    {
        return data.requiredBlueprints[level];
    }
}
