using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller that manipulating buttonName and Icon on PerkButton.
/// Set perk name and description.
/// Use/Buy perk by state of the button
/// </summary>
public class PerkViewController : MonoBehaviour
{
    private PerkType perkType;
    private PerkData perkName;

    public TextManager price;
    public TextManager description;
    public LocalizedLabel nameText;
    public LocalizedLabel buttonName;
    public Image icon;

    /// <summary>
    /// Initialize buttonName component.
    /// </summary>
    /// <param name="type">Perk type.</param>
    /// <param name="data">Perk data,
    /// which mount to perk.</param>
    public void Init(PerkType type, PerkData data)
    {
        perkType = type;
        perkName = data;
        SetName();
        SetDescription();
        RefreshButton();
        SetIcon();
    }

    /// <summary>
    /// Set icon in accordance to perk type 
    /// </summary>
    public void SetIcon()
    {
        switch (perkType)
        {
            case PerkType.Soft:
                icon.sprite = SpriteHolder.instance.perkCash;
                break;
            case PerkType.CriticalNitro:
                icon.sprite = SpriteHolder.instance.GetSkillIcon(SkillID.Skill_3);
                break;
            case PerkType.RandomBlueprint:
                icon.sprite = SpriteHolder.instance.blueprintSprite;
                break;
            case PerkType.CarChange:
                icon.sprite = SpriteHolder.instance.perkKey;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Activate perk or buy perk
    /// </summary>
    public void ButtonAction()
    {
        // Having any perks left takes priority over buying, so a held perk is used without
        // spending premium currency even when the player could afford another.
        if (PerkManager.Instance.GetCount(perkType) > 0)
        {
            UsePerk();
        }
        else
        {

            if (PlayerAmountController.Instance.PremiumAmount.GetAmountFloat() >= PerkContainer.Instance.GetCost(perkType))
            {
                BuyPerk();
            }
            else
            {
                // Shortfall passed to the diamonds popup, e.g. cost 50 with 30 premium held shows
                // 20.
                float value = (PerkContainer.Instance.GetCost(perkType)) - PlayerAmountController.Instance.PremiumAmount.GetAmountFloat();
                GUIController.instance.buyDiamondsPopup.Show(value);
            }

        }
        // Refreshes after use, buy or shortfall so the label switches between use/count and
        // buy/price once the count reaches or leaves zero.
        RefreshButton();
    }

    /// <summary>
    /// Show perk state
    /// if state is use, show count available perk
    /// if state is buy, show price of the perk
    /// </summary>
    public void RefreshButton()
    {
        int count = PerkManager.Instance.GetCount(perkType);

        if (count > 0)
        {
            buttonName.localizationId = "perk_button_use";
            buttonName.Refresh();
            string message = LocalizationManager.GetText("perk_button_left");
            price.SetText(string.Format(message, count.ToString()));
            buttonName.GetComponentInParent<Image>().sprite = SpriteHolder.instance.orangeButtonSprite;
        }
        else
        {
            buttonName.localizationId = "perk_button_buy";
            buttonName.Refresh();
            SetPrice();
            buttonName.GetComponentInParent<Image>().sprite = SpriteHolder.instance.greenButtonSprite;
        }
    }

    /// <summary>
    /// Use perk by perk type.
    /// If perk is Change Car then show Garage panel.
    /// If in perk type include in PerkManager use it
    /// </summary>
    private void UsePerk()
    {
        // The car-change perk is not consumed here; it only closes the menu and opens the garage.
        if (perkType == PerkType.CarChange)
        {
            MenuPanel.instance.Close();
            GUIController.instance.garage.Show();
        }
        else
        {
            PerkManager.Instance.Use(perkType);
        }
    }


    /// <summary>
    /// Buy perk by perk type. 
    /// </summary>
    private void BuyPerk()
    {
        // The float cost goes through double into BigNumber so it can be compared and subtracted
        // against the premium amount.
        BigNumber value = (BigNumber)(double)PerkContainer.Instance.GetCost(perkType);
        // Affordability is checked again against BigNumber, because the caller compared float
        // amounts.
        if (PlayerAmountController.Instance.PremiumAmount >= value)
        {
            PlayerAmountController.Instance.PremiumAmount -= value;
            PerkManager.Instance.Add(perkType, 1);
        }
    }

    /// <summary>
    /// Set price of the perk by perk type.
    /// Set premium icon
    /// </summary>
    private void SetPrice()
    {
        // The "{0}" placeholder is left for TextManager to fill with the premium icon before the
        // price digits.
        string message = "{0}" + PerkContainer.Instance.GetCost(perkType).ToString();
        price.SetText(message, IconIndex.Premium, -5);
    }

    /// <summary>
    /// Set name of the perk by perk type.
    /// </summary>
    private void SetName()
    {
        // Localization keys are built from the perk data's description plus "_name" or
        // "_description".
        string message = perkName.description + "_name";
        nameText.localizationId = message;
        nameText.Refresh();
    }

    /// <summary>
    /// Set description of the perk by perk type.
    /// </summary>
    public void SetDescription()
    {
        string message = perkName.description + "_description";
        string curentMessage = LocalizationManager.GetText(message);
        if (perkType == PerkType.Soft)
        {
            // The soft-cash reward is worked out from the first opponent in the list, so the list
            // must not be empty when this runs.
            OpponentController opponent = OpponentsController.Instance.opponents[0];
            BigNumber reward = PerkRewards.RewardForOpponent(opponent.opponent) * PerkContainer.Instance.GetAmount(perkType);
            // The first placeholder takes the reward amount and the second takes "  {0}", which
            // TextManager then fills with the cash icon.
            description.SetText(string.Format(curentMessage, reward.GetAmount(), "  {0}"), IconIndex.Cash);
        }
        else
        {
            description.SetText(curentMessage);
        }
        if (perkType == PerkType.CarChange)
        {
            description.text.fontSize = 28;
        }

    }

}
