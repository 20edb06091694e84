/*
 * SendPurchase writes the receipt to PlayerPrefs before sending it, so an entry survives a failed
 * call or a closed app until SendSuccess removes it. The receipt travels as the call's customData,
 * which is how the success callback finds its entry. Load and Save read and write the whole map as
 * JSON under one prefixed key.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Reports store purchases to the server's ValidatePurchase function. Each stays saved, receipt
    // to product id, until the server accepts it; ResendPurchase sends the saved ones again.
    public static class PlayFabPurchase
    {
        const string purchasesPrefName = "PendingPurchases";

        static Dictionary<string, string> Load()
        {
            string json = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + purchasesPrefName, string.Empty);
            // A missing or empty pref gives an empty map.
            return string.IsNullOrEmpty(json) ? new Dictionary<string, string>() : JsonMapper.ToObject<Dictionary<string, string>>(json);
        }

        static void Save(Dictionary<string, string> purchases)
        {
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + purchasesPrefName, JsonMapper.ToJson(purchases));
        }

        public static void SendPurchase(string iapID, string receipt)
        {
            Dictionary<string, string> purchases = Load();
            // Entries are keyed by receipt, so sending the same receipt again overwrites its
            // product id instead of adding a second entry.
            purchases[receipt] = iapID;
            Save(purchases);
            Send(receipt, iapID);
        }

        public static void ResendPurchase()
        {
            // Each callback loads its own copy, so a removal never touches the map being
            // enumerated here.
            foreach (KeyValuePair<string, string> purchase in Load())
            {
                Send(purchase.Key, purchase.Value);
            }
        }

        static void Send(string receipt, string iapID)
        {
            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("ProductID", iapID);
            scriptParams.Add("Receipt", receipt);
            PlayFabHelper.ExecuteCloudScript("ValidatePurchase", scriptParams, SendSuccess, SendFail, receipt, null);
        }

        static void SendSuccess(object value, object customData)
        {
            Dictionary<string, string> purchases = Load();
            // Removing a receipt that is already gone does nothing, so a second success for the
            // same receipt has no effect.
            purchases.Remove((string)customData);
            Save(purchases);
        }

        static void SendFail(ErrorType errorType, string msg, object customData)
        {
            // This only logs; the entry stays saved for the next ResendPurchase.
            Debug.Log("PlayFabPurchase ValidatePurchase failed - " + errorType + ", " + msg);
        }
    }
}
