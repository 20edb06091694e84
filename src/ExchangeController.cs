/*
 * Runs the popup that trades held cards of one type and ID for currency. Show records the card,
 * binds the slider range to how many cards are held at that level and turns off the album's card
 * glow. Add, Sub and SetSellCount each recompute the price as unit price times count and rewrite
 * the text. SellCards sells the slider amount, and Close undoes Show's back-queue entry and glow
 * change.
 */
using MIVEFEN;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeController : MonoBehaviour, IClose {
    public Text maxCards;
    public TextManager countCards;
    public Slider slider;
    public CardAlbumController albumController;
    private CardType cardType;

    private int cardID;

    private const string iconString = "{0}";

    /// <summary>
    /// Pushing onto the back queue first lets the Escape key reach this popup's Close, which pops
    /// it again.
    /// </summary>
    public void Show(CardType type, int id) {
        GUIController.instance.AddToBackQueue(gameObject);
        gameObject.SetActive(true);
        SetInfo(0, (BigNumber)0);
        maxCards.text = CardManager.Instance.GetCardsOnLevel(type, id)
                                   .ToString();
        slider.maxValue = CardManager.Instance.GetCardsOnLevel(type, id);
        slider.minValue = 0f;
        slider.value = 0f;
        cardType = type;
        cardID = id;
        albumController.SetCardGlowActive(false);
    }

    /// <summary>
    /// Builds two localized lines, amount then price, and appends a literal {0} token after the
    /// price, because iconString is inserted as plain text. SetText receives that token together
    /// with IconIndex.Collect.
    /// </summary>
    private void SetInfo(int value, BigNumber price) {
        var textValue = LocalizationManager.GetText("cards_exchange_popup_amount");
        var textPrice = LocalizationManager.GetText("cards_exchange_popup_price");

        textValue = string.Format(textValue, value.ToString());
        textPrice = string.Format(textPrice, price.GetAmount());

        var text = string.Format("{0}\n{1} {2}", textValue, textPrice, iconString);
        countCards.SetText(text, IconIndex.Collect);
    }

    public void SetSellCount() {
        var v = (int)slider.value;
        var price = CardTiersContainer.Instance.GetPrice(cardType);
        price *= v;
        SetInfo(v, price);
    }

    public void Close() {
        GUIController.instance.RemoveFromBakcQueue();
        gameObject.SetActive(false);
        albumController.SetCardGlowActive(true);
    }

    public int GetSliderValue() {
        return (int)slider.value;
    }

    /// <summary>
    /// A zero amount skips the sale, but the popup closes either way.
    /// </summary>
    public void SellCards() {
        if ((int)slider.value > 0)
            CardManager.Instance.SellCards(cardType, cardID, (int)slider.value);
        Close();
    }

    /// <summary>
    /// Steps the slider up by one but never past maxValue. With 3 cards held and the slider at 3 it
    /// stays at 3, and a unit price of 10 then shows 30.
    /// </summary>
    public void Add() {
        var c = (int)slider.value;
        if (slider.maxValue > c) c++;
        slider.value = c;
        var price = CardTiersContainer.Instance.GetPrice(cardType);
        price *= c;
        SetInfo(c, price);
    }

    /// <summary>
    /// Works like Add in reverse, stopping at minValue, which Show sets to 0.
    /// </summary>
    public void Sub() {
        var c = (int)slider.value;
        if (slider.minValue < c) c--;
        slider.value = c;
        var price = CardTiersContainer.Instance.GetPrice(cardType);
        price *= c;
        SetInfo(c, price);
    }
}
