/*
 * Fills one card display from CardManager queries for a given card type and index. Init sets the
 * icon and its shadow, then the progress bar toward the next level, then the count badge, then the
 * texts. Each helper queries the CardManager singleton itself, so the view shows that state only
 * as it was when Init ran. The card type decides which icon set, bonus format and localization key
 * are used.
 */
using UnityEngine;

public class CardViewer : MonoBehaviour
{
    public GameObject newIcon;
    public GameObject cardTypeIcon;
    public SpriteRenderer icon;
    public SpriteRenderer shadow;
    public Transform progressBar;
    public TextMesh cardsCount;
    public GameObject counterCircle;

    public TextMesh quantityValue;
    public TextMesh upgradeInfo;
    public TextMesh upgradeValue;
    public TextMesh nextLevelValue;
    public TextMesh cardLevelText;
    public TextMesh cardNameText;

    /// <summary>
    /// When newCard is true, the new marker is shown instead of the card type icon; a count of zero
    /// or less hides the counter badge.
    /// </summary>
    public void Init(CardType type, int index, int count, bool newCard = false)
    {
        SetIcon(type, index);
        SetProgressBar(type, index, newCard);
        SetCount(count);
        setText(type, index);
    }
    
    private void setText(CardType type, int id)
    {
        int paper = CardManager.Instance.GetCardsOnLevel(type, id);
        int cards = CardManager.Instance.GetNeededCardsForNextLevel(type, id);
        quantityValue.text = string.Format("{0}/{1}", paper, cards);

        float currentBonus = CardManager.Instance.GetBonus(type, id);
        float nextLevelBuns = CardManager.Instance.GetBonusOnNextLevel(type, id);

        if (type == CardType.Normal)
        {
            // Normal bonuses are scaled by 100 and shown as percent, so 0.05 appears as "+5%".
            currentBonus *= 100;
            nextLevelBuns *= 100;
            upgradeValue.text = string.Format("+{0}%", currentBonus.ToString());
            nextLevelValue.text = string.Format("+{0}%", nextLevelBuns.ToString());
        }
        else if (type == CardType.Rare)
        {
            // Rare bonuses are negated before scaling, so a bonus of -0.1 appears as "10%" under
            // "Less Cost:".
            currentBonus *= -100;
            nextLevelBuns *= -100;
            upgradeInfo.text = string.Format("Less Cost:");
            upgradeValue.text = string.Format("{0}%", currentBonus.ToString());
            nextLevelValue.text = string.Format("{0}%", nextLevelBuns.ToString());
        }
        else
        {
            // Epic and Legendary cards land here, and their raw bonus is shown as a count of extra
            // levels.
            upgradeInfo.text = string.Format("Extra Levels:");
            upgradeValue.text = string.Format("+{0}", currentBonus.ToString());
            nextLevelValue.text = string.Format("+{0}", nextLevelBuns.ToString());
        }

        cardLevelText.text = CardManager.Instance.GetLevel(type, id).ToString();

        switch (type)
        {
            case CardType.Normal:
                cardNameText.text = LocalizationManager.GetText(string.Format("basicupgrades_upgrade_title_{0}", id + 1));
                break;
            case CardType.Rare:
                cardNameText.text = LocalizationManager.GetText(string.Format("basicupgrades_upgrade_title_{0}", id + 1));
                break;
            case CardType.Epic:
                // Epic keys use id as it is, while the other types add 1 to id.
                cardNameText.text = LocalizationManager.GetText(string.Format("ascend_upgrade_title_{0}", id));
                break;
            case CardType.Legendary:
                cardNameText.text = LocalizationManager.GetText(string.Format("skills_skill_title_{0}", id+1));
                break;
        }
    }

    private void SetProgressBar(CardType type, int id, bool newCard)
    {
        int count = CardManager.Instance.GetCardsOnLevel(type, id);

        if (newCard)
        {
            newIcon.SetActive(true);
            cardTypeIcon.SetActive(false);
        }
        else
            newIcon.SetActive(false);

        int neededCount = CardManager.Instance.GetNeededCardsForNextLevel(type, id);
        Vector3 scale = progressBar.localScale;
        // The bar width is the share of needed cards held, times 100, capped at 100. For example,
        // 3 of 12 cards gives 25. A zero neededCount with a positive count gives infinity, which
        // the cap turns into 100.
        scale.x = ((float)count / (float)neededCount) * 100;
        if (scale.x > 100)
        {
            scale.x = 100;
        }
        progressBar.localScale = scale;
    }

    private void SetCount(int count)
    {
        if (count > 0)
        {
            cardsCount.gameObject.SetActive(true);
            // A count of 3 is shown as "X3".
            cardsCount.text = string.Format("X{0}", count);
        }
        else
            cardsCount.gameObject.SetActive(false);
    }

    private void SetIcon(CardType type, int id)
    {
        switch (type)
        {
            case CardType.Normal:
                // Normal and Rare cards share the basic upgrade icons. The id is cast to the enum
                // of each icon set, and the shadow always gets the same sprite as the icon.
                icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon((BasicUpgradeType)id);
                shadow.sprite = SpriteHolder.instance.GetBasicUpgradeIcon((BasicUpgradeType)id);
                break;
            case CardType.Rare:
                icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon((BasicUpgradeType)id);
                shadow.sprite = SpriteHolder.instance.GetBasicUpgradeIcon((BasicUpgradeType)id);
                break;
            case CardType.Epic:
                icon.sprite = SpriteHolder.instance.GetAscendIcon((AscendType)id);
                shadow.sprite = SpriteHolder.instance.GetAscendIcon((AscendType)id);
                break;
            case CardType.Legendary:
                icon.sprite = SpriteHolder.instance.GetSkillIcon((SkillID)id);
                shadow.sprite = SpriteHolder.instance.GetSkillIcon((SkillID)id);
                break;
        }
    }
}
