/*
 * Holds achievement tiers read from one tab-separated table in which each achievement takes three
 * adjacent columns: description, required amount and reward. AchievmentsContainer.LoadContent
 * builds one AchievmentLevels per entry of its count array and passes the entry index, so each
 * reads its own column group from every data row. Lookups go through the container by achievement
 * id and then by level index. Every getter returns an empty string or 0 for an id or level outside
 * the loaded range instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievmentLevels
{
    List<AchievmentData> levels;

    public AchievmentLevels()
    {
        levels = new List<AchievmentData>();
    }

    /// <summary>
    /// Rows 0 and 1 are skipped, and each later row adds one level. The column group starts at 2 +
    /// 3 * offset, so offset 1 reads columns 5, 6 and 7.
    /// </summary>
    public void Load(int offset,string[] lines)
    {
        for (int i = 2; i < lines.Length; i++)
        {
            string[] data = lines[i].Split('\t');
            int dataOffset = 2 + 3 * offset;
            int descriptionColumnIndex = dataOffset + 0;
            int dataColumnIndex = dataOffset + 1;
            int rewardColumnIndex = dataOffset + 2;

            AchievmentData achievmentData;
            achievmentData.description = data[descriptionColumnIndex];
            achievmentData.amountReq = new BigNumber(data[dataColumnIndex]);
            achievmentData.reward = new BigNumber(data[rewardColumnIndex]);
            levels.Add(achievmentData);
        }
    }

    /// <summary>
    /// Number of loaded rows, which is also one past the highest valid level index.
    /// </summary>
    public int GetMaxLevel()
    {
        return levels.Count;
    }

    public string GetDescription(int level)
    {
        if (level < 0 || level >= levels.Count) return "";
        return levels[level].description;
    }

    public BigNumber GetAmountReq(int level)
    {
        if (level < 0 || level >= levels.Count) return 0;
        return levels[level].amountReq;
    }

    public BigNumber GetReward(int level)
    {
        if (level < 0 || level >= levels.Count) return 0;
        return levels[level].reward;
    }
}

public class AchievmentsContainer:ContentContainer
{
    static AchievmentsContainer instance;
    List<AchievmentLevels> achievments;

    AchievmentsContainer()
    {
        contentName = "achievments";
        achievments = new List<AchievmentLevels>();
    }

    public static AchievmentsContainer Instance 
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievmentsContainer();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only the length of count is used. Each AchievmentLevels rescans all lines for its own column
    /// group.
    /// </summary>
    protected override void LoadContent(string[] count, string[] lines)
    {
        for (int i = 0; i < count.Length; i++)
        {
            AchievmentLevels achievmentLevels = new AchievmentLevels();
            achievmentLevels.Load(i,lines);
            achievments.Add(achievmentLevels);
        }
    }

    public int GetMaxLevel(int id)
    {
        if (id < 0 || id >= achievments.Count) return 0;
        return achievments[id].GetMaxLevel();
    }
    
    public int GetAchievmentsCount()
    {
        return achievments.Count;
    }
    
    public string GetDescription(int id,int level)
    {
        if (id < 0 || id >= achievments.Count) return "";
        return achievments[id].GetDescription(level);
    }

    public BigNumber GetAmountReq(int id, int level)
    {
        if (id < 0 || id >= achievments.Count) return 0;
       return achievments[id].GetAmountReq(level);
    }

    public BigNumber GetReward(int id, int level)
    {
        if (id < 0 || id >= achievments.Count) return 0;
        return achievments[id].GetReward(level);
    }
}
