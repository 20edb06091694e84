/*
 * Price of each CardType, indexed by the enum's value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardTiersSO : ScriptableObject
{
    public List<int> prices;
}

public class CardTiersContainer : SOContainer<CardTiersContainer, CardTiersSO>
{
    public CardTiersContainer()
    {
        contentName = "CardTiersSO";
    }

    public BigNumber GetPrice(CardType type)
    {
        // The stored int is converted to BigNumber on return.
        return data.prices[(int)type];
    }
}
