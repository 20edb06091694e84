/*
 * Runs a starter-pack offer window. Show opens it, takes the pack's IAP id for the given index,
 * fills in the prices and starts a countdown that ticks once per second until the pack ends. Close
 * undoes the blur, the back-queue entry and the locker change in reverse order. Buy and the
 * parameterless SetPrice depend on the iapID that Show sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarterPackWindowController : MonoBehaviour
{
    /// <summary>
    /// End of the offer, computed in StartTimeCounter as the manager's starterPackStartTime plus
    /// the pack's activeTime in seconds.
    /// </summary>
    private DateTime starterpackEndTime;

    public Image headerImage;

    public Text timeText;

    public IAPData data;

    public StarterPackBonusView[] bonuses;

    public StarterPackPerkBonusView perksBonuses;

    protected string iapID;

    public Text priceText;

    public Text worthPriceText;

    public virtual void Show(int index)
    {
        gameObject.SetActive(true);

        GUIController.instance.AddToBackQueue(gameObject);
        GameController.Instance.addBlurOnWindow();

        // If no pack exists for this index, iapID and data keep their earlier values, and the rest
        // of Show still runs.
        StarterPackData starterPackData = StarterPackContainer.Instance.GetStarterPack(index);
        if (starterPackData != null)
        {
            iapID = starterPackData.iapID;
            data = IAPContainer.Instance.GetIAP(starterPackData.iapID);
        }

        // This does nothing here; subclasses override it to fill the bonus views.
        SetBonuses();

        StartTimeCounter(index);
        MenuPanel.instance.HideLockers();
        SetPrice();
    }

    public virtual void Close()
    {
        GameController.Instance.removeBlurOnWindow();
        GUIController.instance.RemoveFromBakcQueue();

        gameObject.SetActive(false);

        // Restores the lockers that Show hid with HideLockers.
        MenuPanel.instance.SetLockers();
    }

    public void Buy()
    {
        // Without a connection no purchase starts, and the no-internet popup is shown instead.
        if (ConnectivityManager.Instance.IsInternetConnected())
        {
            IAPManager.instance.BuyProduct(iapID);
        }
        else
        {
            GUIController.instance.noInternetPopup.Show();
        }
    }

    public virtual void SetBonuses()
    {

    }

    public void SetPrice()
    {
        if (priceText != null && IAPManager.instance != null)
        {
            priceText.text = IAPManager.instance.GetPrice(iapID);
        }

        if (worthPriceText != null && IAPManager.instance != null)
        {
            // Shows twice the store price to two decimals, followed by the currency code; for
            // example, 4.99 in USD gives " 9.98 USD".
            worthPriceText.text = " " + (IAPManager.instance.GetPriceDecimal(iapID) * 2).ToString("F2") + " " + IAPManager.instance.GetCurrencyCode(iapID);
        }
    }

    /// <summary>
    /// Works like SetPrice() but for the id passed in, and it does not check IAPManager for null.
    /// </summary>
    public void SetPrice(string iapId)
    {
        if (priceText != null)
        {
            priceText.text = IAPManager.instance.GetPrice(iapId);
        }

        if (worthPriceText != null)
        {
            worthPriceText.text = " " + (IAPManager.instance.GetPriceDecimal(iapId) * 2).ToString("F2") + " " + IAPManager.instance.GetCurrencyCode(iapId);
        }
    }

    private void StartTimeCounter(int index)
    {
        int activeTime = StarterPackContainer.Instance.GetStarterPack(index).activeTime;
        starterpackEndTime = GameController.Instance.starterPackManager.starterPackStartTime.AddSeconds(activeTime);

        // The coroutine is started by its name, so only stopping it by that name will end it.
        StartCoroutine("TimeCoroutine");
    }

    private IEnumerator TimeCoroutine()
    {
        TimeSpan timeLeft = (starterpackEndTime - PlayfabManager.Instance.ServerTime);
        // Remaining time is measured against server time, and the text is refreshed each second
        // while that time stays positive.
        while (timeLeft > TimeSpan.Zero)
        {
            timeLeft = (starterpackEndTime - PlayfabManager.Instance.ServerTime);
            timeText.text = string.Format("{0}:{1}:{2}", timeLeft.Hours.ToString("D2"), timeLeft.Minutes.ToString("D2"), timeLeft.Seconds.ToString("D2"));
            yield return new WaitForSeconds(1);
        }
    }
}
