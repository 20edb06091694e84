using System;
using System.Collections.Generic;
using UnityEngine;

// One platform achievement: its id on the game service and the amount of its kind it needs.
[Serializable]
public class ExternalAchievementData
{
    public string id;
    public AchievmentType type;
    public int amountReq;
}

public class ExternalAchievementsSO : ScriptableObject
{
    public List<ExternalAchievementData> achievements;
}

public class ExternalAchievementsContainer : SOContainer<ExternalAchievementsContainer, ExternalAchievementsSO>
{
    public ExternalAchievementsContainer()
    {
        contentName = "ExternalAchievementsSO";
    }

    public List<ExternalAchievementData> GetAchievements()
    {
        return data.achievements;
    }
}
