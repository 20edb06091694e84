/*
 * Popup for one basic upgrade type. Show blurs the background, fills the top bar and one row per
 * list entry, joins the back queue and hides menu lockers; Close reverses each of these. The top
 * bar shows the level, the performance and the Normal and Rare card levels. Each row shows one
 * milestone with its icon, its required level, its name and its bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInfoPopup : MonoBehaviour, IClose
{
    public LocalizedLabel nameText;
    public Text levelText;
    public Text progressText;

    public Text commonText;
    public Text rareText;

    public UpgradeInfo[] list;

    public Image icon;

    public void Close()
    {
        gameObject.SetActive(false);
        GUIController.instance.RemoveFromBakcQueue();
        GameController.Instance.removeBlurOnWindow();
        MenuPanel.instance.SetLockers();
    }
    

    public void Show(BasicUpgradeType type)
    {
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        RefreshUpBar(type);
        for (int i = 0; i < list.Length; i++)
        {
            Refresh(type, i);
        }
        GUIController.instance.AddToBackQueue(this.gameObject);
        icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon(type);
        MenuPanel.instance.HideLockers();
    }

    public void RefreshUpBar(BasicUpgradeType type)
    {
        // Title IDs are one-based, so enum value 0 reads basicupgrades_upgrade_title_1.
        nameText.localizationId = string.Format("basicupgrades_upgrade_title_{0}", (int)type + 1);
        nameText.Refresh();
        levelText.text = BasicUpgradeParametersManager.GetUpgradeLv(type).ToString();
        BasicUpgradeParameter param = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(type, BasicUpgradeParametersManager.GetUpgradeLv(type));
        // Performance is gear score × (1 + milestone Performance bonus) × (1 + Normal card bonus).
        // Example: gear score 200 with bonuses 0.25 and 0.1 gives 200 × 1.25 × 1.1 = 275.
        float milestone = 1 + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.Performance, type);
        float rarityBonus = 1 + CardManager.Instance.GetBonus(CardType.Normal, (int)type);
        BigNumber performance = param.gearScore * milestone * rarityBonus;

        progressText.text = performance.GetAmount();

        commonText.text = CardManager.Instance.GetLevel(CardType.Normal, (int)type).ToString();
        rareText.text = CardManager.Instance.GetLevel(CardType.Rare, (int)type).ToString();
    }

    string GetUpgradeNameId(BasicUpgradeType type, int number)
    {
        // Bonus types without a case return an empty ID. GoldDropped maps to popup_3, while the
        // two nitro types use 4 and 5.
        string descriptionId = string.Empty;
        BasicUpgradeSkillBonusType bonusType = BasicUpgradeSkillsManager.GetBonusType(type, number + 1);
        switch (bonusType)
        {
            case BasicUpgradeSkillBonusType.Performance:
                descriptionId = "basicupgrades_milestones_name_popup_1";
                break;
            case BasicUpgradeSkillBonusType.AllPerformance:
                descriptionId = "basicupgrades_milestones_name_popup_2";
                break;
            case BasicUpgradeSkillBonusType.CriticalNitroChance:
                descriptionId = "basicupgrades_milestones_name_popup_4";
                break;
            case BasicUpgradeSkillBonusType.CriticalNitroBonus:
                descriptionId = "basicupgrades_milestones_name_popup_5";
                break;
            case BasicUpgradeSkillBonusType.GoldDropped:
                descriptionId = "basicupgrades_milestones_name_popup_3";
                break;
        }
        return descriptionId;
    }

    public void Refresh(BasicUpgradeType type, int number)
    {
        list[number].level.gameObject.SetActive(true);
        // Row indices start at 0 but milestones start at 1, so row number shows milestone number +
        // 1. Its icon type is read from BasicUpgradeSkillsContainer, while the other values come
        // from BasicUpgradeSkillsManager.
        list[number].buyIcon.sprite = SpriteHolder.instance.GetMilestoneIcon(BasicUpgradeSkillsContainer.Instance.GetBonusType(type, number + 1));
        CanvasGroup cg = list[number].buyIcon.GetComponent<CanvasGroup>();
        cg.alpha = 0.5f;
        // Shows the upgrade level needed to reach milestone number + 1, the one whose icon is set
        // above.
        list[number].level.text = BasicUpgradeSkillsManager.GetReqLevelForLevel(type, number + 1).ToString();

        // Rows whose index is below the skill level are reached: their requirement is hidden and
        // the icon is shown at full opacity. Example: level 2 unlocks rows 0 and 1.
        if (number < BasicUpgradeSkillsManager.GetLevel(type))
        {
            list[number].level.gameObject.SetActive(false);
            cg.alpha = 1f;
        }
        list[number].nameText.localizationId = GetUpgradeNameId(type, number);
        list[number].nameText.Refresh();

        float bonus = BasicUpgradeSkillsManager.GetBonus(type, number + 1);
        // Bonuses are scaled by 100, so 0.15 shows as +15%. CriticalNitroChance keeps its value
        // and still gets %. CriticalNitroBonus keeps its value and shows as a plain +number.
        if (BasicUpgradeSkillsManager.GetBonusType(type, number + 1) != BasicUpgradeSkillBonusType.CriticalNitroChance &&
            BasicUpgradeSkillsManager.GetBonusType(type, number + 1) != BasicUpgradeSkillBonusType.CriticalNitroBonus)
        {
            bonus *= 100;
        }
        if (BasicUpgradeSkillsManager.GetBonusType(type, number + 1) != BasicUpgradeSkillBonusType.CriticalNitroBonus)
        {
            list[number].description.text = string.Format("+{0}%", bonus.ToString());
        }
        else
        {
            list[number].description.text = string.Format("+{0}", bonus.ToString());
        }
    }
}
