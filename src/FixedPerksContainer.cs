using System;
using System.Collections.Generic;
using UnityEngine;

// A perk given by a starter pack: perkId is a PerkType, amount how many.
[Serializable]
public class FixedPerkData
{
    public int perkId;
    public int amount;
}

public class FixedPerksSO : ScriptableObject
{
    public List<FixedPerkData> perks;
}

public class FixedPerksContainer : SOContainer<FixedPerksContainer, FixedPerksSO>
{
    public FixedPerksContainer()
    {
        contentName = "FixedPerksSO";
    }

    public FixedPerkData GetFixedPerk(int index)
    {
        return data.perks[index];
    }
}
