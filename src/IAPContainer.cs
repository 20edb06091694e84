using System;
using System.Collections.Generic;
using UnityEngine;

// iapID is the store product id. description is a localization key. amount by type:
// CurrencyPremium premium; CurrencyPremiumCollect and MixedCollect premium, collect, fixed perk
// (from 1); MixedAscend ascend, premium, fixed perk; MixedCar premium, fixed perk, car id;
// DoublePack the two starter pack bundle indices.
[Serializable]
public class IAPData
{
    public string iapID;
    public IAPType type;
    public string description;
    public float[] amount;
}

public class IAPSO : ScriptableObject
{
    public List<IAPData> iaps;
}

// The diamond packs; starter packs are bundles in IAPBundleContainer.
public class IAPContainer : SOContainer<IAPContainer, IAPSO>
{
    public IAPContainer()
    {
        contentName = "IAPSO";
    }

    public int GetNormalIAPSCount()
    {
        return data.iaps.Count;
    }

    public IAPData GetNormalIAP(int index)
    {
        return data.iaps[index];
    }

    public string GetNormalProductID(int index)
    {
        return data.iaps[index].iapID;
    }

    public IAPData GetStarterPackIAP(int index)
    {
        return IAPBundleContainer.Instance.GetBundle(index);
    }

    public IAPData GetIAP(string iapID)
    {
        foreach (IAPData iap in data.iaps)
        {
            if (iap.iapID == iapID)
                return iap;
        }
        return IAPBundleContainer.Instance.GetBundle(iapID);
    }
}
