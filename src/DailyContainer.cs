/*
 * Table of each day's reward type and amount, read by day number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DailyData
{
    public DailyRewardType type;
    public float reward;
}

public class DailySO : ScriptableObject
{
    public List<DailyData> days;
}

// Daily rewards of the 20-day cycle; day numbers start at 1.
public class DailyContainer : SOContainer<DailyContainer, DailySO>
{
    public DailyContainer()
    {
        contentName = "DailySO";
    }

    public DailyRewardType GetRewardType(int day)
    {
        // Day 1 reads index 0; day 0 or a day past the list's end throws.
        return data.days[day - 1].type;
    }

    public float GetReward(int day)
    {
        return data.days[day - 1].reward;
    }
}
