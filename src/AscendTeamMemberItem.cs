/*
 * Each row shows one ascend upgrade: its title, portrait, levels, bonus text and the cost of the
 * next upgrade. Init stores the AscendBase, and every later display step reads its type, upgradeid
 * and cost. UpdateAscendValues redraws the row and is also called by the list controller whenever
 * the ascend balance changes. A purchase checks the balance, then plays the level-up animation,
 * applies the upgrade through AscendManager and redraws the row with the AscendBase it returns.
 * The waitingForTap flag, set by the controller while a newly hired row waits to be revealed,
 * blocks buying and makes the first tap end that wait instead of opening the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AscendTeamMemberItem : MonoBehaviour
{
    /// <summary>
    /// Set only through the write-only InfoPopup property and read in ShowPopup, so it must be
    /// assigned before the row can be tapped.
    /// </summary>
    private InfoPopupController infoPopup;
    public InfoPopupController InfoPopup
    {
        set
        {
            infoPopup = value;
        }
    }

    public Button buyButton;
    public Image teamMemberPortrait;
    public Text lv;
    public Text bonusName3;

    public LocalizedLabel name;
    public TextManager ascendCost;
    public Text cardLevel;
    public LocalizedLabel bonus1Lable;
    public LocalizedLabel bonus2Label;
    public LocalizedLabel bonusName2;

    public Animation animations;

    /// <summary>
    /// While true, BuyUpgradeAscend does nothing and the next ShowPopup call only clears the flag.
    /// </summary>
    public bool waitingForTap;
    public GameObject newMemberParticle;
    public GameObject upgradeParticle;
    public GameObject upgradeGlows;
    public GameObject textToUnlock;
    public GameObject lvLabel;

    public AscendBase ascendBase;

    public AudioSource audioSource;
    public AudioClip upugradeSound;
    public AudioClip waitSound;
    public AudioClip newMember;
    public AudioClip sellMember;



    /// <summary>
    /// ascendBase has to be stored first because the title id, portrait and UpdateAscendValues all
    /// read its type; for example, a type whose int value is 3 gives the id
    /// "ascend_upgrade_title_3".
    /// </summary>
    public void Init(AscendBase _ascendBase)
    {
        ascendBase = _ascendBase;

        name.localizationId = string.Format("ascend_upgrade_title_{0}", (int)ascendBase.type);
        name.Refresh();

        teamMemberPortrait.sprite = SpriteHolder.instance.GetAscendIcon(ascendBase.type);

        UpdateAscendValues();
        RefreshBonusLabel(_ascendBase);
    }

    /// <summary>
    /// Used while a new row waits to be revealed; it only swaps the button sprite to gray and
    /// leaves the button's interactable state as it was.
    /// </summary>
    public void HideTexts()
    {
        lvLabel.SetActive(false);
        lv.gameObject.SetActive(false);
        bonusName3.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
        ascendCost.gameObject.SetActive(false);
        cardLevel.gameObject.SetActive(false);
        bonus1Lable.gameObject.SetActive(false);
        bonus2Label.gameObject.SetActive(false);
        bonusName2.gameObject.SetActive(false);
        buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
    }

    /// <summary>
    /// The button is set to the green sprite whatever the cost, and stays that way until
    /// UpdateAscendValues runs again.
    /// </summary>
    public void ShowTexts()
    {
        lvLabel.SetActive(true);
        lv.gameObject.SetActive(true);
        bonusName3.gameObject.SetActive(true);
        name.gameObject.SetActive(true);
        ascendCost.gameObject.SetActive(true);
        cardLevel.gameObject.SetActive(true);
        bonus1Lable.gameObject.SetActive(true);
        bonus2Label.gameObject.SetActive(true);
        bonusName2.gameObject.SetActive(true);
        buyButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
    }

    /// <summary>
    /// Paired Cooldown and Duration types for the same skill number share one skill title
    /// parameter; for any type not listed, the single parameter is left null, as new string[1]
    /// creates it.
    /// </summary>
    private void RefreshBonusLabel(AscendBase _ascendBase)
    {
        bonus1Lable.localizationId = string.Format("ascend_upgrade_bonus1_title_{0}", (int)ascendBase.type);
        bonus1Lable.localizationParams = new string[1];
        switch (_ascendBase.type)
        {
            case AscendType.Skill1Duration:
            case AscendType.Skill1Cooldown:
                bonus1Lable.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_1");
                break;
            case AscendType.Skill2Cooldown:
            case AscendType.Skill2Duration:
                bonus1Lable.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_2");
                break;
            case AscendType.Skill3Cooldown:
            case AscendType.Skill3Duration:
                bonus1Lable.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_3");
                break;
            case AscendType.Skill4Cooldown:
            case AscendType.Skill4Duration:
                bonus1Lable.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_4");
                break;
            case AscendType.Skill5Cooldown:
            case AscendType.Skill5Duration:
                bonus1Lable.localizationParams[0] = LocalizationManager.GetText("skills_skill_title_5");
                break;
        }
        bonus1Lable.Refresh();
    }

    public void BuyUpgradeAscend()
    {
        // The balance is compared with the upgrade cost as BigNumber values, and a row still
        // waiting for its reveal tap cannot be upgraded.
        if(PlayerAmountController.Instance.AscendAmount >= ascendBase.ascendUpgradeCost && waitingForTap == false)
        {
            StartCoroutine("PlayUpgradeAnim");
        }
    }

    IEnumerator PlayUpgradeAnim()
    {
        // Stopping and rewinding makes a quick second purchase restart the level-up clip from its
        // start.
        if(animations.isPlaying)
        {
            animations.Stop();
            animations.Rewind();
        }
        animations.Play("level_up_anim_2");
        audioSource.clip = upugradeSound;
        audioSource.Play();
        // The upgrade is applied 0.3 s after the animation and sound begin, so the displayed
        // values change partway through the effect.
        yield return new WaitForSeconds(0.3f);
        // The returned AscendBase replaces the stored one, so the cost and bonus drawn next belong
        // to the new level.
        ascendBase = AscendManager.UpgradeAscend(ascendBase.upgradeid);
        UpdateAscendValues();
    }

    /// <summary>
    /// Every branch uses the same "ascend_upgrade_bonus1_number_{type}" label id and differs only
    /// in how the bonus value is formatted. Each branch writes into localizationParams[0], so
    /// bonusName2 needs an array with at least one slot already in place.
    /// </summary>
    private void SetBonus()
    {
        if (ascendBase.type == AscendType.CritChance
            || ascendBase.type == AscendType.SlowerCritNitroLoss
            || ascendBase.type == AscendType.FasterGearChange
            || ascendBase.type == AscendType.LongerGearDowngrade)
        {
            bonusName2.localizationId = string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascendBase.type);
            // The fraction is shown as a percentage without rounding, for example a bonus of 0.05
            // becomes "+5%".
            bonusName2.localizationParams[0] = string.Format("+{0}%", AscendManager.GetAscendBonus(ascendBase.type) * 100);
            bonusName2.Refresh();
        }
        else if(ascendBase.type == AscendType.SoftForOpponent || ascendBase.type == AscendType.SoftForBoss || ascendBase.type == AscendType.MoreAscendResource || ascendBase.type == AscendType.BonusWhenIdle)
        {
            bonusName2.localizationId = string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascendBase.type);
            // For these types the percentage is rounded to a whole number, for example 0.126
            // becomes 12.6 and shows as "+13%".
            bonusName2.localizationParams[0] = string.Format("+{0}%", Mathf.RoundToInt(AscendManager.GetAscendBonus(ascendBase.type) * 100f));
            bonusName2.Refresh();
        }
        else if (ascendBase.type == AscendType.Skill1Duration 
            || ascendBase.type == AscendType.Skill2Duration 
            || ascendBase.type == AscendType.Skill3Duration 
            || ascendBase.type == AscendType.Skill4Duration 
            || ascendBase.type == AscendType.Skill5Duration
            || ascendBase.type == AscendType.BossTime
            || ascendBase.type == AscendType.maxCritNitro)
        {
            bonusName2.localizationId = string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascendBase.type);
            // These bonuses are flat amounts, shown as-is with a plus sign.
            bonusName2.localizationParams[0] = string.Format("+{0}", AscendManager.GetAscendBonus(ascendBase.type));
            bonusName2.Refresh();
        }
        else if(ascendBase.type == AscendType.LessUpgradeCost)
        {
            bonusName2.localizationId = string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascendBase.type);
            // A cost reduction is shown with a minus sign, for example 0.1 becomes "-10%".
            bonusName2.localizationParams[0] = string.Format("-{0}%", AscendManager.GetAscendBonus(ascendBase.type) * 100);
            bonusName2.Refresh();
        }
        else if(ascendBase.type == AscendType.SoftForOpponentMultiplier)
        {
            bonusName2.localizationId = string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascendBase.type);
            // The multiplier is shown as a percentage with no sign.
            bonusName2.localizationParams[0] = string.Format("{0}%", AscendManager.GetAscendBonus(ascendBase.type) * 100);
            bonusName2.Refresh();
        }
        else
        {
            bonusName2.localizationId = string.Format("ascend_upgrade_bonus1_number_{0}", (int)ascendBase.type);
            // Any other type shows the raw bonus value as text.
            bonusName2.localizationParams[0] = AscendManager.GetAscendBonus(ascendBase.type).ToString();
            bonusName2.Refresh();
        }       
    }

    /// <summary>
    /// The displayed level is the ascend upgrade level plus the Epic card level for the same type
    /// index, for example 4 + 2 shows "6". The soft bonus is rounded to a whole percent, for
    /// example 0.256 becomes "+26%".
    /// </summary>
    public void UpdateAscendValues()
    {
        cardLevel.text = CardManager.Instance.GetLevel(CardType.Epic, (int)ascendBase.type).ToString();
        lv.text = (AscendManager.GetAscendUpgradeLv((int)ascendBase.type) + CardManager.Instance.GetLevel(CardType.Epic, (int)ascendBase.type)).ToString();
        SetBonus();
        bonusName3.text = string.Format("+{0}%", Mathf.RoundToInt(AscendManager.GetAscendUpgradeBonusSoft(ascendBase.upgradeid) * 100f));
        string bigNumberValue = ascendBase.ascendUpgradeCost.GetAmount();
        if (PlayerAmountController.Instance.AscendAmount >= ascendBase.ascendUpgradeCost)
        {
            // The outer Format keeps a literal "{0}" in front of the cost, so SetText receives
            // "{0}" followed by the amount text, together with the currency icon index.
            ascendCost.SetText(string.Format("{0}{1}", "{0}", bigNumberValue), IconIndex.Ascend, -2);
            buyButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
            buyButton.interactable = true;
        }
        else
        {
            ascendCost.SetText(string.Format("{0}{1}", "{0}", bigNumberValue), IconIndex.GrayAscend, -2);
            buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
            buyButton.interactable = false;
        }

        // A zero cost is treated as the maximum level. This check has to run after the
        // affordability branch, because it overwrites that branch's sprite, text and interactable
        // state. A zero cost would otherwise pass the affordability check and leave the button
        // green.
        if(ascendBase.ascendUpgradeCost.GetAmountFloat() == 0f)
        {
            buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
            ascendCost.SetText("MAX");          
            buyButton.interactable = false;
        }       
    }

    /// <summary>
    /// Object.Destroy removes the row at the end of the current frame, so it stays in the layout's
    /// children until then.
    /// </summary>
    public void Remove()
    {
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// On a row waiting for its reveal, the first tap only clears the flag, which ends the
    /// controller's wait loop in AddNewAscend; later taps open the info popup for this row.
    /// </summary>
    public void ShowPopup()
    {
        if(waitingForTap == true)
        {
            waitingForTap = false;
            return;
        }
        infoPopup.Init(this);
        infoPopup.Show();
    }
}
