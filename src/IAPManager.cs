/*
 * Gathers the store ids of all diamond packs and starter pack bundles and connects the store with
 * them. It caches the products the store returns, so price lookups work only after that answer. A
 * successful purchase looks up the product's IAPData, hands out its rewards by type and records
 * the purchase time. A bundle purchase also marks the last shown starter pack as bought, and the
 * receipt then goes to PlayFabPurchase.
 */
using System.Collections.Generic;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

// Buys products through the store and gives what their IAPData holds.
public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component has woken.
    /// </summary>
    public static IAPManager instance;
    /// <summary>
    /// Filled only by OnConnected and keyed by store product id.
    /// </summary>
    private Dictionary<string, Store.Product> products = new Dictionary<string, Store.Product>();

    private void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        List<string> ids = new List<string>();
        // Diamond pack ids come first, then bundle ids; both containers must be loadable when this
        // runs.
        for (int i = 0; i < IAPContainer.Instance.GetNormalIAPSCount(); i++)
        {
            ids.Add(IAPContainer.Instance.GetNormalProductID(i));
        }
        for (int i = 0; i < IAPBundleContainer.Instance.GetBundlesCount(); i++)
        {
            ids.Add(IAPBundleContainer.Instance.GetBundle(i).iapID);
        }
        Store.Billing.Connect(ids.ToArray(), OnConnected);
    }

    private void OnConnected(List<Store.Product> list)
    {
        foreach (Store.Product product in list)
        {
            // Assigning by key keeps the later product if the store lists an id twice.
            products[product.id] = product;
        }
    }

    // Prices stay empty until the store has answered Init.
    public string GetPrice(string iapID)
    {
        Store.Product product;
        return products.TryGetValue(iapID, out product) ? product.priceText : string.Empty;
    }

    public decimal GetPriceDecimal(string iapID)
    {
        Store.Product product;
        // Returns 0 when the store has not sent this product.
        return products.TryGetValue(iapID, out product) ? product.price : 0m;
    }

    public string GetCurrencyCode(string iapID)
    {
        Store.Product product;
        return products.TryGetValue(iapID, out product) ? product.currencyCode : string.Empty;
    }

    public void BuyProduct(string iapID)
    {
        // Rewards are given only in the success callback; a failure is just logged.
        Store.Billing.Buy(iapID, receipt => OnPurchased(iapID, receipt), OnPurchaseFailed);
    }

    private void OnPurchaseFailed(string reason)
    {
        Debug.Log("IAPManager purchase failed: " + reason);
    }

    private void OnPurchased(string iapID, string receipt)
    {
        IAPData data = IAPContainer.Instance.GetIAP(iapID);
        Give(data);
        // Recorded for every purchase, bundle or not.
        PlayerDataController.purchaseTime = PlayfabManager.Instance.ServerTime;
        // A bundle is bought from the starter pack offer shown last, which is then done.
        if (IAPBundleContainer.Instance.GetBundle(iapID) != null)
        {
            PlayerDataController.starterPackPurchaseTime = PlayerDataController.purchaseTime;
            // Uses the offer index the starter pack manager saved last; if no pack has that index,
            // the marking and hiding are skipped.
            StarterPackData starterPack = StarterPackContainer.Instance.GetStarterPack(GameController.Instance.starterPackManager.LoadLastStarterPackIndex());
            if (starterPack != null)
            {
                StarterPackManager.BuyStarterPack(starterPack.iapID);
                PlayerPrefsController.SetBool(starterPack.iapID + "_bougth", true);
                GUIController.instance.starterPackButton.Hide();
            }
        }
        // The receipt is sent last, after rewards and flags are set.
        PlayFabPurchase.SendPurchase(iapID, receipt);
    }

    private void Give(IAPData data)
    {
        PlayerAmountController amounts = PlayerAmountController.Instance;
        // Types without a case, such as None, MixedGuild and DoublePack, give nothing here.
        switch (data.type)
        {
            case IAPType.CurrencyPremium:
                amounts.PremiumAmount += data.amount[0];
                break;
            case IAPType.CurrencyPremiumCollect:
            case IAPType.MixedCollect:
                amounts.PremiumAmount += data.amount[0];
                amounts.CollectAmount += data.amount[1];
                GiveFixedPerk(data.amount[2]);
                break;
            case IAPType.MixedAscend:
                amounts.AscendAmount += data.amount[0];
                amounts.PremiumAmount += data.amount[1];
                GiveFixedPerk(data.amount[2]);
                break;
            case IAPType.MixedCar:
                amounts.PremiumAmount += data.amount[0];
                GiveFixedPerk(data.amount[1]);
                // The float car id is truncated; for example, 3.0 gives car 3.
                int car = (int)data.amount[2];
                // Adds exactly the blueprints still missing, then unlocks the car.
                CarManager.Instance.AddBlueprints(car, CarManager.Instance.GetMissingBlueprints(car));
                CarManager.Instance.UnlockCar(car);
                break;
        }
    }

    private void GiveFixedPerk(float number)
    {
        // Perk numbers start at 1, so perk 2 reads index 1.
        FixedPerkData perk = FixedPerksContainer.Instance.GetFixedPerk((int)number - 1);
        PerkManager.Instance.Add((PerkType)perk.perkId, perk.amount);
    }
}
