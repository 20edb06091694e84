/*
 * Shows a detail popup for one ascend upgrade and lets the player sell it. Init must run first,
 * because it stores the item and fills every label, and SetBonus, ShowInfo and Sell all read that
 * stored item. Bonus values are looked up at the upgrade level plus the epic card level of the
 * same type, and SetBonus writes them back onto the item's ascendBase. ShowInfo opens the sell
 * confirmation and hooks Sell to its yes button. Sell trades premium currency for a refund of the
 * upgrade's costs, removes the item, and closes the popup through Close, which undoes each step of
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPopupController : MonoBehaviour, IClose {

    /// <summary>
    /// The item being shown. It is null until Init runs, so SetBonus, ShowInfo and Sell depend on
    /// Init having been called.
    /// </summary>
    private AscendTeamMemberItem ascend;
    public Text nameText;
    public SellPopupController sellPopup;
    public AscendTeamMemberItemsController ascendController;
    public Text levelValue;
    public Text bonus1Value;
    public Text bonus2Value;
    public Text maxLevelValue;

    public Text bonus1ValueNext;
    public Text bonus2ValueNext;

    public LocalizedLabel ascendName;
    public LocalizedLabel description;
    public Text cardLevel;
    public Image icon;
    public LocalizedLabel bonus1Label;
    public LocalizedLabel bonus2Label;


    private void SetBonus()
    {
        string txt1 = string.Empty;
        string txtNext = string.Empty;

        // The effective level is upgradelv plus the epic card level for this type, and the next
        // bonus is read one level higher. For example, upgradelv 3 with card level 2 reads the
        // current bonus at level 5 and the next at level 6. Both results are stored on ascendBase,
        // so anything else reading the item sees them too.
        ascend.ascendBase.nextBonus = AscendManager.GetAscendBonus((int)ascend.ascendBase.type, (ascend.ascendBase.upgradelv + CardManager.Instance.GetLevel(CardType.Epic, (int)ascend.ascendBase.type))+1);
        ascend.ascendBase.currentBonus = AscendManager.GetAscendBonus((int)ascend.ascendBase.type, ascend.ascendBase.upgradelv + CardManager.Instance.GetLevel(CardType.Epic, (int)ascend.ascendBase.type));

        // Each branch picks a display format by type. These four show the fraction as an unrounded
        // percentage, so 0.05 becomes "+5%".
        if (ascend.ascendBase.type == AscendType.CritChance
         || ascend.ascendBase.type == AscendType.SlowerCritNitroLoss
         || ascend.ascendBase.type == AscendType.FasterGearChange 
         || ascend.ascendBase.type == AscendType.LongerGearDowngrade) {
            txt1 = string.Format("+{0}%", ascend.ascendBase.currentBonus * 100f);
            txtNext = string.Format("+{0}%", ascend.ascendBase.nextBonus * 100f);
        }
        else if (ascend.ascendBase.type == AscendType.SoftForOpponent 
             || ascend.ascendBase.type == AscendType.SoftForBoss 
               || ascend.ascendBase.type == AscendType.MoreAscendResource || ascend.ascendBase.type == AscendType.BonusWhenIdle) {
            // These types round the percentage to a whole number, so 0.237 shows as "+24%".
            txt1 = string.Format("+{0}%", Mathf.RoundToInt(ascend.ascendBase.currentBonus * 100f));
            txtNext = string.Format("+{0}%", Mathf.RoundToInt(ascend.ascendBase.nextBonus * 100f));
        } else if (ascend.ascendBase.type == AscendType.Skill1Duration
                || ascend.ascendBase.type == AscendType.Skill2Duration
                || ascend.ascendBase.type == AscendType.Skill3Duration
                || ascend.ascendBase.type == AscendType.Skill4Duration
                || ascend.ascendBase.type == AscendType.Skill5Duration
                || ascend.ascendBase.type == AscendType.BossTime
                || ascend.ascendBase.type == AscendType.maxCritNitro) {
            // Durations and counts show the raw value with a plus sign and no scaling.
            txt1 = string.Format("+{0}", ascend.ascendBase.currentBonus);
            txtNext = string.Format("+{0}", ascend.ascendBase.nextBonus);

        } else if (ascend.ascendBase.type == AscendType.LessUpgradeCost) {
            // The cost reduction shows as a negative percentage, so 0.1 becomes "-10%".
            txt1 = string.Format("-{0}%", ascend.ascendBase.currentBonus * 100f);
            txtNext = string.Format("-{0}%", ascend.ascendBase.nextBonus * 100f);

        } else if (ascend.ascendBase.type == AscendType.SoftForOpponentMultiplier) {
            // The multiplier shows as a percentage with no sign.
            txt1 = string.Format("{0}%", ascend.ascendBase.currentBonus * 100f);
            txtNext = string.Format("{0}%", ascend.ascendBase.nextBonus * 100f);
        } else {
            // Any type not listed above shows the raw value with no sign.
            txt1 = string.Format("{0}", ascend.ascendBase.currentBonus);
            txtNext = string.Format("{0}", ascend.ascendBase.nextBonus);
        }

        // The localized text for this type is used as a format string, with {0} taking the
        // formatted value. The same wording therefore frames both the current and the next number.
        string locaString = LocalizationManager.GetText(string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascend.ascendBase.type));

        bonus1Value.text = string.Format(locaString, txt1);
        bonus1ValueNext.text = string.Format(locaString, txtNext);
    }


    private void LabelBonus1Name()
    {
        // The title key carries the numeric type value. The single parameter slot is filled only
        // for the skill cooldown and duration types, with that skill's localized name, and stays
        // null for every other type.
        bonus1Label.localizationId = string.Format("ascend_upgrade_bonus1_title_{0}", (int)ascend.ascendBase.type);
        bonus1Label.localizationParams = new string[1];
        switch (ascend.ascendBase.type)
        {
            case AscendType.Skill1Cooldown:
            case AscendType.Skill1Duration:
                bonus1Label.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_1");
                break;
            case AscendType.Skill2Cooldown:
            case AscendType.Skill2Duration:
                bonus1Label.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_2");
                break;
            case AscendType.Skill3Cooldown:
            case AscendType.Skill3Duration:
                bonus1Label.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_3");
                break;
            case AscendType.Skill4Cooldown:
            case AscendType.Skill4Duration:
                bonus1Label.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_4");
                break;
            case AscendType.Skill5Cooldown:
            case AscendType.Skill5Duration:
                bonus1Label.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_5");
                break;
            default:
                break;
        }
        // Refresh applies the new id and parameters to the label.
        bonus1Label.Refresh();
    }



    public void Init(AscendTeamMemberItem ascend)
    {
        // The item must be stored before SetBonus and LabelBonus1Name run, because both read it.
        this.ascend = ascend;
        nameText.text = ascend.ascendBase.type.ToString();
        // Shows the base level followed by the card bonus, for example "3 (+2)".
        levelValue.text = ascend.ascendBase.upgradelv.ToString() + " (+" + CardManager.Instance.GetLevel(CardType.Epic, (int)ascend.ascendBase.type)+")";

        SetBonus();
                            
        // The second bonus is looked up by upgrade id rather than by type. It shows as a rounded
        // percentage for both the current and the next level.
        bonus2Value.text = string.Format("+{0}%", Mathf.RoundToInt( AscendManager.GetAscendUpgradeBonusSoft(ascend.ascendBase.upgradeid) * 100));
        bonus2ValueNext.text = string.Format("+{0}%", Mathf.RoundToInt(AscendManager.GetAscendUpgradeBonusSoftForNextLevel(ascend.ascendBase.upgradeid) * 100));

        maxLevelValue.text = AscendManager.GetMaxLevel(ascend.ascendBase.upgradeid).ToString();
        cardLevel.text = CardManager.Instance.GetLevel(CardType.Epic, (int)ascend.ascendBase.type).ToString();
        icon.sprite = SpriteHolder.instance.GetAscendIcon(ascend.ascendBase.type);

        description.localizationId = string.Format("ascend_popup_description_{0}", (int)ascend.ascendBase.type);
        description.Refresh();
        ascendName.localizationId = string.Format("ascend_upgrade_title_{0}", (int)ascend.ascendBase.type);
        ascendName.Refresh();

        LabelBonus1Name();
    }

    
    
    public void ShowInfo()
    {
        
        // The price is in premium currency, and the refund is the sum of all costs for this
        // upgrade id. Both appear in the confirmation.
        sellPopup.SetInfo(AscendManager.GetAscendSellPrice(),AscendManager.GetAscendAllCosts(ascend.ascendBase.upgradeid));
        
        sellPopup.Show();
        // Sell runs when the player confirms.
        sellPopup.yesButtonAction += Sell;
    }

    
    
    
    public void Sell()
    {
		// While the controller's animation is running, the sale is ignored and the confirmation
		// stays open.
		if(ascendController.animActive)
		return;

        sellPopup.gameObject.SetActive(false);


        // The sale needs enough premium currency to cover the price. Otherwise only the
        // confirmation closes and nothing else changes.
        if (PlayerAmountController.Instance.PremiumAmount >= AscendManager.GetAscendSellPrice())
        {
            BigNumber newAmount = PlayerAmountController.Instance.AscendAmount;
            // The refund is added to the ascend resource as a BigNumber.
            newAmount += AscendManager.GetAscendAllCosts(ascend.ascendBase.upgradeid);

            PlayerAmountController.Instance.AscendAmount = newAmount;
            PlayerAmountController.Instance.PremiumAmount -= AscendManager.GetAscendSellPrice();
            // The item is removed from the list and from the manager before this popup closes.
            ascendController.RemoveAscendTeamMemberItem(ascend.ascendBase.upgradeid);
			AscendManager.SellAscend((AscendType)ascend.ascendBase.upgradeid);
            Close();
        }
        else
        { 
            sellPopup.Close();
        }
    }

    
    public void DontSell()
    {
        sellPopup.Close();
    }

    
    
    /// <summary>
    /// Adds the blur, registers with the back queue and hides the lockers. Close reverses each of
    /// these steps in the same order.
    /// </summary>
    public void Show()
    {
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        GUIController.instance.AddToBackQueue(gameObject);
        MenuPanel.instance.HideLockers();
        
    }
    public void Close()
    {
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
        GUIController.instance.RemoveFromBakcQueue();        
        MenuPanel.instance.SetLockers();
    }
}
