/*
 * Holds the BoxesSO asset and returns a box's card rules by BoxType, whose value is the list
 * index, so Golden (2) reads boxes[2].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per box: card count, collect cost, guaranteed and maximum cards per rarity, and rare, epic and
/// legendary chances.
/// </summary>
[Serializable]
public class BoxData
{
    public int cardCount;
    public BigNumber collectCost;
    public int normalGuarenteed;
    public int rareGuarenteed;
    public int epicGuarenteed;
    public int legendaryGuarenteed;
    public int normalMax;
    public int rareMax;
    public int epicMax;
    public int legendaryMax;
    public float rareChanse;
    public float epicChanse;
    public float legendaryChanse;
}

public class BoxesSO : ScriptableObject
{
    public List<BoxData> boxes;
}

public class BoxesContainer : SOContainer<BoxesContainer, BoxesSO>
{
    public BoxesContainer()
    {
        contentName = "BoxesSO";
    }

    public BoxData GetBox(BoxType type)
    {
        return data.boxes[(int)type];
    }
}
