/*
 * Holds each basic upgrade type's current level in a static dictionary backed by
 * PlayerPrefsController and turns a level into a BasicUpgradeParameter from BasicUpgradeContainer
 * rows. Initialize must run before any other call, since it creates the dictionary and loads the
 * container. The level cap is taken from the table size.
 */
using System.Collections.Generic;
using System;

public class BasicUpgradeParametersDataController
{
    private static int maxUpgrades = 0;
    private static Dictionary<BasicUpgradeType, int> upgradesLevel = null;

    protected static void Initialize()
    {
        // The dictionary is created before Load, which clears it and would fail on null.
        upgradesLevel = new Dictionary<BasicUpgradeType, int>();
        BasicUpgradeContainer.Instance.Load();
        Load();

        List<BasicUpgradeData> basicUpgradesData = BasicUpgradeContainer.Instance.GetUpgradesData();
        // The level cap is the row count of the first upgrade type.
        maxUpgrades = basicUpgradesData[0].GetUpgradeData().Count;

    }
    public static void Load()
    {
        upgradesLevel.Clear();
        // Enum values are cast from 0 upward, each saved under its name plus LoadCurrentUpgradeLv;
        // a missing key reads as level 0.
        for (int i = 0; i < Enum.GetValues(typeof(BasicUpgradeType)).Length; i++)
        {
            BasicUpgradeType type = (BasicUpgradeType)i;

            int lv = PlayerPrefsController.GetInt(type.ToString() + "LoadCurrentUpgradeLv", 0);

            upgradesLevel.Add(type, lv);
        }
    }

    protected static int GetCurrentUpgradeLv(BasicUpgradeType basicUpgradeType)
    {
        return upgradesLevel[basicUpgradeType];
    }

    protected static void SetCurrentUpgradeLv(BasicUpgradeType basicUpgradeType, int upgradeLv)
    {
        upgradesLevel[basicUpgradeType] = upgradeLv;
        PlayerPrefsController.SetInt(basicUpgradeType.ToString() + "LoadCurrentUpgradeLv", upgradeLv);
    }

    public static BasicUpgradeParameter GetBasicUpgradeParameter(BasicUpgradeType basicUpgradeType)
    {
        return GetBasicUpgradeParameter(basicUpgradeType, GetCurrentUpgradeLv(basicUpgradeType));
    }

    protected static int GetMaxUpgrades()
    {
        return maxUpgrades;
    }

    protected static BasicUpgradeParameter GetBasicUpgradeParameter(BasicUpgradeType basicUpgradeType, int upgradeLv)
    {
        BasicUpgradeParameter basicUpgradeParameter = new BasicUpgradeParameter();
        basicUpgradeParameter.valid = true;

        basicUpgradeParameter.lv = upgradeLv;

        // Levels above the cap are clamped; level 0 leaves gear score and total cost at their
        // defaults, with valid still true.
        if (basicUpgradeParameter.lv > GetMaxUpgrades())
        {
            basicUpgradeParameter.lv = GetMaxUpgrades();
        }


        basicUpgradeParameter.basicUpgradeType = basicUpgradeType;
        if (basicUpgradeParameter.lv != 0)
        {
            basicUpgradeParameter.gearScore = BasicUpgradeContainer.Instance.GetGearScore(basicUpgradeType, basicUpgradeParameter.lv);
            basicUpgradeParameter.totalCost = BasicUpgradeContainer.Instance.GetTotalCost(basicUpgradeType, basicUpgradeParameter.lv);
        }

        return basicUpgradeParameter;
    }

    public static int GetAllLevelsSum()
    {
        // Sums stored levels, which are not clamped to the cap.
        int ret = 0;
        foreach (KeyValuePair<BasicUpgradeType, int> upgrade in upgradesLevel)
        {
            ret += upgrade.Value;
        }
        return ret;
    }
}
