/*
 * Per-league ascend and collect multipliers and premium reward, read by 0-based index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// amount is the premium reward for clearing the league.
[Serializable]
public class LeagueData
{
    public float ascendMultiplier;
    public float collectMultiplier;
    public int amount;
}

public class LeagueRewardSO : ScriptableObject
{
    public List<LeagueData> leagues;
}

public class LeagueReward : SOContainer<LeagueReward, LeagueRewardSO>
{
    public LeagueReward()
    {
        contentName = "LeagueRewardSO";
    }

    public LeagueData GetLeaguedata(int index)
    {
        // LeagueData is a class, so this returns the loaded entry itself, not a copy.
        return data.leagues[index];
    }
}
