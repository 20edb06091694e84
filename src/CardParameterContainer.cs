/*
 * Per-rarity card tables, indexed by the CardType value. For each rarity they hold a cumulative
 * card total per level and a bonus per level, and the lookups read them by level index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CardParameterData
{
    public List<int> cards;
    public List<float> bonus;
}

public class CardParameterSO : ScriptableObject
{
    public List<CardParameterData> types;
}

public class CardParameterContainer : SOContainer<CardParameterContainer, CardParameterSO>
{
    public CardParameterContainer()
    {
        contentName = "CardParameterSO";
    }

    public int GetCardsOnLevel(CardType type, int level)
    {
        return data.types[(int)type].cards[level];
    }

    public int CardsNeeded(CardType type, int level)
    {
        // Cards for one level step; for example, totals 5 and 12 give 7. Level 0 would read index
        // -1 and throw.
        return GetCardsOnLevel(type, level) - GetCardsOnLevel(type, level - 1);
    }

    public float GetBonus(CardType type, int level)
    {
        return data.types[(int)type].bonus[level];
    }
}
