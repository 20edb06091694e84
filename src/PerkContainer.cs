using System;
using System.Collections.Generic;
using UnityEngine;

// description is the localization key prefix, cost the premium price, amount the reward scale.
[Serializable]
public class PerkData
{
    public string description;
    public float cost;
    public float amount;
}

public class PerkSO : ScriptableObject
{
    public List<PerkData> perks;
}

// Perks in PerkType order.
public class PerkContainer : SOContainer<PerkContainer, PerkSO>
{
    public PerkContainer()
    {
        contentName = "PerkSO";
    }

    public PerkData GetPerkData(PerkType type)
    {
        return data.perks[(int)type];
    }

    public float GetCost(PerkType type)
    {
        return GetPerkData(type).cost;
    }

    public float GetAmount(PerkType type)
    {
        return GetPerkData(type).amount;
    }
}
