using System;
using System.Collections.Generic;
using UnityEngine;

// An offer of the starter pack product iapID and the conditions to show it (0 turns one off).
// Times are in seconds.
[Serializable]
public class StarterPackData
{
    public string iapID;
    public int activeTime;
    public int sessionNumber;
    public int sessionTime;
    public int ascendNumber;
    public int ascendTime;
    public int premiumTreshold;
    public int collectTreshold;
    public int lastTimePremium;
    public int lastTimeCollect;
    public int timeAfterPurchase;
    public int timeAfterPurchaseStarterPack;
    public int timeAfterShowStarterPack;
}

public class StarterPackSO : ScriptableObject
{
    public List<StarterPackData> starterPacks;
}

public class StarterPackContainer : SOContainer<StarterPackContainer, StarterPackSO>
{
    public StarterPackContainer()
    {
        contentName = "StarterPackSO";
    }

    public int GetStarterPacksCount()
    {
        return data.starterPacks.Count;
    }

    // null for an index outside the list, such as -1 when no offer was shown yet.
    public StarterPackData GetStarterPack(int index)
    {
        if (index < 0 || index >= data.starterPacks.Count)
            return null;
        return data.starterPacks[index];
    }
}
