using UnityEngine;

public class GarageLevelsContainer : BaseSOContainer
{
    private static GarageLevelsContainer instance;

    public static GarageLevelsContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GarageLevelsContainer();
            }
            return instance;
        }
    }

    private GarageLevelsSO levelsData;

    public GarageLevelsContainer()
    {
        contentName = "garage_levels";
    }

    public override void Load()
    {
        if (levelsData == null)
        {
            levelsData = Resources.Load<GarageLevelsSO>("ScriptableObjects/GarageLevelsSO");
        }
        init = true;
    }

    public int GetMaxLevel()
    {
        return levelsData.requiredBlueprints.Count;
    }

    public int GetRequiredBlueprints(int level)
    {
        return levelsData.requiredBlueprints[level];
    }
}
