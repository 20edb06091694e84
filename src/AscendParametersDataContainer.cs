/*
 * Holds per-ascend cost rows from the ascend_parameters table and serves them by ascend count.
 * Load reads the remote copy or falls back to the bundled one, skips the header line and appends
 * one AscendCostData per row in file order, so the list index is the row position minus one. Both
 * cost getters index that list directly with ascendCount and convert the int cost to BigNumber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region public类AscendParametersDataContainer
public class AscendParametersDataContainer
{
    const string contentName = "ascend_parameters";
    static AscendParametersDataContainer instance;
    List<AscendCostData> upgradeData;

    #region privateAscendParametersDataContainer

    private AscendParametersDataContainer()
    {
        upgradeData = new List<AscendCostData>();
    }

    #endregion

    public static AscendParametersDataContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AscendParametersDataContainer();
            }
            return instance;
        }
    }

    public List<AscendCostData> GetUpgradeData()
    {
        return upgradeData;
    }

    /// <summary>
    /// 加载
    /// </summary>
    public void Load()
    {
        string csv_data = ContentManager.LoadContentRemote(contentName);
        if (csv_data == null || csv_data == string.Empty)
        {
            csv_data = ContentManager.LoadContent(contentName);
        }

        string[] lines = csv_data.Split(new[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < lines.Length; i++)
        {
            // Empty cells are dropped, so columns 1 to 3 must be non-empty for the indices to line
            // up. Column 0 is not read.
            string[] data = lines[i].Split(new[] {'\t'}, StringSplitOptions.RemoveEmptyEntries);

            AscendCostData lD;
            lD = new AscendCostData();

            lD.upgradeCount = int.Parse(data[1]);
            lD.upgradeCost = int.Parse(data[2]);
            lD.rerollPremiumCost = int.Parse(data[3]);
            upgradeData.Add(lD);
        }
    }

    /// <summary>
    /// 获取上升费用
    /// </summary>
    public BigNumber GetNewAscendCost(int ascendCount)
    {
        BigNumber cost = upgradeData[ascendCount].upgradeCost;

        return cost;
    }

    /// <summary>
    /// 获取爬升重新获得溢价的成本
    /// </summary>
    public BigNumber GetRerollAscendPremiumCost(int ascendCount)
    {
        BigNumber cost = upgradeData[ascendCount].rerollPremiumCost;

        return cost;
    }
}
#endregion
