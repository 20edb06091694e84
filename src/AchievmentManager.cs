/*
 * Keeps the player's level for each achievement in a list indexed by achievement id, and saves and
 * loads it through PlayerPrefsController under a fixed prefix plus the id. Init must run first: it
 * loads AchievmentsContainer, and LoadCollected sizes the list from that container's count. Every
 * query checks the id against the list, then passes the stored level to the container to look up
 * text, requirements and rewards. UpgradeAchievment pays the current level's reward, raises the
 * level, saves it and fires onAchievementsChanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievmentManager
{
    private const string achievmentLabel = "Achievment";

    private static AchievmentManager instance;
    private List<int> collectedAchievments;

    /// <summary>
    /// Fired after each successful upgrade. It is null-checked, so having no subscribers is fine.
    /// </summary>
    public static System.Action onAchievementsChanged;


    private AchievmentManager()
    {
        collectedAchievments = new List<int>();
    }

    /// <summary>
    /// Created lazily on first access, with no locking.
    /// </summary>
    public static AchievmentManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AchievmentManager();
            return instance;
        }
    }

    public void Init()
    {
        // The container must load before LoadCollected reads its achievement count.
        AchievmentsContainer.Instance.Load();
        LoadCollected();

    }

    private void SaveAchievment(int id)
    {
        // The key is the prefix followed by the id, so id 3 saves its level under "Achievment3".
        PlayerPrefsController.SetInt(achievmentLabel + id.ToString(), collectedAchievments[id]);
    }

    public void LoadCollected()
    {
        int achievmentsCount = AchievmentsContainer.Instance.GetAchievmentsCount();
        // Clearing first makes a repeated call rebuild the list instead of appending. A key that
        // was never saved reads as level 0.
        collectedAchievments.Clear();
        for (int i = 0; i < achievmentsCount; i++)
        {
            int level = PlayerPrefsController.GetInt(achievmentLabel + i.ToString(), 0);
            collectedAchievments.Add(level);
        }
    }

    public int GetLevel(int id)
    {
        if (id < 0 || id >= collectedAchievments.Count)
            return 0;
        return collectedAchievments[id];
    }

    /// <summary>
    /// Adds a flat 10 for each tracked achievement, so 7 achievements give 70.
    /// </summary>
    public int GetMaxLevelSum() {
        int max = 0;
        for (int z = 0; z < collectedAchievments.Count; z++) {
            max += 10;
        }
        return max;
    }

    public int GetLevelsSum() {
        int levels = 0;
        for (int z = 0; z < collectedAchievments.Count; z++) {
            levels += collectedAchievments[z];
        }
        return levels;
    }

    public string GetDescription(int id)
    {
        if (id < 0 || id >= collectedAchievments.Count)
            return string.Empty;
        return AchievmentsContainer.Instance.GetDescription(id, collectedAchievments[id]);
    }

    /// <summary>
    /// An out-of-range id returns 0. The achievement classes treat a requirement of 0 as never met.
    /// </summary>
    public BigNumber GetAmountReq(int id)
    {
        if (id < 0 || id >= collectedAchievments.Count)
            return 0;
        return AchievmentsContainer.Instance.GetAmountReq(id, collectedAchievments[id]);
    }

    /// <summary>
    /// The enum's integer value is used directly as the list index.
    /// </summary>
    public BigNumber GetAmountReq(AchievmentType ID)
    {
        int id = (int)ID;
        if (id < 0 || id >= collectedAchievments.Count)
            return 0;
        return AchievmentsContainer.Instance.GetAmountReq(id, collectedAchievments[id]);
    }

    public BigNumber GetReward(int id)
    {
        if (id < 0 || id >= collectedAchievments.Count)
            return 0;
        return AchievmentsContainer.Instance.GetReward(id, collectedAchievments[id]);
    }

    public void UpgradeAchievment(int id)
    {
        if (id < 0 || id >= collectedAchievments.Count)
            return;
        // Nothing happens at the container's max level, and no reward is paid.
        if (collectedAchievments[id] < AchievmentsContainer.Instance.GetMaxLevel(id))
        {
            // The reward is read before the level goes up, so the player gets the reward of the
            // level just completed.
            PlayerAmountController.Instance.PremiumAmount += GetReward(id);
            collectedAchievments[id]++;
            SaveAchievment(id);
            if (onAchievementsChanged != null)
                onAchievementsChanged();
        }
    }

}
