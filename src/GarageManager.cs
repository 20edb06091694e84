/*
 * Lazy singleton that holds the garage blueprint count, loaded from player prefs on creation and
 * saved after every change. GetLevel turns the count into a level using the thresholds in
 * GarageLevelsContainer.
 */
using UnityEngine;




public class GarageManager
{
    private int garageBlueprints;
    const string blueprintsLabel = "GarageBlueprints";

    private GarageManager()
    {
        Load();
    }

    private static GarageManager instance;

    public static GarageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GarageManager();
            }

            return instance;
        }
    }

    public int GrageBlueprints
    {
        get { return garageBlueprints; }
    }

    public void AddBlueprints(int value)
    {
        garageBlueprints += value;
        Save();
    }


    /// <summary>
    /// Counts levels from 0 up to the first unmet threshold, capped at maxLevel. With thresholds
    /// 10, 30 and 60, a count of 35 blueprints gives level 2.
    /// </summary>
    public int GetLevel()
    {
        int maxLevel = GarageLevelsContainer.Instance.GetMaxLevel();
		
        int level = 0;
        for (; level < maxLevel; level++)
        {
            if (garageBlueprints < GarageLevelsContainer.Instance.GetRequiredBlueprints(level))
            {
                break;
            }
        }

        return level;
    }

    #region Saving&Loading

    private void Save()
    {
        PlayerPrefsController.SetInt(blueprintsLabel, garageBlueprints);
    }

    public void Load()
    {
        garageBlueprints = PlayerPrefsController.GetInt(blueprintsLabel, 0);
    }

    #endregion
}
