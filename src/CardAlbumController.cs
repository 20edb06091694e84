/*
 * Builds and refreshes a card album split into four tabs, common, rare, epic and legendary, each a
 * RectTransform filled with copies of one prefab. Init must run before Show, Close or
 * SetCardGlowActive, since it creates the four CardItem lists they walk and subscribes
 * RefreshCards to CardManager's refresh action. Tabs are switched by pointing the ScrollRect at
 * one album and moving the others to a horizontal offset, and the active background marks the
 * current tab. HidingParticles reads that marker to toggle particle glows on the cards at the top
 * and bottom edges of the visible area.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardAlbumController : MonoBehaviour, IClose
{
    /// <summary>
    /// Anchored x for albums not being shown, far enough to place them outside the view.
    /// </summary>
    private const float offset = 4000;

    /// <summary>
    /// Filled by Init in id order, so position i holds card id i for every type except epic.
    /// </summary>
    private List<CardItem> normalCards;
    private List<CardItem> rareCards;
    private List<CardItem> epicCards;
    private List<CardItem> legendaryCards;

    public ScrollRect scroll;
    public GraphicRaycaster canvasParent;
    public CanvasGroup canvas;
    public RectTransform commonAlbum;
    public RectTransform rareAlbum;
    public RectTransform epicAlbum;
    public RectTransform legendaryAlbum;
    public GameObject cardPrefab;
    public ExchangeController exchangeController;
    public GameObject[] backgrounds;
    public Text[] buttonTexts;
    public GameObject commonNotification;
    public GameObject rareNotification;
    public GameObject epicNotification;
    public GameObject legendaryNotification;
    public Text cardsCount;

    public void Init()
    {
        InitCards(ref normalCards, CardType.Normal, CardManager.Instance.GetNormalCardsCount(), commonAlbum.transform);
        InitCards(ref rareCards, CardType.Rare, CardManager.Instance.GetRareCardsCount(), rareAlbum.transform);
        InitEpicCards();
        InitCards(ref legendaryCards, CardType.Legendary, CardManager.Instance.GetLegendaryCardsCount(), legendaryAlbum);
        // Removed again in OnDestroy.
        CardManager.Instance.RefreshAction += RefreshCards;
    }

    private void OnDestroy()
    {
        CardManager.Instance.RefreshAction -= RefreshCards;
    }

    public void HidingParticles()
    {
        // Only the first active background, in tab order, is used; with none active nothing
        // changes.
        if (backgrounds[0].activeSelf)
        {
            HideGlowsBars(normalCards, commonAlbum);
        }
        else if (backgrounds[1].activeSelf)
        {
            HideGlowsBars(rareCards, rareAlbum);
        }
        else if (backgrounds[2].activeSelf)
        {
            HideGlowsBars(epicCards, epicAlbum);
        }
        else if (backgrounds[3].activeSelf)
        {
            HideGlowsBars(legendaryCards, legendaryAlbum);
        }
    }

    private void HideGlowsBars(List<CardItem> list, RectTransform rect)
    {
        float anchY = rect.anchoredPosition.y;

        // Rows are 450 units tall with three cards each; anchY is how far the album has scrolled,
        // so anchY 1100 gives row 2.
        int row = (int)anchY / 450;
        bool hideRow = false;

        // The top row's glows hide once more than 195 units of it have scrolled past, e.g. 1100 %
        // 450 = 200, so cards 6 to 8 are hidden.
        hideRow = (anchY % 450) > 195f;

        if (hideRow)
        {
            list[row * 3].SetPrticlesGlowActive(false);
            list[row * 3 + 1].SetPrticlesGlowActive(false);
            list[row * 3 + 2].SetPrticlesGlowActive(false);
        }
        else
        {
            list[row * 3].SetPrticlesGlowActive(true);
            list[row * 3 + 1].SetPrticlesGlowActive(true);
            list[row * 3 + 2].SetPrticlesGlowActive(true);
        }

        //screen height - (upper part + bottom part)
        float height = GUIController.instance.mainCanvas.rect.height - 200;

        // Same test at the bottom edge, e.g. anchY 1100 and height 1000 give 2100, row 4 with 300
        // units showing, so cards 12 to 14 glow.
        row = (int)(anchY + height) / 450;

        hideRow = ((anchY + height) % 450) < 195f;

        if (hideRow)
        {
            // The bottom row can lie past the last card, hence the bounds checks; rows between the
            // two edges are left as they were.
            if (row * 3 < list.Count)
                list[row * 3].SetPrticlesGlowActive(false);
            if (row * 3 + 1 < list.Count)
                list[row * 3 + 1].SetPrticlesGlowActive(false);
            if (row * 3 + 2 < list.Count)
                list[row * 3 + 2].SetPrticlesGlowActive(false);
        }
        else
        {
            if (row * 3 < list.Count)
                list[row * 3].SetPrticlesGlowActive(true);
            if (row * 3 + 1 < list.Count)
                list[row * 3 + 1].SetPrticlesGlowActive(true);
            if (row * 3 + 2 < list.Count)
                list[row * 3 + 2].SetPrticlesGlowActive(true);
        }
    }

    public void DisableCommonNotification()
    {
        commonNotification.SetActive(false);
    }

    /// <summary>
    /// For common cards the list position equals the card id.
    /// </summary>
    public CardItem GetNormalCardViewer(int index)
    {
        return normalCards[index];
    }

    /// <summary>
    /// Notifications are only switched on here, never off; the tab methods and
    /// DisableCommonNotification clear them.
    /// </summary>
    public void RefreshCards(bool refreshNotifications)
    {
        RefreshCardList(normalCards, CardType.Normal, refreshNotifications, commonNotification);
        RefreshCardList(rareCards, CardType.Rare, refreshNotifications, rareNotification);

        RefreshEpicCards(refreshNotifications);
        RefreshCardList(legendaryCards, CardType.Legendary, refreshNotifications, legendaryNotification);
    }

    private void RefreshCardList(List<CardItem> cardList, CardType type, bool refreshNotifications, GameObject notificationObject)
    {
        bool hasNotification = false;
        for (int i = 0; i < cardList.Count; i++)
        {
            RefreshSingleCard(cardList[i], type);
            // Position i serves as the card id, matching InitCards, which creates ids 0 to
            // count−1.
            if (CardManager.Instance.CanUpgradeCard(type, i))
            {
                hasNotification = true;
            }
        }
        // A tab's notification is shown when any one of its cards can be upgraded.
        if (hasNotification && refreshNotifications)
            notificationObject.SetActive(true);
    }

    private void RefreshEpicCards(bool refreshNotifications)
    {
        bool hasNotification = false;
        for (int i = 0; i < epicCards.Count; i++)
        {
            int index = i;
            if (i >= 17)
            {
                index--;
            }
            RefreshSingleCard(epicCards[i], CardType.Epic);
            if (CardManager.Instance.CanUpgradeCard(CardType.Epic, index + 1))
            {
                hasNotification = true;
            }
        }

        if (hasNotification && refreshNotifications)
            epicNotification.SetActive(true);
    }

    private string GetPerformanceValue(CardType type, float bonus)
    {
        string keyStr;
        // Normal bonuses are fractions shown as positive percents, e.g. 0.05 gives "+5%"; rare
        // bonuses are negated, e.g. 0.1 gives "-10%"; other types show the raw value after a plus
        // sign.
        switch (type)
        {
            case CardType.Normal:
                bonus *= 100f;
                keyStr = string.Format("+{0}%", bonus.ToString());
                break;
            case CardType.Rare:
                bonus *= (-100f);
                keyStr = string.Format("{0}%", bonus.ToString());
                break;
            default:
                keyStr = string.Format("+{0}", bonus.ToString());
                break;
        }
        return keyStr;
    }

    private string SetPerformance(CardType type,int id)
    {
        float bonus = CardManager.Instance.GetBonus(type, id);
        return GetPerformanceValue(type, bonus);
    }

    private string SetNextLevel(CardType type, int id)
    {
        float nextLevel = CardManager.Instance.GetBonusOnNextLevel(type, id);
        return GetPerformanceValue(type, nextLevel);
    }

    /// <summary>
    /// Updates only the values that change with progress; the type-fixed visuals set once in
    /// InitialCard are left alone.
    /// </summary>
    private void RefreshSingleCard(CardItem card, CardType type)
    {
        int id = card.id;
        card.SetLevel(CardManager.Instance.GetLevel(type, id));
        int cardsOwned = CardManager.Instance.GetCardsOnLevel(type, id);
        int cardsNextLevel = CardManager.Instance.GetNeededCardsForNextLevel(type, id);
        card.SetQuantity(cardsOwned, cardsNextLevel);   
        card.SetPerformance(SetPerformance(type, id));
        card.SetNextLevel(SetNextLevel(type, id));
        card.SetButtons();
    }

    private CardItem InitialCard(GameObject card, CardType type, int id)
    {
        CardItem controller = card.GetComponent<CardItem>();
        // Epic and legendary cards get white level text; other types keep the prefab's colour.
        if(type == CardType.Epic || type == CardType.Legendary)
        {
            controller.levelText.color = Color.white;
        }
        controller.SetLevel(CardManager.Instance.GetLevel(type, id));
        int cardsOwned = CardManager.Instance.GetCardsOnLevel(type, id);
        int cardsNextLevel = CardManager.Instance.GetNeededCardsForNextLevel(type, id);
        controller.SetQuantity(cardsOwned, cardsNextLevel);
        controller.SetId(id);
        controller.SetType(type);
        controller.SetPerformanceText();
        controller.SetIcon();
        controller.SetName();
        controller.SetPerformance(SetPerformance(type, id));
        controller.SetNextLevel(SetNextLevel(type, id));
        controller.background.sprite = SpriteHolder.instance.GetCardBackground(type);
        controller.barImage.sprite = SpriteHolder.instance.GetCardProgressBar(type);
        controller.SetTextColor();
        controller.SetButtons();
        controller.AttachExchange(exchangeController);

        return controller;
    }

    private void InitCards(ref List<CardItem> cardList, CardType type, int count, Transform parent)
    {
        cardList = new List<CardItem>();
        for (int i = 0; i < count; i++)
        {
            GameObject card = (GameObject)Instantiate(cardPrefab, parent);
            // Each copy is activated regardless of the prefab's own active state.
            card.SetActive(true);
            cardList.Add(InitialCard(card, type, i));
        }
    }

    private void InitEpicCards()
    {
        epicCards = new List<CardItem>();
        int epicCount = CardManager.Instance.GetEpicCardsCount();
        for (int i = 0; i < epicCount; i++)
        {
            // Epic ids start at 1 and id 17 is skipped, e.g. count 20 gives 19 cards with ids 1 to
            // 16 and 18 to 20.
            if (i + 1 == 17)
            {
                continue;
            }
            GameObject card = (GameObject)Instantiate(cardPrefab, epicAlbum.transform);
            card.SetActive(true);
            epicCards.Add(InitialCard(card, CardType.Epic, i + 1));
        }
    }

    private void SetButtons(int num)
    {
        // num follows the backgrounds order that HidingParticles reads: 0 common, 1 rare, 2 epic,
        // 3 legendary; buttonTexts must be at least as long as backgrounds.
        for (int i = 0; i < backgrounds.Length; i++)
        {
            if (num == i)
            {
                backgrounds[i].SetActive(true);
                buttonTexts[i].color = Color.white;
            }
            else
            {
                backgrounds[i].SetActive(false);
                buttonTexts[i].color = Color.black;
            }
        }
    }

    public void Show()
    {
        canvasParent.enabled = true;
        ProgressBarController.instance.BlockAnimation = true;
        // All glows are turned on first, and HidingParticles then turns off the edge rows.
        SetCardGlowActive(true);
        canvas.alpha = 1;
        canvas.interactable = true;
        canvas.blocksRaycasts = true;
        scroll.content = commonAlbum;
        SetButtons(0);
        // Positions are reset before HidingParticles, which reads the common album's anchored y.
        commonAlbum.anchoredPosition = new Vector2(0, 0);
        rareAlbum.anchoredPosition = new Vector2(offset, 0);
        epicAlbum.anchoredPosition = new Vector2(offset, 0);
        legendaryAlbum.anchoredPosition = new Vector2(offset, 0);
        HidingParticles();
        if (scroll != null)
            scroll.enabled = true;
        GUIController.instance.AddToBackQueue(gameObject);
        RefreshCards(true);
        // Counts every distinct card, e.g. 5 upgrade types, 4 ascend types and 6 skills give 10 +
        // 3 + 6 = 19.
        int max = 2 * (System.Enum.GetValues(typeof(BasicUpgradeType)).Length) + 
            System.Enum.GetValues(typeof(AscendType)).Length - 1 + // - 1 - power equals BasicUpgradeType.Power
            System.Enum.GetValues(typeof(SkillID)).Length;
        cardsCount.text = string.Format("{0}/{1}", CardManager.Instance.GetUniqueCardsCount(), max);

        //switch the lockers
        GUIController.instance.tournamentProgress.Hide();
        MenuPanel.instance.HideLockers();
        // Paired with RemoveFullScreenWindow in Close.
        GameController.Instance.AddFullScreenWindow();
    }

    public void Close()
    {
        canvasParent.enabled = false;
        // All glows are switched off while the album is hidden.
        SetCardGlowActive(false);
        canvas.alpha = 0;
        canvas.interactable = false;
        canvas.blocksRaycasts = false;
        if (scroll != null)
            scroll.enabled = false;
        GUIController.instance.RemoveFromBakcQueue();
        GUIController.instance.tournamentProgress.Show();
        MenuPanel.instance.SetLockers();
        GameController.Instance.RemoveFullScreenWindow();
    }

    private void SetAlbumsPositions(RectTransform currentAlbum)
    {
        commonAlbum.anchoredPosition = new Vector2(offset, 0);
        rareAlbum.anchoredPosition = new Vector2(offset, 0);
        epicAlbum.anchoredPosition = new Vector2(offset, 0);
        legendaryAlbum.anchoredPosition = new Vector2(offset, 0);
        // The chosen album goes to zero, which also resets its scroll to the top.
        currentAlbum.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Unlike the other tabs, this one leaves its notification as it is; DisableCommonNotification
    /// clears it separately.
    /// </summary>
    public void ShowCommon()
    {
        scroll.content = commonAlbum;
        SetButtons(0);
        SetAlbumsPositions(commonAlbum);
    }

    public void ShowRare()
    {
        scroll.content = rareAlbum;
        SetButtons(1);
        SetAlbumsPositions(rareAlbum);
        rareNotification.SetActive(false);
    }

    public void ShowEpic()
    {
        scroll.content = epicAlbum;
        SetButtons(2);
        SetAlbumsPositions(epicAlbum);
        epicNotification.SetActive(false);
    }

    public void ShowLegendary()
    {
        scroll.content = legendaryAlbum;
        SetButtons(3);
        SetAlbumsPositions(legendaryAlbum);
        legendaryNotification.SetActive(false);
    }

    public void SetCardGlowActive(bool value)
    {
        // Needs the lists that Init builds.
        for (int i = 0; i < normalCards.Count; i++)
        {
             normalCards[i].SetPrticlesGlowActive(value);
        }

        for (int i = 0; i < rareCards.Count; i++)
        {
            rareCards[i].SetPrticlesGlowActive(value);
        }

        for (int i = 0; i < epicCards.Count; i++)
        {
            epicCards[i].SetPrticlesGlowActive(value);
        }

        for (int i = 0; i < legendaryCards.Count; i++)
        {
            legendaryCards[i].SetPrticlesGlowActive(value);
        }
    }
}
